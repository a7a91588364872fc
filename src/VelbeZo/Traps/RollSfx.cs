using VelbeZo.Traps.Controls;
using UnityEngine;

namespace VelbeZo.Traps
{
	/// <summary>
	/// A looping roll sound whose Pitch is PitchKoef times the trap's time scale times the
	/// control's speed. For example, 1, 2 and 0.5 give a pitch of 1.
	/// </summary>
	public class RollSfx : LoopSfx
	{
		public bool IsDynamic;

		public Trap Trap;
		public RotationControl Control;

		public override float Pitch
		{
			get { return PitchKoef*Trap.GetTimeScale()*Control.GetSpeed(); }
		}

		protected override void Start()
		{
			// Only dynamic instances search their parents for missing references. An error is
			// logged if either reference is still null.
			if(IsDynamic)
			{
				if(Trap == null)
				{
					Trap = transform.GetComponentInParent<Trap>();
				}
				if(Control == null)
				{
					Control = transform.GetComponentInParent<RotationControl>();
				}
			}

			if(Trap == null || Control == null)
			{
				Debug.LogError("Sfx not initialized");
			}
			base.Start();
		}
	}
}
