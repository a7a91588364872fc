using System;

namespace VelbeZo.Traps.Parameters
{
	/// <summary>
	/// Value may be left unset; it then gives EmptyValue and depends on nothing.
	/// </summary>
	[Serializable]
	public class FloatProperty : Property<float>
	{
		public Parameter Value;

		public override Dependence[] Depends
		{
			get { return Value == null ? new[] {Dependence.None} : Value.Depends; }
		}

		public override float GetValue(float length)
		{
			return Value == null ? EmptyValue() : Value.GetValue(length);
		}

		public override float EmptyValue()
		{
			return 0;
		}

		public override float GetValue(Trap trap, float offset = 0.0f)
		{
			return Value == null ? EmptyValue() : Value.GetValue(trap, offset);
		}
	}
}
