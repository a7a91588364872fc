/*
 * Root of the Gameplay scene, reached through a static instance set in Awake. It owns the pause
 * state. Pausing stops Time.timeScale at once. Unpausing locks further pause changes until
 * StartItem.Play calls back, then restores time and raises OnPauseChange. The pause and fail
 * dialogs route their results into scene switches to MainMenu, Collection or Achievements, or into
 * a reload of Gameplay.
 */
using Hive;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using SceneManager = Hive.SceneManager;

namespace VelbeZo {
	public class GameplayRoot : SceneScreen {
		public StartGameplayItem StartItem;
		static GameplayRoot _instance;
        public FotoPreview Preview;

        #region class Result

        public class Result {
			public int Length;
			public bool IsNewRecord;
		}

		#endregion

		public delegate void OnPauseChangeHandler(bool value);

		public GameplayRoot() {
		}

		public static GameplayRoot Instance {
			get { return _instance; }
		}

		public void Awake() {
			// The scene starts paused, so time stays at 0 until something unpauses it and
			// StartItem.Play finishes.
			_instance = this;
			Pause = true;
		}

		public event OnPauseChangeHandler OnPauseChange;
		private bool _pause;
		private bool _lockChangePause;
		private bool _pauseDialogActive;
		private bool _failDialogActive;

		public bool Pause {
			get { return _pause; }
			set {
				// Requests made while locked are dropped, not deferred, so a pause during the
				// resume animation is lost.
				if(_pause == value || _lockChangePause)
					return;

				_pause = value;

				if(value) {
					Time.timeScale = 0f;

					if(OnPauseChange != null)
						OnPauseChange(value);
				} else {
					_lockChangePause = true;

					StartItem.Play(() => {
						_lockChangePause = false;
						Time.timeScale = 1f;

						if(OnPauseChange != null)
							OnPauseChange(value);
					});
				}
			}
		}

		/// <summary>
		/// Resumes at once without StartItem.Play. It writes the field directly, so an existing
		/// lock stays set.
		/// </summary>
		public void EndPauseAndPlayExDelay() {
			_pause = false;
			Time.timeScale = 1f;

			if(OnPauseChange != null)
				OnPauseChange(_pause);
		}


		public void LockChangePause() {
			_lockChangePause = true;
		}

		public void ShowPauseDialog() {
			// Ignored while paused, while locked, or while either dialog is open, so only one
			// Pause dialog can exist.
			if(_pause || _lockChangePause || _failDialogActive || _pauseDialogActive)
				return;

			_pauseDialogActive = true;

			Pause = true;

			DialogIntention<AnimationInTransition, AnimationOutTransition> intention =
				new DialogIntention<AnimationInTransition, AnimationOutTransition>(
					"Pause",
					handler: (dialog, res) => {
						// Every result, CANCELED included, unpauses first, which starts
						// StartItem.Play, before any scene switch.
						Pause = false;
						_pauseDialogActive = false;

						switch(res) {
							case "Exit":
								Exit();
								break;
							case "OpenCollection":
								GoToCollection();
								break;
							case "OpenAchievements":
								GoToAchievements();
								break;
						}
					},
					cancel: "CANCELED");

			DialogManager.Instance.OpenDialog(intention);
		}

		public void Fail(int length, bool isNewRecord) {
			_failDialogActive = true;
            SavedBodyParts.Manager.AddSnapshot();
			DialogIntention<AnimationInTransition, AnimationOutTransition> intention =
				new DialogIntention<AnimationInTransition, AnimationOutTransition>(
					"Fail",
					new Result {
						Length = length,
						IsNewRecord = isNewRecord
                    },
					(dialog, res) => {
						// A result that matches no case, such as CANCELED, leaves cb null, and
						// that null is what Bundle.Show receives.
						Action cb = null;

						switch(res) {
							case "Restart":
								cb = this.Restart;
								break;
							case "Exit":
								cb = this.Exit;
								break;
							case "OpenCollection":
								cb = this.GoToCollection;
								break;
							case "OpenAchievements":
								cb = this.GoToAchievements;
								break;
						}
						Action showBundleOrRate = () =>
						{
							bool bundleShown = Player.Instance.Bundle.Show(cb);
							if (!bundleShown)
								Hive.NativeDialogs.RateDialog.Show();
						};
						// When a first free bug is pending, that flow replaces showBundleOrRate entirely;
						// otherwise showBundleOrRate runs.
						MainMenu.MainMenu.OpenFirstBugOrSwitchScene(
							new ImmediateSceneTransition(this.gameObject.scene),
							true,
							showBundleOrRate);
                    },
                    cancel: "CANCELED",
                    onPopup:(scene) =>
                    {
                        // On a new record, once the dialog scene is up, the preview's FotoItem is
                        // reparented under the fail dialog's FotoRoot and moved there.
                        if (isNewRecord)
                        {
                            FotoItem newBug = Preview.FotoItem;

                            Transform newRoot = Help.GetRootComponent<FailDialog>(scene).FotoRoot.transform;

                            newBug.transform.SetParent(newRoot);
                            newBug.MoveTo(newRoot);
                        }
                    });

			DialogManager.Instance.OpenDialog(intention);
		}

		private void Restart() {
			// Gameplay is swapped for a fresh copy only after the loading screen is fully shown.
			// The loading screen hides once the new scene has loaded.
			LoadingScreen.Show(() => {
				SceneManager.Instance.SwitchScene(
					new ImmediateSceneTransition(this.gameObject.scene),
					new ImmediateSceneTransition("Gameplay", onLoaded: scene => {
						LoadingScreen.Hide();
					})
				);
			});
		}

		void Exit() {
            SoundManager.Instance.StopMusic();
			SceneManager manager = SceneManager.Instance;

			manager.SwitchScene(
				new ImmediateSceneTransition(this.gameObject.scene),
				new AnimationInTransition("MainMenu", animation: "AnimationIn", sfx: "Sound/Sfx/ui_menu_fly_in")
			);

			// MenuBack is loaded alongside MainMenu; its Start restarts the menu music stopped
			// above.
			manager.LoadScene(new ImmediateSceneTransition("MenuBack"));
		}

		private void GoToCollection() {
			SceneManager.Instance.SwitchScene(
				new ImmediateSceneTransition(this.gameObject.scene, scene => {
					SceneManager.Instance.LoadScene(new ImmediateSceneTransition("MenuBack"));
				}),
				new AnimationInTransition("Collection", animation: "AnimationIn")
			);
		}

		private void GoToAchievements() {
			SceneManager.Instance.SwitchScene(
				new ImmediateSceneTransition(this.gameObject.scene, scene => {
					SceneManager.Instance.LoadScene(new ImmediateSceneTransition("MenuBack"));
				}),
				new AnimationInTransition("Achievements", animation: "AnimationIn")
			);
		}
	}
}
