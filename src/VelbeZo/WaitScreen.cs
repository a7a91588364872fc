using System;
using System.Collections.Generic;
using System.Reflection;
using Hive;

namespace VelbeZo {
    /// <summary>
    /// Root of a blocking wait overlay scene. A scene is shown once at a time; a Hide that comes
    /// before its scene has loaded unloads it as soon as the load completes.
    /// </summary>
    [SceneName("WaitScreen")]
    public class WaitScreen : SceneScreen {
        private static readonly Dictionary<string, SceneTransition> _outTransitions = new Dictionary<string, SceneTransition>();

        public static void Show() {
            Show<WaitScreen, ImmediateIn, ImmediateOut>();
        }

        public static void Hide() {
            Hide<WaitScreen>();
        }

        public static void Show<TScreen, TIn, TOut>()
            where TScreen : WaitScreen
            where TIn : SceneTransition, new()
            where TOut : SceneTransition, new() {
            string name = GetSceneName(typeof(TScreen));
            // A second Show while the scene is up or loading does nothing.
            if (_outTransitions.ContainsKey(name))
                return;

            var outTransition = new TOut();
            _outTransitions.Add(name, outTransition);

            var inTransition = new TIn();
            inTransition.SceneName = name;
            inTransition.OnCompleted = scene => {
                outTransition.Scene = scene;
                SceneTransition current;
                // Hidden while loading: this load is unloaded at once.
                if (!_outTransitions.TryGetValue(name, out current) || current != outTransition)
                    SceneManager.Instance.UnloadScene(outTransition);
            };
            SceneManager.Instance.LoadScene(inTransition);
        }

        public static void Hide<TScreen>() where TScreen : WaitScreen {
            string name = GetSceneName(typeof(TScreen));
            SceneTransition outTransition;
            if (!_outTransitions.TryGetValue(name, out outTransition))
                return;

            _outTransitions.Remove(name);
            // The scene is known only once its load has completed; until then the load's callback
            // unloads it.
            if (outTransition.Scene.IsValid())
                SceneManager.Instance.UnloadScene(outTransition);
        }

        private static string GetSceneName(Type type) {
            return type.GetCustomAttribute<SceneNameAttribute>().Name;
        }

        private class ImmediateIn : ActionInTransition {}

        private class ImmediateOut : ActionOutTransition {}
    }
}
