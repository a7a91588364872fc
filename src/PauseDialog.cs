/*
 * Pause dialog whose buttons each close it with one of the result constants, for the opener's
 * handler to act on. Start hides the double-coins offer when it is permanently active.
 */
using Hive;
using VelbeZo;
using UnityEngine;

public class PauseDialog : Dialog 
{
	public GameObject		DoubleCoinsRoot;

	public const string RES_PLAY = "Play";
	public const string RES_EXIT = "Exit";
	public const string RES_OPEN_COLLECTION = "OpenCollection";
	public const string RES_OPEN_ACIEVEMENTS = "OpenAchievements";

	public void Play() {
		Close(PauseDialog.RES_PLAY);
	}

	public void Exit() {
		Close(PauseDialog.RES_EXIT);
	}

	public void OpenCollection() {
		Close(PauseDialog.RES_OPEN_COLLECTION);
	}

	public void OpenAchievements() {
		Close(PauseDialog.RES_OPEN_ACIEVEMENTS);
	}

	protected override void Start() {
		base.Start();
		if (Player.Instance.DoubleCoins.IsForeverActive) {
			DoubleCoinsRoot.SetActive(false);
		}
	}
}
