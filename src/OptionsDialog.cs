/*
 * Settings dialog that mirrors the player's music and sfx flags on its toggles and writes toggle
 * changes straight back. It hides the no-ads button once ads removal is purchased and listens for
 * changes until destroyed. It can also open the remove-ads dialog or restore purchases.
 */
using Hive;
using UnityEngine;

public class OptionsDialog : Dialog 
{

	public ToggleButton		MusicButton;
	public ToggleButton		SfxButton;
	public GameObject		NoAdsButton;

	protected override void Start() {
		base.Start();
		Player player = Player.Instance;
		MusicButton.IsChecked = player.MusicEnabled;
		SfxButton.IsChecked = player.SfxEnabled;
		if (player.IsNoAdsPurchased) {
			OnNoAdsChange(true);
		}
		Player.Instance.OnNoAdsChange += OnNoAdsChange;
	}

	public void ChangeMusic(bool enabled) {
		Player.Instance.MusicEnabled = enabled;
	}

	public void ChangeSfx(bool enabled) {
		Player.Instance.SfxEnabled = enabled;
	}

	public void RestorePurchase() {
		AdHelper.RestorePurchase();
	}

	public void ShowRemoveAds() {
		DialogIntention<AnimationInTransition, AnimationOutTransition> navigation = new DialogIntention<AnimationInTransition, AnimationOutTransition>("RemoveAds", cancel: "CANCELED");
		DialogManager.Instance.OpenDialog(navigation);
	}

	void OnDestroy() {
		// Destroying the dialog also asks the banner service to move to its next banner.
		CrossPromoBannerService.NextBanner();
		Player.Instance.OnNoAdsChange -= OnNoAdsChange;
	}

	void OnNoAdsChange(bool value) {
		if (value && NoAdsButton != null) {
			NoAdsButton.SetActive(false);
		}
	}
}
