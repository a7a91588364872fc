using UnityEngine;

namespace Collection
{
	/// <summary>
	/// A collection cell for a player-made beetle. Init spawns its prefab, sets the title, and
	/// places the shared mark here if this beetle is in use. Use selects the beetle without any
	/// lock check. Delete asks for confirmation, switches to a random beetle if this one was in
	/// use, removes it from the player's made bugs, destroys the cell and calls Restore on the
	/// mark.
	/// </summary>
	public class MadeBeetleCell : Cell
	{
		MadeBeetleItem _beetle;
		SelectedMark _selectedMark;

		public GameObject DeleteButton;

		public void Init(MadeBeetleItem beetle, SelectedMark mark)
		{
			_beetle = beetle;
			_selectedMark = mark;

			var prefab = beetle.Instanstiate(transform);
			prefab.name = "Prefab";
			InitIdleAnimation(prefab);

			var beetleTr = prefab.GetComponent<RectTransform>();
			beetleTr.localScale = new Vector3(1.25f, 1.25f, 1);

			var anim = beetleTr.GetComponent<Animator>();
			anim.Play("Idle");

			Title = beetle.Name;

			if(_selectedMark != null)
			{
				if(Player.Instance.UsedBeetleId == beetle.Id)
				{
					MoveInNextFrame(_selectedMark, false);
				}
			}
		}

		public void Use()
		{
			Player.Instance.UsedBeetleId = _beetle.Id;
			if(_selectedMark != null)
			{
				_selectedMark.Move(this, transform.localPosition);
			}
		}

		public void Delete()
		{
			Modal.Show("Delete", "Do you realy want to delete this bug?", "Delete bug", "Cancel", (ok) =>
			{
				if(ok)
				{
					var player = Player.Instance;
					if(player.UsedBeetleId == _beetle.Id)
					{
						player.SetRandomUsedBeetle();
					}

					Player.Instance.MadeBugs.Remove(_beetle);
					Destroy(gameObject);
					_selectedMark.Restore();
				}
			});
		}
	}
}
