using System.Collections;
using UnityEngine;
using Hive;
using UnityExtensions.Events;

public class WarningMessage : SceneScreen {
    public StringEvent SetMessage;

    class Message {
        public string Text;
        public float Seconds;
    }

    public override void OnLoaded(object data) {
        base.OnLoaded(data);
        // data must be the Message passed in by Show.
        Message message = (Message)data;
        SetMessage.Invoke(message.Text);
        StartCoroutine(WaitAndClose(message.Seconds));
    }

    private IEnumerator WaitAndClose(float seconds) {
        // Realtime wait, so the message still closes while timeScale is 0.
        yield return new WaitForSecondsRealtime(seconds);
        SceneManager.Instance.UnloadScene(
            new AnimationOutTransition(this.gameObject.scene, "AnimationOut", null, null, false)
        );
    }

    public static void Show(string text, float seconds) {
        // Keyed by text, so the same warning is not queued twice while pending; the extra second
        // covers the in and out animations.
        NotificationPool.Instance.Add(
                seconds + 1f,
                new AnimationInTransition("WarningMessage", new Message { Text = text, Seconds = seconds }, "AnimationIn", null, null, false),
                text
        );
    }
}
