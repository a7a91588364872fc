namespace VelbeZo.MainMenu {
	using Hive;

	/// <summary>
	/// Root of the "LevelPreview" scene shown under the main menu; MainMenu unloads it.
	/// </summary>
	public class LevelPreviewScreen : SceneScreen {
		const string SCENE_NAME = "LevelPreview";

		public static void LoadIfNeed() {
			// An open scene of that name is not loaded a second time.
			for(int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++) {
				if(UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name == SCENE_NAME)
					return;
			}

			SceneManager.Instance.LoadScene(new ImmediateSceneTransition(SCENE_NAME));
		}
	}
}
