/*
 * Full-screen loading scene, shown and hidden through WaitScreen with its own in and out
 * transitions. Show stores a callback that InTransition.End runs once the 0.6 s logo bounce-in
 * finishes, so callers can swap scenes behind a covered screen. BounceShow and BounceHide are
 * two-step scale tweens, tagged so either one can cancel the other.
 */
using VelbeZo;
using Hive;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
namespace VelbeZo {
    [SceneName("Loading")]
    public class LoadingScreen : WaitScreen {
        /// <summary>
        /// Shared by all calls: a second Show before the first InTransition ends replaces the
        /// earlier callback.
        /// </summary>
        private static Action _onShow;

        public RectTransform Logo;
        public RectTransform[] Backgrounds;

        public static void Show(Action onShow = null) {
            _onShow = onShow;

            WaitScreen.Show<LoadingScreen, InTransition, OutTransition>();
        }

        public static void Hide() {
            WaitScreen.Hide<LoadingScreen>();
        }

        public static void BounceShow(Transform transform) {
            // Stops both tags so a running hide cannot fight the new show on the same scale.
            transform.StopTween((int)TweenTag.Hide);
            transform.StopTween((int)TweenTag.Show);

            transform.localScale = new Vector3(0f, 0f, 1f);
            
            // Timing: 0.25 s up to 1.2, then 0.35 s back to 1.0, which is 0.6 s in all and matches
            // the transitions' Duration.
            var seq = new Tween.Sequence(
                new Tween.EaseExponentialOut(new Tween.ScaleTo(1.2f, 1.2f, 0.25f)),
                new Tween.EaseBackOut(new Tween.ScaleTo(1f, 1f, 0.35f)));

            seq.Tag = (int)TweenTag.Show;
            transform.RunTween(seq);
        }

        public static void BounceHide(Transform transform) {
            transform.StopTween((int)TweenTag.Hide);
            transform.StopTween((int)TweenTag.Show);

            // Reverse bounce: up to 1.2 over 0.35 s, then down to 0 over 0.25 s, again 0.6 s.
            var seq = new Tween.Sequence(
                new Tween.EaseBackIn(new Tween.ScaleTo(1.2f, 1.2f, 0.35f)),
                new Tween.EaseExponentialIn(new Tween.ScaleTo(0f, 0f, 0.25f)));

            seq.Tag = (int)TweenTag.Hide;
            transform.RunTween(seq);
        }

        public class InTransition : ActionInTransition {
            public InTransition(string sceneName, object data = null, SceneLoadedHandler onCompleted = null, string sfx = null) : base(sceneName, data, onCompleted, sfx) {}

            public InTransition() {}

            protected override float Duration { get { return 0.6f; } }

            protected override void Run(RootObject root) {
                // The root must be a LoadingScreen.
                LoadingScreen screen = (LoadingScreen)root;

                RectTransform logo = screen.Logo;
                logo.gameObject.SetActive(true);
                BounceShow(logo);
            }


            protected override void End(RootObject root) {
                // The callback runs after the bounce-in completes and is then cleared, so it fires
                // once.
                if (_onShow != null)
                {
                    _onShow();
                    _onShow = null;
                }
            }
        }

        public class OutTransition : ActionOutTransition {
            public OutTransition(Scene scene, SceneLoadedHandler onCompleted = null, string sfx = null) : base(scene, onCompleted, sfx) {}

            public OutTransition() {}

            protected override float Duration { get { return 0.6f; } }

            protected override void Run(RootObject root) {
                LoadingScreen screen = (LoadingScreen)root;

                RectTransform logo = screen.Logo;
                logo.gameObject.SetActive(true);
                BounceHide(logo);
            }
        }

    }

}
