/*
 * Grows this RectTransform as hidden traps are removed: OnHideTrap queues a trap, and the next
 * Update destroys the queued traps and adds their heights to sizeDelta. While a collider stays in
 * its trigger, it asks the TrapGenerator for one more trap each physics step.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeZo.Gameplay.Generator;

namespace VelbeZo.Gameplay
{
	[RequireComponent(typeof(TrapGenerator))]
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(StackFitter))]
	public class LevelManager : MonoBehaviour
	{
		private TrapGenerator _generator;
		private RectTransform rectTransform;
		private List<Traps.Trap> _pool;
		const int CLEAR_POOL_LIMIT = 0;

		private void Start()
		{
			_pool = new List<Traps.Trap>();
			_generator = GetComponent<TrapGenerator>();
			rectTransform = transform as RectTransform;
			_generator.enabled = true;
		}

		private void Update()
		{
			if (_pool.Count > 0)
			{
				// Example: queued traps 100 and 150 high grow the height by 250; null entries add
				// nothing.
				float h = 0;
				for (int i = 0; i < _pool.Count; i++)
				{
					if (_pool[i] == null)
					{
						continue;
					}

					var trm = _pool[i].transform as RectTransform;
					if (trm != null)
					{
						h += trm.rect.height;
					}
					
					_pool[i].gameObject.SafeDestroy();
				}
				_pool.Clear();
				rectTransform.sizeDelta += new Vector2(0, h);
			}
		}

		public void OnHideTrap(Traps.Trap t)
		{
			// While disabled, hidden traps are not queued, so they are neither destroyed nor added
			// to the height.
			if (!enabled)
			{
				return;
			}

			_pool.Add(t);
		}

		public void OnTriggerStay2D(Collider2D collision)
		{
			_generator.Next(1);
		}
	}
}
