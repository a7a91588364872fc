// Stand-in for the studio framework's scene roots and dialogs: RootObject / SceneScreen (a scene's root component),
// Dialog (closes with a result), DialogShade, DialogIntention (what to open, with which transitions, and where the
// result goes) and DialogManager (opens a dialog scene, closes it, Back gives the cancel result).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hive
{
    public class RootObject : MonoBehaviour
    {
        protected virtual void Start() { }
        public virtual void OnLoaded(object data) { }
    }

    public class SceneScreen : RootObject
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SceneNameAttribute : Attribute
    {
        public SceneNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class Dialog : RootObject
    {
        internal DialogIntention Intention;

        public void Close(string result)
        {
            DialogManager.Instance.Close(this, result);
        }
    }

    public class DialogShade : MonoBehaviour
    {
        bool _shown;

        public virtual bool Show()
        {
            if (_shown)
                return false;
            _shown = true;
            return true;
        }

        public virtual bool Hide()
        {
            if (!_shown)
                return false;
            _shown = false;
            return true;
        }
    }

    public abstract class DialogIntention
    {
        internal readonly string SceneName;
        internal readonly object Data;
        internal readonly Action<Dialog, string> Handler;
        internal readonly string Cancel;
        internal readonly SceneLoadedHandler OnPopup;

        protected DialogIntention(string dialog, object data, Action<Dialog, string> handler, string cancel, SceneLoadedHandler onPopup)
        {
            SceneName = dialog;
            Data = data;
            Handler = handler;
            Cancel = cancel;
            OnPopup = onPopup;
        }

        internal abstract SceneTransition CreateIn();
        internal abstract SceneTransition CreateOut(Scene scene);
    }

    public class DialogIntention<TIn, TOut> : DialogIntention where TIn : SceneTransition, new() where TOut : SceneTransition, new()
    {
        public DialogIntention(string dialog, object data = null, Action<Dialog, string> handler = null, string cancel = null, SceneLoadedHandler onPopup = null)
            : base(dialog, data, handler, cancel, onPopup) { }

        internal override SceneTransition CreateIn() { return new TIn { SceneName = SceneName, Data = Data }; }
        internal override SceneTransition CreateOut(Scene scene) { return new TOut { Scene = scene }; }
    }

    public class DialogManager : MonoBehaviour
    {
        static DialogManager _instance;
        readonly List<Dialog> _opened = new List<Dialog>();
        DialogShade _shade;

        public static DialogManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = Game.InitSingleton<DialogManager>();
                return _instance;
            }
        }

        public void OpenDialog(DialogIntention intention)
        {
            var transition = intention.CreateIn();
            transition.OnCompleted = scene => intention.OnPopup?.Invoke(scene);
            PlayFirst(Game.DefaultDialogOpenSfxs);
            SceneManager.Instance.LoadScene(transition, root =>
            {
                var dialog = root as Dialog;
                if (dialog == null)
                {
                    Debug.LogError("Dialog scene " + intention.SceneName + " has no Dialog root");
                    return;
                }
                dialog.Intention = intention;
                _opened.Add(dialog);
                _shade = FindObjectOfType<DialogShade>();
                if (_shade != null)
                    _shade.Show();
            });
        }

        public void Back()
        {
            if (_opened.Count > 0)
            {
                var dialog = _opened[_opened.Count - 1];
                dialog.Close(dialog.Intention.Cancel);
            }
        }

        internal void Close(Dialog dialog, string result)
        {
            if (!_opened.Remove(dialog))
                return;
            PlayFirst(Game.DefaultDialogCloseSfxs);
            if (_opened.Count == 0 && _shade != null)
                _shade.Hide();
            var transition = dialog.Intention.CreateOut(dialog.gameObject.scene);
            transition.OnCompleted = scene => dialog.Intention.Handler?.Invoke(dialog, result);
            SceneManager.Instance.UnloadScene(transition);
        }

        static void PlayFirst(List<AudioClip> clips)
        {
            if (clips != null && clips.Count > 0)
                SoundManager.Instance.PlaySfx(clips[0]);
        }
    }
}
