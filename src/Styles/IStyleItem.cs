using System.Collections.Generic;

namespace Styles
{
	/// <summary>
	/// A node of a style. patch holds the path parts left below this node.
	/// </summary>
	public interface IStyleItem
	{
		IStyleItem Find(List<string> patch);
	}
}
