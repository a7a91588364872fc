/*
 * A button cell in a part scroll that instantiates its item's prefab as a child on Start, lowering
 * head prefabs by 80 units.
 */
using VelbeZo.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Maker {
	[RequireComponent(typeof(Button))]
	public class Part : MonoBehaviour {
		public PartType Type;
		public GameObject Prefab;
		public PartItem Item;

		private void Start() {
			if (Item != null) {
			    var prefab = Instantiate(Item.Prefab, transform);
			    
			    if (Type == PartType.Head) {
			        prefab.transform.localPosition += new Vector3(0, -80);
			    }
			}
		}
	}
}
