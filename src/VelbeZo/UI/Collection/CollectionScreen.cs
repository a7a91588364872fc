/*
 * Collection screen with animated exits to MainMenu and to OpenBug. FreeBug opens the next bug
 * unless all bugs are open, then shows OpenBug.
 */
using Hive;
using UnityEngine;

namespace VelbeZo.UI.Collection {
	public class CollectionScreen : SceneScreen {
		public GameObject OpenBugCoinButton;

		public void Exit() {
			SceneTransition outTransition = new AnimationOutTransition(
				this.gameObject.scene,
				"AnimationOut",
				null,
				"Sound/Sfx/ui_menu_fly_out");
			
			SceneTransition inTransition = new AnimationInTransition(
				"MainMenu",
				animation: "AnimationIn",
				sfx: "Sound/Sfx/ui_menu_fly_in");
			
			SceneManager.Instance.SwitchScene(outTransition, inTransition);
		}

		public void FreeBug() {
			// When every bug is already open, nothing happens and the screen stays.
			if (Player.Instance.Bugs.IsAllOpened) return;

			AdHelper.OpenNextBug();
			GoToOpenBugScreen();
		}

		public void GoToOpenBugScreen() {
			SceneTransition outTransition = new AnimationOutTransition(
				this.gameObject.scene,
				"AnimationOut",
				null,
				"Sound/Sfx/ui_menu_fly_out");

			SceneTransition inTransition = new AnimationInTransition(
				"OpenBug",
				0,
				"AnimationIn",
				null,
				"Sound/Sfx/ui_menu_fly_in");
			
			SceneManager.Instance.SwitchScene(outTransition, inTransition);
		}

		protected override void Start() {
			base.Start();

			// One-shot: the flag is cleared after adding LocationLimitStateUI, so the button gets
			// it only on the first visit after the flag is set.
			if (Player.Instance.OpenBugLimitMessage.Active) {
				OpenBugCoinButton.AddComponent<LocationLimitStateUI>();
				Player.Instance.OpenBugLimitMessage.Active = false;
			}
		}

		private void OnDestroy() {
			MeshTools.MaterialsCash.ClearHideCollection();
		}
	}
}
