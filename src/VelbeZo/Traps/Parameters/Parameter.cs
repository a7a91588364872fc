using UnityEngine;

namespace VelbeZo.Traps.Parameters
{
	/// <summary>
	/// A number a trap's controls read, given a length (the trap's timer or level).
	/// </summary>
	public abstract class Parameter : MonoBehaviour
	{
		public abstract Dependence[] Depends { get; }

		public abstract float GetValue(float length);

		public abstract float GetValue(Trap trap, float offset = 0.0f);
	}
}
