/*
 * On Start, loads the scene named Gameplay through Hive's scene manager unless a loaded scene
 * already has that name, so no second copy is loaded.
 */
#region Using Directives

using Hive;
using UnityEngine;
using UnityEngine.SceneManagement;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

#endregion //Using Directives



public class GameplayLoader : MonoBehaviour
{
    private void Start() {
        bool gameplayNotLoaded = true;
        // Uses Unity's SceneManager, through the alias, to check the loaded scenes.
        for(int i = 0; i < SceneManager.sceneCount; i++) {
            if(SceneManager.GetSceneAt(i).name == "Gameplay")
                gameplayNotLoaded = false;
        }

        if(gameplayNotLoaded) {
            Hive.SceneManager.Instance.LoadScene( new ImmediateSceneTransition( "Gameplay" ) );
        }
    }
}
