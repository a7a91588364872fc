using UnityEngine;
using UnityExtensions.Events;

namespace VelbeZo.UI.Achievements
{
	/// <summary>
	/// An achievement row that holds its message, progress and icon and pushes them to the bound
	/// events once, at Start, together with the Back visibility. IsShowBack changes made after that
	/// apply to Back right away.
	/// </summary>
	public class AchievementPanel : MonoBehaviour
	{
		public GameObject Back;

		bool _isShowBack = true;
		public bool IsShowBack
		{
			get { return _isShowBack; }
			set
			{
				if(_isShowBack == value)
				{
					return;
				}
				_isShowBack = value;
				if(Back != null)
				{
					Back.SetActive(value);
				}
			}
		}

		[Space]
		public string Message;
		public StringEvent SetMessage;
		[Space]
		public string Progress;
		public StringEvent SetProgress;
		public Sprite IconSprite;
		public SpriteEvent SetIcon;

		void Start()
		{
			if(Back != null)
			{
				Back.SetActive(_isShowBack);
			}

			SetMessage.Invoke(Message);
			SetProgress.Invoke(Progress);
			SetIcon.Invoke(IconSprite);
		}
	}
}
