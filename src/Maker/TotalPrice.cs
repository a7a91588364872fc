/*
 * Shows a non-negative total in a label, coloured Out when it exceeds the player's coins and
 * Normal otherwise.
 */
using UnityEngine;

namespace Maker
{
	public class TotalPrice : MonoBehaviour
	{
		public TextLabel Counter;

		private int _value;
		private int Limit { get { return Player.Instance.BugCoins; } }

		public Color Normal = Color.white;
		public Color Out = Color.red;

		public int Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Negative totals clamp to zero, so -5 displays as 0.
				value = Mathf.Max(0, value);
				if(_value != value)
				{
					_value = value;
					OnChangeValue(value);
				}
			}
		}

		private void OnChangeValue(int value)
		{
			Counter.Text = value.ToString();
			Counter.Color = value > Limit ? Out : Normal;
		}

		void Start()
		{
			// The setter redraws only on change, so this draws the starting value.
			OnChangeValue(_value);
		}
	}
}
