/*
 * Drives a trap from two inputs, a timer and a level. FixedUpdate advances Timer by the fixed step
 * times the time scale. Any change to Timer or Level marks that dependence dirty and rebuilds
 * every TrapControl collected under the trap at Start. Controls can query IsDirty during their
 * Rebuild, and the dirty list is cleared afterwards. Start also adds a TrapActivator and rebuilds
 * with all dependences dirty.
 */
using System.Collections.Generic;
using BitStrap;
using VelbeZo.Traps.Controls;
using VelbeZo.Traps.Parameters;
using UnityEngine;

namespace VelbeZo.Traps
{
	[DisallowMultipleComponent]
	[AddComponentMenu("VelbeZo/Traps/Trap")]
	public class Trap : MonoBehaviour
	{
		public const string COMP_MENU_PATCH = "VelbeZo/Traps/";

		public FloatProperty TimeScale;

		[SerializeField]
		float _timer;
		public float Timer
		{
			get { return _timer; }
			set
			{
				// With a time scale of 0 the timer stays equal, so no rebuild happens.
				if(_timer == value)
				{
					return;
				}
				_timer = value;
				SetDirty(Dependence.Timer);
				Rebuild();
			}
		}

		[SerializeField]
		float _level;

		[SerializeField]
		[HideInInspector]
		float _minLevel;
		public void InitLevel(float value)
		{
			// Sets the level within the min–max range without marking it dirty or rebuilding,
			// unlike the Level setter.
			_level = Mathf.Clamp(value, _minLevel, _maxLevel);
		}

		public float Level
		{
			get { return _level; }
			set
			{
				// The value is clamped before the equality check. For example, with a max of 10,
				// setting 12 while already at 10 does nothing.
				var v = Mathf.Clamp(value, _minLevel, _maxLevel);
				if(_level == v)
				{
					return;
				}
				_level = v;
				SetDirty(Dependence.Level);
				Rebuild();
			}
		}

		[SerializeField]
		[HideInInspector]
		float _maxLevel = MAX_LEVEL;
		public const float MAX_LEVEL = 10;

		public float MinLevel
		{
			get { return _minLevel; }
			set
			{
				if(_minLevel == value)
				{
					return;
				}
				// Kept within [0, MaxLevel]. The current level is not reclamped here.
				_minLevel = Mathf.Clamp(value, 0, _maxLevel);
			}
		}

		public float MaxLevel
		{
			get { return _maxLevel; }
			set
			{
				if(_maxLevel == value)
				{
					return;
				}
				_maxLevel = Mathf.Clamp(value, _minLevel, float.MaxValue);
			}
		}

		List<TrapControl> _controls;
		List<Dependence> _dirty = new List<Dependence>();

		public float GetTimeScale()
		{
			// A property with no Value set gives a neutral scale of 1.
			return TimeScale.Value == null ? 1 : TimeScale.GetValue(this);
		}

		void Start()
		{
			// Writes the field directly, so no rebuild runs before InitControls has filled
			// _controls.
			_timer = 0;
			InitControls();
			gameObject.AddComponent<TrapActivator>().Init();
			ForceRebuildAll();
		}

		internal float GetLength(Dependence d)
		{
			switch(d)
			{
				case Dependence.Timer:
					return Timer;
				case Dependence.Level:
					return Level;
				case Dependence.None:
					return 0;
				default:
					Debug.LogError("Dependence not found");
					return 0;
			}
		}

		void FixedUpdate()
		{
			var dt = Time.fixedDeltaTime;
			dt *= GetTimeScale();
			Timer += dt;
		}

		void Rebuild()
		{
			// A disabled trap skips rebuilding and keeps its dirty marks until the next rebuild.
			if(!enabled)
			{
				return;
			}
			var items = GetControls();
			for(var i = 0; i < items.Count; i++)
			{
				items[i].Rebuild(this);
			}
			_dirty.Clear();
		}

		public void ForceRebuildAll()
		{
			if(!enabled)
			{
				return;
			}
			SetAllDirty();
			Rebuild();
		}

		void InitControls()
		{
			var controls = transform.GetComponentsInChildren<TrapControl>();
			_controls = new List<TrapControl>(controls);
		}

		List<TrapControl> GetControls()
		{
			return _controls;
		}

		public bool IsDirty(Dependence d)
		{
			return _dirty.Contains(d);
		}
		public bool IsDirty(params Dependence[] ds)
		{
			for(var i = 0; i < ds.Length; i++)
			{
				if(_dirty.Contains(ds[i]))
				{
					return true;
				}
			}
			return false;
		}

		void SetDirty(params Dependence[] ds)
		{
			_dirty.AddRange(ds);
		}

		void SetAllDirty()
		{
			// Casts each index of ValueParameter.DependNames to a Dependence and marks it dirty.
			for(var i = 0; i < ValueParameter.DependNames.Length; i++)
			{
				_dirty.Add((Dependence) i);
			}
		}
	}
}
