/*
 * A parameter that gives its fixed Value whatever the length, trap or offset, and reports only
 * Dependence.None.
 */
using UnityEngine;

namespace VelbeZo.Traps.Parameters
{
	public class ConstParameter : Parameter
	{
		public float Value;

		public override Dependence[] Depends
		{
			get { return new[] {Dependence.None}; }
		}

		public override float GetValue(float length)
		{
			return Value;
		}

		public override float GetValue(Trap trap, float offset = 0.0f)
		{
			return Value;
		}
	}
}
