/*
 * Receives a Style from StyleChanger.Run; as an IEventSystemHandler, it can be a target of Unity's
 * ExecuteEvents.
 */
using UnityEngine.EventSystems;

namespace Styles
{
	public interface IStyleChangeHandler : IEventSystemHandler
	{
		void SetStyle(Style style, bool force);
	}
}
