using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelbeZo.Traps.Parameters
{
	[Serializable]
	[AddComponentMenu("VelbeZo/Traps/Properties/Vector3Property")]
	public class Vector3Property : Property<Vector3>
	{
		public Parameter X;
		public Parameter Y;
		public Parameter Z;

		public override Dependence[] Depends
		{
			get
			{
				if(X == null && Y == null && Z == null)
				{
					// With no axes set it reports Dependence.None rather than an empty array.
					return new[] {Dependence.None};
				}

				// Duplicates are kept. For example, if X and Y both depend on Timer, the list
				// holds two Timer entries.
				var list = new List<Dependence>();
				if(X != null)
				{
					list.AddRange(X.Depends);
				}
				if(Y != null)
				{
					list.AddRange(Y.Depends);
				}
				if(Z != null)
				{
					list.AddRange(Z.Depends);
				}
				return list.ToArray();
			}
		}

		public override Vector3 GetValue(float length)
		{
			return new Vector3{
				x = X == null ? 0 : X.GetValue(length),
				y = Y == null ? 0 : Y.GetValue(length),
				z = Z == null ? 0 : Z.GetValue(length),
			};
		}
		public override Vector3 EmptyValue()
		{
			return Vector3.zero;
		}

		public override Vector3 GetValue(Trap trap, float offset = 0.0f)
		{
			return new Vector3{
				x = X == null ? 0 : X.GetValue(trap, offset),
				y = Y == null ? 0 : Y.GetValue(trap, offset),
				z = Z == null ? 0 : Z.GetValue(trap, offset),
			};
		}
	}
}
