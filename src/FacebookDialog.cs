/*
 * Opens an external page; if unlocking the named bug succeeds, it clears the last coin count and
 * closes with "FreeBug".
 */
using UnityEngine;
using Hive;

public class FacebookDialog : Dialog
{

	const string URL = "https://www.facebook.com/ixlaria";

	public void ShowFacebook() {
		Application.OpenURL(URL);
		if (Player.Instance.Bugs.Unlock("Scarlet_lily_beetle")) {
			Player.Instance.BugCoinsLastAddedCount = 0;
			Close("FreeBug");
		}
	}
}
