using System;
using UnityEngine;

namespace VelbeZo.Traps
{
	[Serializable]
	public class OneShotSfx : Sfx
	{
		bool _pause;
		bool _played;

		void Update()
		{
			if(GameplayRoot.Instance == null)
			{
				return;
			}
			var isPause = GameplayRoot.Instance.Pause;
			// A one-shot that has ended while running is not replayed on a later resume.
			if(!isPause && !_pause && !_audioSource.isPlaying)
			{
				_played = false;
			}
			if(isPause != _pause)
			{
				if(isPause)
				{
					_audioSource.Pause();
				}
				else if(_played)
				{
					PlayAudioSource();
				}
				_pause = isPause;
			}
		}

		public override void Play()
		{
			_played = true;
			base.Play();
		}

		/// <summary>
		/// Only clears the flag, so a one-shot already playing is not cut off here.
		/// </summary>
		public override void Stop()
		{
			_played = false;
		}

		protected override void PlayAudioSource()
		{
			// PlayOneShot lets repeated plays overlap instead of restarting the clip.
			_audioSource.PlayOneShot(_audioSource.clip);
		}
	}
}
