using System;
using Tween;
using UnityEngine;

namespace VelbeZo
{
	/// <summary>
	/// The start-of-run sign: it pops in, holds and shrinks away, then the run goes on. It runs on
	/// unscaled time, as the game is paused while it plays. The first run starts once the scene is
	/// up.
	/// </summary>
	public class StartGameplayItem : MonoBehaviour
	{
		public float HoldTime = 0.5f;

		void Start()
		{
			GameplayRoot.Instance.Pause = false;
		}

		Action _onComplete;

		public void Play(Action onComplete)
		{
			_onComplete = onComplete;
			transform.localScale = new Vector3(0f, 0f, 1f);
			transform.RunTween(new Sequence(
				new EaseBackOut(new ScaleTo(1f, 1f, 0.25f)),
				new Delay(HoldTime),
				new EaseExponentialIn(new ScaleTo(0f, 0f, 0.25f)),
				new InvokeAction(Complete)
			), TimeMode.UNSCALED_TIME);
		}

		// Unloaded mid-play (Exit from pause), the sign still ends the pause, so time runs in the menu.
		void OnDestroy()
		{
			Complete();
		}

		void Complete()
		{
			var onComplete = _onComplete;
			_onComplete = null;
			if (onComplete != null)
				onComplete();
		}
	}
}
