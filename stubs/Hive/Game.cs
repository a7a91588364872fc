// Stand-in for the studio framework's Game object: a DontDestroyOnLoad object that runs framework coroutines, holds
// the world camera and the default ui sounds, and makes singleton components.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    public static List<AudioClip> DefaultButtonSfxs = new List<AudioClip>();
    public static List<AudioClip> DefaultDialogOpenSfxs = new List<AudioClip>();
    public static List<AudioClip> DefaultDialogCloseSfxs = new List<AudioClip>();

    static Game _instance;
    readonly Dictionary<Type, object> _scoped = new Dictionary<Type, object>();

    public Camera WorldCamera;

    public static Game Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("Game");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<Game>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (WorldCamera == null)
            WorldCamera = gameObject.AddComponent<Camera>();
    }

    public static T InitSingleton<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }

    // Objects that live as long as this world's Game object (a fresh world gets fresh ones).
    internal static T Scoped<T>(Func<T> create) where T : class
    {
        var items = Instance._scoped;
        if (!items.TryGetValue(typeof(T), out var value))
            items[typeof(T)] = value = create();
        return (T)value;
    }

    internal static IEnumerable<object> AllScoped { get { return Instance._scoped.Values; } }
}
