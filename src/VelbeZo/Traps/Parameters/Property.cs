using System;

namespace VelbeZo.Traps.Parameters
{
	/// <summary>
	/// A serializable value of a control, built from parameters.
	/// </summary>
	[Serializable]
	public abstract class Property<T>
	{
		public abstract Dependence[] Depends { get; }

		public abstract T GetValue(float length);

		public abstract T EmptyValue();

		public abstract T GetValue(Trap trap, float offset = 0.0f);
	}
}
