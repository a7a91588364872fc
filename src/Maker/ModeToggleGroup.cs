/*
 * Switches the maker between modes. For mode index i it hides DrivedObjects[i], shows every other
 * entry, moves only PartsObjects[i] into place, and tells the PartsSelector. Start passes force so
 * the layout is applied even when the mode already matches.
 */
using UnityEngine;

namespace Maker {
	public class ModeToggleGroup : MonoBehaviour {
		public PartsSelector Selector;
		public GameObject[] DrivedObjects;
		public GameObject[] PartsObjects;
		private Mode _currentMode;
		
		private void Start() {
			SwitchTo(Mode.Head, true);
		}
		
		public void SwitchTo(Mode value, bool force = false) {
			if (!force && _currentMode == value) {
				return;
			}
			
			int i = (int)value;
			
			for (int j = 0; j < DrivedObjects.Length; j++) {
				DrivedObjects[j].SetActive(i != j);
				SetEnable(PartsObjects[j], i == j);
			}
			
			_currentMode = value;
			
			Selector.SetMode(value);
		}
		
		private static void SetEnable( GameObject parts, bool value ) {
			// A part set is hidden by moving it 2000 units up instead of deactivating it.
			var vec = value ? Vector3.zero : new Vector3(0f, 2000f, 0f);
			parts.transform.localPosition = vec;
		}
		
		public void SwitchTo(int index) {
			SwitchTo( (Mode)index );
		}
	}
}
