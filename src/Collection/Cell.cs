/*
 * Base for collection cells. Its setters write text into the Title and Message labels under the
 * Panel child. MoveInNextFrame places the shared selection mark one frame later, and
 * InitIdleAnimation randomizes the animator speed.
 */
using UnityEngine;
using UnityExtensions;

namespace Collection
{
	public class Cell : MonoBehaviour
	{
		protected string Title
		{
			set { transform.Find("Panel").Find("Title").GetComponent<LocalizedLabel>().Text = value; }
		}

		protected string Message
		{
			set { transform.Find("Panel").Find("Message").GetComponent<LocalizedLabel>().Text = value; }
		}

		protected void MoveInNextFrame(SelectedMark mark, bool animate = true)
		{
			StartCoroutine(Move(mark, animate));
		}
		System.Collections.IEnumerator Move(SelectedMark mark, bool animate)
		{
			yield return null;
			mark.Move(this, transform.localPosition, animate);
		}

		protected static void InitIdleAnimation(GameObject go)
		{
			// NextDouble times 30 lies in [0,30), and the multiplier is its reciprocal. For
			// example, 0.5 gives 1/15.
			go.GetComponent<Animator>().SetFloat(
				"SpeedMultiplier", 1 / ((float)Help.Random.NextDouble() * 30));
		}

	}
}
