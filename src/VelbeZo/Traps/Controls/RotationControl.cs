using System.Collections.Generic;
using VelbeZo.Traps.Parameters;
using UnityEngine;

namespace VelbeZo.Traps.Controls
{
	/// <summary>
	/// Turns to Angle times the speed: Angle usually grows with the trap's timer, and Speed (unset
	/// gives 1) scales it, e.g. from a RandomFigureList's figure.
	/// </summary>
	public class RotationControl : TrapControl
	{
		public FloatProperty Angle = new FloatProperty();
		public FloatProperty Speed = new FloatProperty();

		protected override Dependence[] Depends
		{
			get
			{
				var list = new List<Dependence>(Angle.Depends);
				list.AddRange(Speed.Depends);
				return list.ToArray();
			}
		}

		public float GetSpeed()
		{
			return Speed.Value == null ? 1 : Speed.GetValue(Trap);
		}

		protected override void Apply(Trap trap)
		{
			var angle = Angle.GetValue(trap)*GetSpeed();
			var body = Body;
			if(body != null)
			{
				body.MoveRotation(angle);
			}
			else
			{
				transform.localRotation = Quaternion.Euler(0, 0, angle);
			}
		}
	}
}
