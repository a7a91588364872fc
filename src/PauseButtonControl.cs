using VelbeZo;
using UnityEngine;

/// <summary>
/// The in-game pause button; PlayerControl hides it when the bug dies.
/// </summary>
public class PauseButtonControl : MonoBehaviour
{
	public void OnClick()
	{
		GameplayRoot.Instance.ShowPauseDialog();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
