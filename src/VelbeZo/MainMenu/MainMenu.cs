/*
 * Main menu scene. It selects a level page, locks Play when the page is beyond
 * Player.OpenedLocation, and switches to Collection, Achievements or Gameplay. Starting Gameplay
 * animates the menu out and shows the loading screen. It then runs three unloads and loads at once
 * and counts their completions in static state, hiding the loading screen on the third. The static
 * helpers for the first free bug are also used by Gameplay's fail dialog.
 */
namespace VelbeZo.MainMenu {
	using UnityEngine;
	using UI;
	using Hive;

	public class MainMenu : SceneScreen {
		static int _loadingGameplayState = 0;
		const int LOADING_GAMEPLAY_STATE_COUNT = 3;
		static bool _gameplayLoadingTransitionActive = false;
        public LevelSelector LvSelector;
        public GameObject LockedLabel;
		public GameObject PlayButton;
		public GameObject DebugButton;
		private bool _lockplay = true;

		public void Play () {
            // Locked levels are refused before the static guard is set, so a refused tap does not
            // block later taps.
            if (this.LvSelector.Selected.Locked)
            {
                WarningMessage.Show("Unlock this level to play", 1.8f);
                return;
            }
            if(_gameplayLoadingTransitionActive)
				return;
			else
				_gameplayLoadingTransitionActive = true;
			
			_loadingGameplayState = 0;

			SceneManager manager = SceneManager.Instance;

			manager.UnloadScene(
			    new AnimationOutTransition(
			        this.gameObject.scene,
			        "AnimationOut",
			        scene => OnMainMenuExit(),
			        sfx:"Sound/Sfx/ui_menu_fly_out"
			    )
			);
		}

		private static void OnMainMenuExit() {
			SoundManager.Instance.StopMusic();
			SoundManager.Instance.PlayMusic(Audio.BackMusic.GAMEPLAY);

			LoadingScreen.Show(() => {
				SceneManager manager = SceneManager.Instance;
				
				MenuBack back = FindObjectOfType<MenuBack>();
				
				// The MenuBack unload, the level preview unload and the Gameplay load each report
				// to GameplayLoadingNextState. The counter lets them finish in any order.
				manager.UnloadScene(
					new ImmediateSceneTransition(back.gameObject.scene, scene => GameplayLoadingNextState())
				);

                UnloadLevelPreview(GameplayLoadingNextState);

                manager.LoadScene(
					new ImmediateSceneTransition("Gameplay", onLoaded: scene => GameplayLoadingNextState())
				);
			});
		}

		private static void GameplayLoadingNextState() {
			++_loadingGameplayState;
			
			// Equality check: Play resets the state to 0, so exactly the third report hides the
			// screen.
			if(_loadingGameplayState == LOADING_GAMEPLAY_STATE_COUNT) {
				_gameplayLoadingTransitionActive = false;
				LoadingScreen.Hide();
			}
		}

		public void OpenCollection () {
			SceneManager.Instance.SwitchScene(
				new AnimationOutTransition(
					this.gameObject.scene,
					"AnimationOut",
                    res => UnloadLevelPreview(),
					sfx:"Sound/Sfx/ui_menu_fly_out"
				),
				new AnimationInTransition("Collection", animation:"AnimationIn", sfx:"Sound/Sfx/ui_menu_fly_in")
			);
		}

		public void OpenAchievements () {
			SceneManager.Instance.SwitchScene(
				new AnimationOutTransition(
			        this.gameObject.scene,
			        "AnimationOut",
			        res => UnloadLevelPreview(),
			        sfx:"Sound/Sfx/ui_menu_fly_out"
			    ),
				new AnimationInTransition("Achievements", animation:"AnimationIn", sfx:"Sound/Sfx/ui_menu_fly_in")
			);
		}

		/// <summary>
		/// Needs a loaded LevelPreviewScreen, since its scene is read directly; cb runs after the
		/// unload.
		/// </summary>
		static void UnloadLevelPreview(System.Action cb = null) {
			SceneManager.Instance.UnloadScene(
                    new ImmediateSceneTransition(FindObjectOfType<LevelPreviewScreen>().gameObject.scene,
                        scene => {
                            if (cb != null)
                                cb();
                        }));
		}

		public void OpenDebugSettings()
		{
		}

		protected override void Start() {
			base.Start();
			DebugButton.SetActive(false);

			// _lockplay starts true, so when the first page is locked the setter returns early and
			// the label and button keep their scene state.
			LockPlay = LvSelector.Selected.Locked;
            Player.Instance.OnOpenedLocationChange += new Player.OnIntValueChangeHandler(this.OnOpenedLocationChange);
        }

		private void OnDestroy() {
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in Start.
            Player.Instance.OnOpenedLocationChange -= new Player.OnIntValueChangeHandler(this.OnOpenedLocationChange);
        }

		public bool LockPlay {
			get {
				return _lockplay;
			}
			set {
				if(_lockplay == value)
					return;

				_lockplay = value;
				LockedLabel.SetActive(value);
				PlayButton.SetActive(!value);
			}
		}

		public void OnChangePage(PageScroll scroll) {
            int page = scroll.ProcessPage;

            // Example: with OpenedLocation 2, page 3 is locked and page 2 is not.
            LockPlay = page > Player.Instance.OpenedLocation;
		}

        private void OnOpenedLocationChange(int value)
        {
            LockPlay = LvSelector.Selected.Level > value;
        }

        public static void OpenFirstBugOrSwitchScene(SceneTransition outTransition, bool loadBack, System.Action cb)
        {
            // When the first free bug is pending, this charges 15 coins, opens the next bug and
            // switches to OpenBug with data 0, optionally loading MenuBack behind it. cb runs only
            // in the other case.
            if (Player.Instance.OpenBugLimitMessage.ActiveFirsOpen)
            {
                Player.Instance.Coins -= 15;
                AdHelper.OpenNextBug();
                SceneTransition inTransition = new AnimationInTransition(
                    "OpenBug",
                    0,
                    "AnimationIn",
                    null,
                    "Sound/Sfx/ui_menu_fly_in");
                SceneManager.Instance.SwitchScene(outTransition, inTransition);
                if (loadBack)
                    SceneManager.Instance.LoadScene(new ImmediateSceneTransition("MenuBack"));
            }
            else
            {
                if(cb != null)
                    cb();
            }
        }

        public static bool OpenFirstBugIfNeed()
        {
            // Same check as above but without the coin charge. OpenBug is loaded on top of the
            // current scenes, and true tells the caller that it took over.
            if (Player.Instance.OpenBugLimitMessage.ActiveFirsOpen)
            {
                AdHelper.OpenNextBug();
                SceneTransition inTransition = new AnimationInTransition(
                    "OpenBug",
                    0,
                    "AnimationIn");
                SceneManager.Instance.LoadScene(inTransition);
                return true;
            }
            return false;
        }
    }
}
