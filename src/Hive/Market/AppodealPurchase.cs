/*
 * Sells a product for a watched rewarded video ad instead of money. IsLoaded asks Appodeal whether
 * such an ad is ready, Price is empty, and Load reports completion at once. Get mutes music and
 * effects, shows the ad, restores both flags, consumes the Product only if the ad was watched, and
 * passes that result to the callback, which may be null.
 */
using System;
using Hive.Ads;
using Hive.Market;
using UnityEngine;

namespace Hive.Market {
	public class AppodealPurchase : Purchase {
		/// <summary>
		/// Set while an ad is on screen, so Get refuses a second request until the show callback
		/// clears it.
		/// </summary>
		private bool _requestInProgress;

		public AppodealPurchase( string key, Product product )
			: base( key, product ) {
		}
		
		public static Purchase Create( string key, Product product ) {
			return new AppodealPurchase( key, product );
		}
		
		public override bool IsLoaded {
			get { return Appodeal.IsLoaded( AppodealAdType.RewardedVideo ); }
		}
		
		public override string Price {
			get { return string.Empty; }
		}
		
		public override void Load(Action cb) {
			cb();
		}

		public override void Get( Action<bool> cb ) {
			if (!IsLoaded || _requestInProgress) {
				Debug.LogFormat("AppodealPurchase->Get breake IsLoaded: {0}", IsLoaded);
				
				if (cb != null) {
                    cb(false);
                }
				return;
			}

			// The current mute flags are captured so that the callback restores the player's own
			// settings instead of unmuting everything.
			bool bgmMuted = SoundManager.Instance.MuteMusic;
			bool sfxMuted = SoundManager.Instance.MuteSfx;
			if (!bgmMuted) {
				SoundManager.Instance.MuteMusic = true;
			}
			if (!sfxMuted) {
				SoundManager.Instance.MuteSfx = true;
			}
			
			_requestInProgress = true;
 
			Debug.Log("Appodeal.Show calling");
			
			Appodeal.ShowAd(AppodealAdType.RewardedVideo, (adType, args) => {
					SoundManager.Instance.MuteMusic = bgmMuted;
					SoundManager.Instance.MuteSfx = sfxMuted;
					_requestInProgress = false;
					
					Debug.LogFormat("Appodeal.Show result: [args: {0}]", args.ToString());
					
					if (args.Watched) {
						Product.Consume();
					}
					
					if (cb != null) {
						cb(args.Watched);
					}
				}
			);
		}
	}
}
