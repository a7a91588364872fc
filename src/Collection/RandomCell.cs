using UnityEngine;

namespace Collection
{
	/// <summary>
	/// The random-choice cell. It takes the selection mark at startup when random choice is active,
	/// and UseRandom switches the player to random and moves the mark here.
	/// </summary>
	public class RandomCell : Cell
	{
		SelectedMark _selectedMark;

		public void Init(SelectedMark mark)
		{
			_selectedMark = mark;

			if(_selectedMark != null)
			{
				if(Player.Instance.IsRandomUsedBeetle)
				{
					MoveInNextFrame(_selectedMark, false);
				}
			}
		}

		public void UseRandom()
		{
			Player.Instance.SetRandomUsedBeetle();
			if(_selectedMark != null)
			{
				_selectedMark.Move(this, transform.localPosition);
			}
		}
	}
}
