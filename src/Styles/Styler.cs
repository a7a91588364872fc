using UnityEngine;

namespace Styles
{
	/// <summary>
	/// Marks an object whose IStyleChangeHandler components StyleChanger.Run restyles.
	/// </summary>
	public class Styler : MonoBehaviour
	{
	}
}
