using VelbeZo.Gameplay;
using UnityEngine;

namespace VelbeZo.Traps
{
	/// <summary>
	/// Makes the trap's box collider a trigger on the TrapActivator layer. The first
	/// OnTriggerStay2D call reports the trap once to the scene's LevelManager through OnHideTrap,
	/// and every later contact is ignored.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	[RequireComponent(typeof(BoxCollider2DScaler))]
	[RequireComponent(typeof(Trap))]
	[DisallowMultipleComponent]
	public class TrapActivator : MonoBehaviour
	{
		Trap _trap;
		Trap Trap
		{
			get
			{
				if(_trap == null)
				{
					_trap = GetComponent<Trap>();
				}
				return _trap;
			}
		}

		bool _pooled;

		const string TRIGGER_LAYER = "TrapActivator";

		public void Init()
		{
			GetComponent<BoxCollider2D>().isTrigger = true;
		}

		void OnTriggerStay2D(Collider2D collision)
		{
			if(_pooled)
			{
				return;
			}
			_pooled = true;
			var level = FindObjectOfType<LevelManager>();
			if(level != null)
			{
				level.OnHideTrap(Trap);
			}
		}

		void Awake()
		{
			// The layer is set in Awake, which AddComponent in Trap.Start runs before Init.
			gameObject.layer = LayerMask.NameToLayer(TRIGGER_LAYER);
		}
	}
}
