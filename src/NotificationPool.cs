/*
 * Singleton queue that shows notification scenes strictly one at a time. Add rejects a key that is
 * already pending or showing, enqueues the notification and tries to show it. ShowNext loads the
 * next transition; a coroutine then waits its duration, frees its key, waits DELAY more and shows
 * the next one. For a 3.8 s achievement, the following notification loads 4.4 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hive;

[DisallowMultipleComponent][AddComponentMenu("VelbeZo/Managers/Notification Pool")]
public class NotificationPool : MonoBehaviour {
	class Notification {
		float _duration;
		AnimationInTransition _transition;
		string _key;

		public Notification(float duration,
		                    AnimationInTransition transition,
		                    string key) {
			_duration = duration;
			_transition = transition;
			_key = key;
		}

		public float Duration { get { return _duration; } }
		public string Key { get { return _key; } }
		public AnimationInTransition Transition { get { return _transition; } }

		public void Show() {
			if(_transition != null)
				SceneManager.Instance.LoadScene(_transition);
		}
	}

	static NotificationPool _instance;

	Queue<Notification> _pool = new Queue<Notification>();
	/// <summary>
	/// Keys currently queued or on screen. Null keys are never stored, so keyless notifications are
	/// never deduplicated.
	/// </summary>
	List<string> _keys = new List<string>();
	bool _showed = false;

	const float DELAY = 0.6f;

	public static NotificationPool Instance {
		get {
			if(_instance == null)
				_instance = Game.InitSingleton<NotificationPool>();

			return _instance;
		}
	}


	public void Add(float duration, AnimationInTransition transition, string key = null) {
		if(_keys.Contains(key))
			return;

		_pool.Enqueue(new Notification(duration, transition, key));
		if(key != null)
			_keys.Add(key);

		ShowNext();
	}

	void ShowNext() {
		// _showed blocks a second load while one notification's timer is still running.
		if(_pool.Count == 0 || _showed)
			return;

		_showed = true;

		Notification notification = _pool.Dequeue();
		notification.Show();

		StartCoroutine(ShowNext(notification));
	}

	IEnumerator ShowNext(Notification notification) {
		yield return new WaitForSecondsRealtime(notification.Duration);

		// The key is freed before the gap, so the same key can be queued again during DELAY.
		if(notification.Key != null)
			_keys.Remove(notification.Key);

		yield return new WaitForSecondsRealtime(DELAY);

		_showed = false;

		ShowNext();
	}

}
