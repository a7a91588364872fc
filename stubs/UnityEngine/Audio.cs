// Stand-in for Unity's audio: AudioSource records settings and play state, no sound is made.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Custom }
    public enum AudioSourceCurveType { CustomRolloff }

    public class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float spatialBlend { get; set; }
        public float pitch { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
        {
        }

        /// <summary>
        /// isPlaying stays true until Stop or Pause; Unity clears it once a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    // Holds the groups asked for by path, made on first request.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerGroup> _groups = new Dictionary<string, AudioMixerGroup>();

        /// <summary>
        /// Any path yields one group, made on first request; Unity returns only matching existing
        /// groups.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!_groups.TryGetValue(subPath, out var g))
            {
                g = _groups[subPath] = new AudioMixerGroup { name = subPath.Substring(subPath.LastIndexOf('/') + 1) };
            }
            return new[] { g };
        }
    }
}
