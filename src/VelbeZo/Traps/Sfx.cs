using BitStrap;
using Styles;
using UnityEngine;

namespace VelbeZo.Traps
{
	/// <summary>
	/// Base for trap sounds. Awake adds a fully 3D AudioSource with a shared custom rolloff and
	/// routes it to the first mixer group matching Master/SFX/Effects. Start applies the current
	/// style, which may replace Clip and PitchKoef with the entry found at Patch. Play sets the
	/// source pitch from Pitch, starts playback through the overridable PlayAudioSource, and pauses
	/// at once if gameplay is paused.
	/// </summary>
	public abstract class Sfx : MonoBehaviour, IStyleChangeHandler
	{
		public const float MAX_DISTANCE = 800;

		public string Patch;
		public AudioClip Clip;
		public float PitchKoef = 1;

		public virtual float Pitch
		{
			get { return PitchKoef; }
		}

		static AnimationCurve _rolloff;
		static AnimationCurve Rolloff
		{
			get
			{
				if(_rolloff == null)
				{
					// The volume stays full up to 480, then falls to silence at MAX_DISTANCE
					// (800). The curve is built once and shared by all instances.
					_rolloff = new AnimationCurve(
						new Keyframe(0, 1),
						new Keyframe(480.00003f, 1),
						new Keyframe(MAX_DISTANCE, 0, -0.0006f, 0));
				}
				return _rolloff;
			}
		}

		protected AudioSource _audioSource;
		Style _currentStyle;

		public virtual void Awake()
		{
			_audioSource = gameObject.AddComponent<AudioSource>();
			_audioSource.playOnAwake = false;
			_audioSource.dopplerLevel = 0;
			_audioSource.spread = 360;
			_audioSource.minDistance = 1;
			_audioSource.maxDistance = MAX_DISTANCE;
			_audioSource.spatialBlend = 1;
			_audioSource.clip = Clip;
			_audioSource.rolloffMode = AudioRolloffMode.Custom;
			_audioSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, Rolloff);

			var groups = SoundManager.Instance.Mixer.FindMatchingGroups("Master/SFX/Effects");
			if(groups != null && groups.Length > 0)
			{
				_audioSource.outputAudioMixerGroup = groups[0];
			}
		}

		protected virtual void Start()
		{
			ReloadStyle();
			if(Clip == null)
			{
				Debug.LogError("Clip not found");
			}
		}

		public void SetStyle(Style value, bool force = false)
		{
			// An empty Patch means the sound ignores styles. An unchanged style is skipped unless
			// force is set.
			if(string.IsNullOrEmpty(Patch)) return;
			if(_currentStyle == value && !force) return;
			_currentStyle = value;

			var node = value.Find<AudioClipItem>(Patch);
			if(node != null)
			{
				Clip = node.Clip;
				// The source exists only after Awake. Before that, only Clip and PitchKoef are
				// stored, and Awake then picks up the new Clip.
				if(_audioSource != null)
				{
					_audioSource.clip = Clip;
				}
				PitchKoef = node.PitchKoef;
			}
		}

		[Button]
		public void ForceReloadStyle()
		{
			ReloadStyle(true);
		}

		public void ReloadStyle(bool force = false)
		{
			var style = StyleLib.Instance.Current;
			if(force || _currentStyle != style)
			{
				SetStyle(style, force);
			}
		}

		public virtual void Play()
		{
			if(_audioSource == null)
			{
				return;
			}
			// Pitch is read once per Play, so later changes apply on the next Play.
			_audioSource.pitch = Pitch;
			PlayAudioSource();
			if(GameplayRoot.Instance == null)
			{
				return;
			}
			if(GameplayRoot.Instance.Pause)
			{
				_audioSource.Pause();
			}
		}

		public virtual void Stop()
		{
			// Stop does nothing while no GameplayRoot exists.
			if(GameplayRoot.Instance == null)
			{
				return;
			}

			_audioSource.Stop();
		}

		protected virtual void PlayAudioSource()
		{
			_audioSource.Play();
		}
	}
}
