/*
 * Applies a style to each active Styler beneath this object, and to an optional Background object.
 * It does so by sending SetStyle(style, false) through Unity's event system to the
 * IStyleChangeHandler components found on each one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Styles
{
	public class StyleChanger : MonoBehaviour
	{
		public GameObject Background;

		public void Run(Style style)
		{
			// Inactive children are skipped; GetComponentsInChildren leaves them out by default.
			Styler[] scripts = gameObject.GetComponentsInChildren<Styler> ();
			foreach (var script in scripts)
				ExecuteEvents.Execute<IStyleChangeHandler>(
					script.gameObject, null, 
					(o, data) => o.SetStyle(style, false));

			if(Background != null)
				ExecuteEvents.Execute<IStyleChangeHandler>(
					Background, null, 
					(o, data) => o.SetStyle(style, false));
		}
	}
}
