// Stand-in for Unity's scene management: scenes as named groups of root objects, async load/unload on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        static int next;
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData active, dontDestroy;
        internal readonly string name;
        internal readonly int handle = ++next;
        internal bool isLoaded;

        internal SceneData(string name) { this.name = name; }

        internal static SceneData Active
        {
            get
            {
                if (active == null || !active.isLoaded) active = loaded.Count > 0 ? loaded[0] : Add("Main");
                return active;
            }
        }

        internal static SceneData Add(string name)
        {
            var s = new SceneData(name) { isLoaded = true };
            loaded.Add(s);
            return s;
        }
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData d) { data = d; }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.isLoaded; } }
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects() { return Host.Roots(data); }

        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return data?.handle ?? 0; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return SceneData.loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(SceneData.loaded[index]); }

        public static Scene GetSceneByName(string name)
        {
            foreach (var s in SceneData.loaded) if (s.name == name) return new Scene(s);
            return default(Scene);
        }

        /// <summary>
        /// Any name yields a new empty scene on the next frame in this stub, where Unity loads that
        /// scene's contents and fails for a scene that is not in the build.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Host.Later(() =>
            {
                if (mode == LoadSceneMode.Single)
                    foreach (var s in SceneData.loaded.ToArray()) Unload(s);
                var d = SceneData.Add(sceneName);
                var prev = SceneData.active;
                SceneData.active = d;
                try { sceneLoaded?.Invoke(new Scene(d), mode); }
                finally
                {
                    if (mode == LoadSceneMode.Additive && SceneData.active == d) SceneData.active = prev;
                    op.MarkDone();
                }
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // This stub refuses only a scene that is not loaded and will unload the last loaded
            // scene, which Unity refuses.
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            Host.Later(() => { Unload(scene.data); op.MarkDone(); });
            return op;
        }

        static void Unload(SceneData s)
        {
            if (!s.isLoaded) return;
            foreach (var go in Host.Roots(s)) Host.Destroy(go, true);
            s.isLoaded = false;
            SceneData.loaded.Remove(s);
        }

        internal static void Clear()
        {
            sceneLoaded = null;
            SceneData.loaded.Clear();
            SceneData.active = null;
            SceneData.dontDestroy = null;
            SceneData.Add("Main");
        }
    }
}
