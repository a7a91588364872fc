using System;

namespace VelbeZo.Traps.Parameters
{
	/// <summary>
	/// Grows linearly with the length chosen by Depend: Start + Koef * length. For example, Start 1
	/// and Koef 0.1 by Level give 1.5 at level 5.
	/// </summary>
	public class ValueParameter : Parameter
	{
		/// <summary>
		/// One name for each Dependence, in the enum's order.
		/// </summary>
		public static readonly string[] DependNames = Enum.GetNames(typeof(Dependence));

		public Dependence Depend = Dependence.Timer;
		public float Start;
		public float Koef = 1;

		public override Dependence[] Depends
		{
			get { return new[] {Depend}; }
		}

		public override float GetValue(float length)
		{
			return Start + Koef*length;
		}

		public override float GetValue(Trap trap, float offset = 0.0f)
		{
			return GetValue(trap.GetLength(Depend) + offset);
		}
	}
}
