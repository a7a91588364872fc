/*
 * Shows unlocked/total bug counts in Label and refreshes on each change to the player's unlocked
 * set, from Start until the object is destroyed. The total is the unlocked count plus the locked
 * count.
 */
using UnityEngine;

namespace Collection
{
	public class CollectionProgress : MonoBehaviour
	{
		public TextLabel Label;

		void Start()
		{
			Player.Instance.Bugs.OnUnlockedChanged += OnChangeBugCount;
			OnChangeBugCount(Player.Instance.Bugs.Unlocked.Count);
		}

		void OnDestroy()
		{
			Player.Instance.Bugs.OnUnlockedChanged -= OnChangeBugCount;
		}

		void OnChangeBugCount(int unlocked)
		{
			var player = Player.Instance;
			var all = unlocked + player.Bugs.Locked.Count;
			Label.Text = string.Format("{0}/{1}", unlocked, all);
		}
	}
}
