/*
 * End-of-run dialog. OnLoaded takes the run result and publishes two values as meter text: the run
 * length and the stored record for the played location. It then hands the new-record flag to
 * FotoRoot. Start hides the double-coins offer when it is permanently active, and adds limit
 * markers to the exit and collection buttons when their states are set. Each button closes with a
 * result constant; Restart first lets the interstitial control run and closes from its callback.
 */
using VelbeZo;
using UnityEngine;
using Hive;
using UnityExtensions.Events;

public class FailDialog : Dialog 
{

	public FotoRoot FotoRoot;
	public GameObject DoubleCoinsRoot;
	public GameObject ExitButton;
	public LimitMessageUI ExitButtonMessageUI;
	public GameObject CollectionButton;
	public LimitMessageUI CollectionMessageUI;

	public const string RES_RESTART = "Restart";
	public const string RES_EXIT = "Exit";
	public const string RES_OPEN_COLLECTION = "OpenCollection";
	public const string RES_OPEN_ACIEVEMENTS = "OpenAchievements";

	public StringEvent SetLength;
	public StringEvent SetRecord;

	public void Restart() {
		Player.Instance.InterstitialControl.ShowIfNeed(() => { Close(RES_RESTART); });
	}

	public void Exit() {
		Close(RES_EXIT);
	}

	public void OpenCollection() {
		Close(RES_OPEN_COLLECTION);
	}

	public void OpenAchievements() {
		Close(RES_OPEN_ACIEVEMENTS);
	}

	protected override void Start() {
		base.Start();
		if (Player.Instance.DoubleCoins.IsForeverActive) {
			DoubleCoinsRoot.SetActive(false);
		}
		var isKeyState = Player.Instance.KeyLimitMessage.State;
		ExitButtonMessageUI.Active = isKeyState;
		if (isKeyState) {
			ExitButton.AddComponent<LocationLimitStateUI>();
		}
		var isOpenBugState = Player.Instance.OpenBugLimitMessage.Active;
		CollectionMessageUI.Active = isOpenBugState;
		if (isOpenBugState) {
			CollectionButton.AddComponent<LocationLimitStateUI>();
		}
	}

	public override void OnLoaded(object data) {
		base.OnLoaded(data);
		// The cast throws unless the opener passes a GameplayRoot.Result as the dialog data.
		GameplayRoot.Result result = (GameplayRoot.Result) data;
		string length = Player.RecordList.ToTextMeters(result.Length);
		SetLength.Invoke(length);
		Player player = Player.Instance;
		// Shows the stored record of the location being played, not the length of this run.
		string record = Player.RecordList.ToTextMeters(player.Records[player.PlayedLocation]);
		SetRecord.Invoke(record);
		if (FotoRoot != null) {
			// FotoRoot builds the photo only when the run is not a new record.
			FotoRoot.Init(result.IsNewRecord);
		}
	}
		
}
