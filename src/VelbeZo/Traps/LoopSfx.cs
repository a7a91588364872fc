using System.Collections;
using UnityEngine;

namespace VelbeZo.Traps
{
	/// <summary>
	/// A looping trap sound. Awake makes the source loop, and Start plays it one frame later
	/// through the game's coroutine runner when IsPlayOnStart is set. Update pauses and resumes it
	/// to follow the gameplay pause state. _played records whether Play has run since the last
	/// Stop, so only started loops resume.
	/// </summary>
	public class LoopSfx : Sfx
	{
		public bool IsPlayOnStart = true;

		bool _pause;
		bool _played;

		public override void Awake()
		{
			base.Awake();
			_audioSource.loop = true;
		}

		protected override void Start()
		{
			base.Start();
			if(IsPlayOnStart)
			{
				Game.Instance.StartCoroutine(PlayOnStart());
			}
		}

		IEnumerator PlayOnStart()
		{
			yield return null;
			Play();
		}

		void Update()
		{
			if(GameplayRoot.Instance == null)
			{
				return;
			}
			var isPause = GameplayRoot.Instance.Pause;
			// Acts only when the pause state changes. Resuming a started loop goes through
			// PlayAudioSource.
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

		public override void Stop()
		{
			_played = false;
			base.Stop();
		}
	}
}
