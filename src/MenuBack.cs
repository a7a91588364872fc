/*
 * Background scene that restarts the main menu music from the start whenever it starts.
 */
using UnityEngine;
using Hive;

public class MenuBack : SceneScreen
{
	protected override void Start ()
	{
		base.Start ();

		SoundManager.Instance.StopMusic();
		SoundManager.Instance.PlayMusic("Sound/Music/MainMenu");
	}
}
