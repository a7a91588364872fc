/*
 * Menu button handlers that open named dialogs through the dialog manager, each with "CANCELED" as
 * the cancel result. The shop and social dialogs also get a handler. When either closes with
 * "FreeBug", FreeBug animates a switch to the bug-opening scene. If no MainMenu exists at that
 * moment, it also loads the menu-back scene immediately. Start hides the "NoAds" child once ads
 * removal is purchased and keeps listening for changes until OnDestroy unsubscribes.
 */
using UnityEngine;
using Hive;
using VelbeZo;
using VelbeZo.MainMenu;

public class ButtonPanel : MonoBehaviour
{

	public void ShowRemoveAds() {
		DialogIntention<AnimationInTransition, AnimationOutTransition> navigation = new DialogIntention<AnimationInTransition, AnimationOutTransition>("RemoveAds", cancel: "CANCELED");
		DialogManager.Instance.OpenDialog(navigation);
	}

	public void ShowOptions() {
		DialogIntention<AnimationInTransition, AnimationOutTransition> navigation = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Options", cancel: "CANCELED");
		DialogManager.Instance.OpenDialog(navigation);
	}

	public void ShowShop() {
		DialogIntention<AnimationInTransition, AnimationOutTransition> navigation = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Shop", cancel: "CANCELED", 
			handler: delegate(Dialog sender, string result) {
				// Only "FreeBug" leads to a follow-up; cancel or any other result just closes the
				// dialog.
				if (result == "FreeBug") {
					FreeBug();
				}
		});
		DialogManager.Instance.OpenDialog(navigation);
	}

	void FreeBug() {
		SceneManager.Instance.SwitchScene(
			from: new AnimationOutTransition(gameObject.scene, "AnimationOut", isSaveData: true),
			to: new AnimationInTransition("OpenBug", animation: "AnimationIn", isSaveData: true)
		);
		if (FindObjectOfType<MainMenu>() == null) {
			SceneManager.Instance.LoadScene(new ImmediateSceneTransition("MenuBack", isSaveData: true));
		}
	}

	public void ShowAppRate() {
		DialogIntention<AnimationInTransition, AnimationOutTransition> navigation = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Rate", cancel: "CANCELED");
		DialogManager.Instance.OpenDialog(navigation);
	}

	public void ShowFBRate() {
		DialogIntention<AnimationInTransition, AnimationOutTransition> navigation = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Facebook", cancel: "CANCELED",
			handler: delegate(Dialog sender, string result) {
				if (result == "FreeBug") {
					FreeBug();
				}
		});
		DialogManager.Instance.OpenDialog(navigation);
	}

	void Start() {
		Player player = Player.Instance;
		// Applies the purchase state that already holds at startup; the subscription below covers
		// changes that arrive afterward.
		if (player.IsNoAdsPurchased) {
			OnNoAdsChange(true);
		}
		// Paired with the unsubscription in OnDestroy, so the player singleton does not keep
		// calling into a destroyed panel.
		Player.Instance.OnNoAdsChange += OnNoAdsChange;
	}

	void OnDestroy() {
		Player.Instance.OnNoAdsChange -= OnNoAdsChange;
	}

	void OnNoAdsChange(bool value) {
		// A false value never re-shows the child, so hiding is one-way.
		if (value) {
			var noads = transform.Find("NoAds");
			if (noads != null) {
				noads.gameObject.SetActive(false);
			}
		}
	}

}
