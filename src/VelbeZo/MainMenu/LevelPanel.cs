/*
 * Drives one location page in the level menu: its lock overlay, its message, and the coins and
 * in-app buttons that unlock it. Init waits for a non-zero Level, names the products after it and
 * sets up the buttons. A change to Player's opened location either animates the lock away for this
 * level or re-runs InitButtons. The buy methods only send analytics events.
 */
using Hive.Market.UI;
using Tween;
using UnityEngine;

namespace VelbeZo.MainMenu {
	public class LevelPanel : MonoBehaviour {
		public int Level;
		public ProductItem CoinsItem;
		public ProductItem InAppItem;
		public LevelPanel Next;
		public GameObject Message;

		[SerializeField] private bool _locked;
		public GameObject LockPanel;

		/// <summary>
		/// The setter toggles LockPanel with the flag. Unlock writes the field directly and leaves the
		/// panel as it is.
		/// </summary>
		public bool Locked {
			get {
				return _locked;
			}
			set {
				if (_locked == value) return;
				
				LockPanel.SetActive(value);
				_locked = value;
			}
		}

		/// <summary>
		/// Shrinks the lock panel from full scale to zero over 0.4 seconds and then deactivates it,
		/// or deactivates it at once when play is false; running tweens are stopped first so that
		/// two shrinks do not overlap.
		/// </summary>
		private void HideLockPanel(bool play = true) {
			LockPanel.transform.StopAllTweens();
			_locked = false;

			if (play) {
				LockPanel.SetActive(true);
				LockPanel.transform.localScale = Vector3.one;
				
				var seq = new Tween.Sequence(
					         new Tween.EaseExponentialIn(new Tween.ScaleTo(0f, 0.4f)),
					         new Tween.InvokeAction(() => { LockPanel.SetActive(false); })
				         );
				LockPanel.transform.RunTween(seq, Tween.TimeMode.Scaled);
			} else {
				LockPanel.SetActive(false);
			}
		}

		private void Start() {
			StartCoroutine(Init());
		}

		private System.Collections.IEnumerator Init() {
			Player.Instance.OnOpenedLocationChange += OnOpenedLocationChange;
			LockPanel.SetActive(_locked);
			
			while (Level == 0) {
				yield return null;
			}
			
			if (InAppItem != null && CoinsItem != null) {
				// Level 3 gives the keys InAppLocation3 and CoinsLocation3.
				InAppItem.Key = string.Format("InAppLocation{0}", Level);
				CoinsItem.Key = string.Format("CoinsLocation{0}", Level);

				InitButtons();

				if (Level == Player.Instance.OpenedLocation + 1) {
					if (Player.Instance.KeyLimitMessage.State) {
						CoinsItem.gameObject.AddComponent<LocationLimitStateUI>();

						// disable messae, if needed (timer is out and level is secretly opened)
						Player.Instance.KeyLimitMessage.DisableMessage(Player.Instance.OpenedLocation + 1);
					}
				}
			}
		}

		/// <summary>
		/// Acts only on locked panels. With opened location 2, level 2 loses its lock without
		/// animation, level 3 shows the buy buttons, and level 5 shows Message and hides the
		/// buttons.
		/// </summary>
		public void InitButtons() {
			if (_locked) {
				var opened = Player.Instance.OpenedLocation;
				if (Message != null)
					Message.SetActive(Level > opened + 1);

				if (Level <= opened) {
					HideLockPanel(false);
				} else {
					if (InAppItem != null && CoinsItem != null) {
						bool show = Level == opened + 1;
						CoinsItem.gameObject.SetActive(show);
						InAppItem.gameObject.SetActive(show);
					}
				}
			}
		}

		public void Unlock() {
			Player.Instance.PlayedLocation = Player.Instance.OpenedLocation;
			_locked = false;
		}

		/// <summary>
		/// Removes the handler that Init added.
		/// </summary>
		private void OnDestroy() {
			Player.Instance.OnOpenedLocationChange -= OnOpenedLocationChange;
		}

		private void OnOpenedLocationChange( int value ) {
			if (value == Level) {
				HideLockPanel();
			} else {
				InitButtons();
			}
		}

		public void BuyInApp() {
			Analytics.DesignEventGetLevelIAP( Level );
		}

		public void BuyCoins() {
			Analytics.DesignEventGetLevelHC( Level );
		}
	}
}
