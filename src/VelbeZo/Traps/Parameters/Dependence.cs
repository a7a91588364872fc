namespace VelbeZo.Traps.Parameters
{
	/// <summary>
	/// The length a parameter reads from its trap.
	/// </summary>
	public enum Dependence
	{
		None,
		Timer,
		Level,
	}
}
