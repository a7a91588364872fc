using VelbeZo.Traps.Parameters;
using UnityEngine;

namespace VelbeZo.Traps.Controls
{
	/// <summary>
	/// Sets its transform from its properties whenever the trap marks one of their dependences
	/// dirty. In play it moves through its Rigidbody2D, if it has one; with SetForceTrm(true)
	/// (level preview, no physics) it sets the transform itself.
	/// </summary>
	public abstract class TrapControl : MonoBehaviour
	{
		bool _forceTrm;
		Rigidbody2D _body;

		protected Trap _trap;
		protected Trap Trap
		{
			get
			{
				if(_trap == null)
				{
					_trap = GetComponentInParent<Trap>();
				}
				return _trap;
			}
		}

		protected abstract Dependence[] Depends { get; }

		protected abstract void Apply(Trap trap);

		public void SetForceTrm(bool value)
		{
			_forceTrm = value;
		}

		public void Rebuild(Trap trap)
		{
			_trap = trap;
			if(trap.IsDirty(Depends))
			{
				Apply(trap);
			}
		}

		protected Rigidbody2D Body
		{
			get
			{
				if(_forceTrm)
				{
					return null;
				}
				if(_body == null)
				{
					_body = GetComponent<Rigidbody2D>();
				}
				return _body;
			}
		}
	}
}
