// Stand-in for the studio framework's scene manager: loads, unloads and switches additive scenes through the engine
// stand-in; after a load it finds the scene's RootObject, calls OnLoaded(data), plays the in-transition, then the
// callback; an unload plays the out-transition, unloads, then the callback. A save flag saves the player data.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;

namespace Hive
{
    public class SceneManager : MonoBehaviour
    {
        static SceneManager _instance;

        public static SceneManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = Game.InitSingleton<SceneManager>();
                return _instance;
            }
        }

        public void LoadScene(SceneTransition transition)
        {
            StartCoroutine(Load(transition, null));
        }

        internal void LoadScene(SceneTransition transition, Action<RootObject> prepare)
        {
            StartCoroutine(Load(transition, prepare));
        }

        public void UnloadScene(SceneTransition transition)
        {
            StartCoroutine(Unload(transition));
        }

        public void SwitchScene(SceneTransition from, SceneTransition to)
        {
            StartCoroutine(Switch(from, to));
        }

        IEnumerator Switch(SceneTransition from, SceneTransition to)
        {
            yield return Unload(from);
            yield return Load(to, null);
        }

        IEnumerator Load(SceneTransition transition, Action<RootObject> prepare)
        {
            if (transition.IsSaveData)
                PlayerData.SaveAll();
            RootObject root = null;
            var op = EngineScenes.LoadSceneAsync(transition.SceneName, LoadSceneMode.Additive);
            op.completed += _ =>
            {
                var scene = EngineScenes.GetSceneAt(EngineScenes.sceneCount - 1);
                transition.Scene = scene;
                root = Help.GetRootComponent<RootObject>(scene);
                prepare?.Invoke(root);
                if (root != null)
                    root.OnLoaded(transition.Data);
            };
            yield return op;
            yield return transition.Play(root);
            transition.OnCompleted?.Invoke(transition.Scene);
        }

        IEnumerator Unload(SceneTransition transition)
        {
            var scene = transition.Scene;
            yield return transition.Play(Help.GetRootComponent<RootObject>(scene));
            if (transition.IsSaveData)
                PlayerData.SaveAll();
            yield return EngineScenes.UnloadSceneAsync(scene);
            transition.OnCompleted?.Invoke(scene);
        }
    }
}
