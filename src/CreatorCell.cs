using Hive;
using UnityEngine;

/// <summary>
/// Switches to the Maker scene with out and in animation transitions. The _lock flag turns later
/// clicks into no-ops, so the switch starts only once.
/// </summary>
public class CreatorCell : MonoBehaviour
{
	bool _lock;

	public void OpenBugCreator()
	{
		if(_lock)
		{
			return;
		}
		_lock = true;

		var from = new AnimationOutTransition(gameObject.scene, "AnimationOut");
		var to = new AnimationInTransition("Maker", null, "AnimationIn");
		SceneManager.Instance.SwitchScene(from, to);
	}
}
