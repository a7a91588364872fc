/*
 * Names three modes, 0 to 2, with the same names and numbers as VelbeZo.Gameplay.PartType.
 */
namespace Maker
{
	public enum Mode
	{
		Head = 0,
		Body = 1,
		Wings = 2,
	}
}
