/*
 * Part kinds 0 to 2, with the same names and numbers as Maker.Mode.
 */
namespace VelbeZo.Gameplay
{
	public enum PartType
	{
		Head = 0,
		Body = 1,
		Wings = 2,
	}
}
