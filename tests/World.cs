using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh engine world and an empty save folder; scenes are filled as their scene files would be.
public abstract class World : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly Dictionary<string, Action<Scene>> _scenes = new Dictionary<string, Action<Scene>>();

    protected World()
    {
        Host.Reset();
        Directory.CreateDirectory(SaveDir);
        Application.persistentDataPath = SaveDir;
        SceneManager.sceneLoaded += OnSceneLoaded;
        NewProcess();
        // The store keeps what a player bought across launches and saves; each test is a new player.
        Set(typeof(Hive.InAppPurchases.InAppPurchases), "_bought", new List<Hive.InAppPurchases.InAppProduct>());
    }

    // A launch is a new process: the game's static caches and the shared random source start over.
    static void NewProcess()
    {
        Help.Random = new System.Random();
        Set(typeof(Hive.Market.PurchaseCollection), "_instance", null);
        Set(typeof(VelbeZo.Bugs), "_player", Player.Instance);
        Set(typeof(CrossPromoBannerService), "_banners", new List<BannerData>());
        Set(typeof(CrossPromoBannerService), "_current", null);
    }

    static void Set(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(SaveDir, true);
    }

    // Builds the objects that the named scene's code looks up, when the game loads that scene.
    protected void OnScene(string name, Action<Scene> build) { _scenes[name] = build; }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (_scenes.TryGetValue(scene.name, out var build)) build(scene);
    }

    // A new launch over the same save folder: a fresh world, the scene builders kept.
    protected GameObject Launch(float seconds = 1f)
    {
        Host.Reset();
        SceneManager.sceneLoaded += OnSceneLoaded;
        NewProcess();
        var boot = new GameObject("AppDelegate");
        boot.AddComponent<AppDelegate>();
        Host.Run(seconds);
        return boot;
    }

    protected static bool IsOpen(string scene) { return SceneManager.GetSceneByName(scene).isLoaded; }

    protected static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    protected static void NoErrors() { Assert.Empty(Host.Errors); }
}
