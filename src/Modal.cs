/*
 * Generic yes/no dialog. Show opens it by name with a private Data payload, OnLoaded pushes the
 * four strings to UI events, and the buttons close with "POSITIVE" or "NEGATIVE".
 */
using Hive;
using UnityExtensions.Events;

using System;

public class Modal : Dialog {

	public StringEvent		OnSetTitle;
	public StringEvent		OnSetMessage;
	public StringEvent		OnSetOkLabel;
	public StringEvent		OnSetCancelLabel;

	public override void OnLoaded(object data) {
		base.OnLoaded(data);
		// Data is private, so only Show builds a payload; with any other data d is null and the
		// next line throws.
		Data d = data as Data;
		OnSetTitle.Invoke(d.Title);
		OnSetMessage.Invoke(d.Message);
		OnSetOkLabel.Invoke(d.OkLabel);
		OnSetCancelLabel.Invoke(d.CancelLabel);
	}

	public void Positive() {
		Close("POSITIVE");
	}

	public void Negative() {
		Close("NEGATIVE");
	}

	class Data {
		public string Title;
		public string Message;
		public string OkLabel;
		public string CancelLabel;
	}

	public static void Show(string title, string message, string ok, string cancel, Action<bool> result) {
		DialogIntention<AnimationInTransition, AnimationOutTransition> navigation = new DialogIntention<AnimationInTransition, AnimationOutTransition>(
			dialog: "Modal",
			data: new Data() { Title = title, Message = message, OkLabel = ok, CancelLabel = cancel },
			cancel: "CANCELED",
			handler: delegate(Dialog o, string r) {
				if (result != null) {
					// Any other result, including the cancel result "CANCELED", reports false.
					result(r == "POSITIVE");
				}
			}
		);
		DialogManager.Instance.OpenDialog(navigation);
	}

}
