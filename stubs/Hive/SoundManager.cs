// Stand-in for the studio framework's sound manager: a DontDestroyOnLoad object with one music and one sfx
// AudioSource; clips come from Resources; no audio output (the engine stand-in's AudioSource records playing).
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public enum PlayingOrder { Sequential, Permutate }

    static SoundManager _instance;
    AudioSource _music;
    AudioSource _sfx;
    bool _muteMusic;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = Game.InitSingleton<SoundManager>();
            return _instance;
        }
    }

    public PlayingOrder PlaylistPlayingOrder { get; set; }
    public float TransitionTime { get; set; }
    public bool MuteSfx { get; set; }
    public AudioMixer Mixer { get; private set; }

    public bool MuteMusic
    {
        get { return _muteMusic; }
        set
        {
            _muteMusic = value;
            if (value)
                _music.Pause();
            else if (_music.clip != null)
                _music.Play();
        }
    }

    void Awake()
    {
        _music = gameObject.AddComponent<AudioSource>();
        _music.loop = true;
        _sfx = gameObject.AddComponent<AudioSource>();
        Mixer = new AudioMixer();
    }

    public AudioClip GetClip(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    // A playlist starts at its first track, or at a random one when the order is Permutate (tracks never end here).
    public void PlayMusic(params string[] playlist)
    {
        var index = PlaylistPlayingOrder == PlayingOrder.Permutate ? Help.Random.Next(playlist.Length) : 0;
        _music.clip = GetClip(playlist[index]);
        if (!_muteMusic)
            _music.Play();
    }

    public void StopMusic()
    {
        _music.Stop();
        _music.clip = null;
    }

    public void PlaySfx(string path, bool loop = false)
    {
        PlaySfx(GetClip(path), loop);
    }

    internal void PlaySfx(AudioClip clip, bool loop = false)
    {
        if (clip == null || MuteSfx)
            return;
        _sfx.clip = clip;
        _sfx.loop = loop;
        _sfx.Play();
    }
}
