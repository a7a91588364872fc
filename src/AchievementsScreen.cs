/*
 * Achievements screen whose Exit plays the fly-out animation and sound on this scene while
 * MainMenu flies in, through one SwitchScene call.
 */
using Hive;
using UnityEngine;

public class AchievementsScreen : SceneScreen {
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
}
