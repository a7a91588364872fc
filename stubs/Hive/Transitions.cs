// Stand-in for the studio framework's scene transitions: what a scene load or unload plays on the scene's root
// (an Animator animation, an action of a subclass, or nothing), its sfx, callback and save flag.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hive
{
    public delegate void SceneLoadedHandler(Scene scene);

    public abstract class SceneTransition
    {
        protected SceneTransition() { }

        protected SceneTransition(string sceneName, object data, SceneLoadedHandler onCompleted, string sfx, bool isSaveData)
        {
            SceneName = sceneName;
            Data = data;
            OnCompleted = onCompleted;
            Sfx = sfx;
            IsSaveData = isSaveData;
        }

        protected SceneTransition(Scene scene, SceneLoadedHandler onCompleted, string sfx, bool isSaveData)
            : this(null, null, onCompleted, sfx, isSaveData)
        {
            Scene = scene;
        }

        public string SceneName { get; set; }
        public Scene Scene { get; set; }
        internal object Data { get; set; }
        public SceneLoadedHandler OnCompleted { get; set; }
        internal string Sfx { get; }
        internal bool IsSaveData { get; }

        protected virtual float Duration { get { return 0f; } }
        protected virtual void Run(RootObject root) { }
        protected virtual void End(RootObject root) { }

        internal IEnumerator Play(RootObject root)
        {
            if (!string.IsNullOrEmpty(Sfx))
                SoundManager.Instance.PlaySfx(Sfx);
            Run(root);
            if (Duration > 0f)
                yield return new WaitForSecondsRealtime(Duration);
            End(root);
        }

        internal static void PlayAnimation(RootObject root, string animation)
        {
            var animator = root != null ? root.GetComponent<Animator>() : null;
            if (animator != null && !string.IsNullOrEmpty(animation))
                animator.Play(animation);
        }
    }

    public class ImmediateSceneTransition : SceneTransition
    {
        public ImmediateSceneTransition(string sceneName, object data = null, SceneLoadedHandler onLoaded = null, string sfx = null, bool isSaveData = false)
            : base(sceneName, data, onLoaded, sfx, isSaveData) { }

        public ImmediateSceneTransition(Scene scene, SceneLoadedHandler onCompleted = null, string sfx = null, bool isSaveData = false)
            : base(scene, onCompleted, sfx, isSaveData) { }
    }

    public class AnimationInTransition : SceneTransition
    {
        public AnimationInTransition() : this(null) { }

        public AnimationInTransition(string sceneName, object data = null, string animation = "AnimationIn", SceneLoadedHandler onLoaded = null, string sfx = null, bool isSaveData = false)
            : base(sceneName, data, onLoaded, sfx, isSaveData)
        {
            _animation = animation;
        }

        readonly string _animation;

        protected override void Run(RootObject root) { PlayAnimation(root, _animation); }
    }

    public class AnimationOutTransition : SceneTransition
    {
        public AnimationOutTransition() { _animation = "AnimationOut"; }

        public AnimationOutTransition(Scene scene, string animation = "AnimationOut", SceneLoadedHandler onCompleted = null, string sfx = null, bool isSaveData = false)
            : base(scene, onCompleted, sfx, isSaveData)
        {
            _animation = animation;
        }

        readonly string _animation;

        protected override void Run(RootObject root) { PlayAnimation(root, _animation); }
    }

    public class ActionInTransition : SceneTransition
    {
        public ActionInTransition() { }

        public ActionInTransition(string sceneName, object data = null, SceneLoadedHandler onCompleted = null, string sfx = null)
            : base(sceneName, data, onCompleted, sfx, false) { }
    }

    public class ActionOutTransition : SceneTransition
    {
        public ActionOutTransition() { }

        public ActionOutTransition(Scene scene, SceneLoadedHandler onCompleted = null, string sfx = null)
            : base(scene, onCompleted, sfx, false) { }
    }
}
