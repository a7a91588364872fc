/*
 * While another collider stays in this object's 2D trigger, LevelTrm is shifted down to track that
 * collider's height.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class GameplayCamControl : MonoBehaviour
{
	public RectTransform LevelTrm;

	void OnTriggerStay2D(Collider2D other)
	{
		if (LevelTrm == null)
		{
			Debug.LogWarning("LevelTrm not found");
			return;
		}

		MoveLevel(other.transform);
	}

	float _oldDelta;

	void MoveLevel(Transform player)
	{
		// level position
		if (player.position.y > LevelTrm.position.y)
		{
			float delta = transform.position.y + LevelTrm.position.y - player.position.y;
			// _oldDelta starts at 0, so only a negative delta lower than every earlier one moves
			// the level; it only ever moves down.
			if (delta < _oldDelta)
			{
				LevelTrm.position = new Vector3(LevelTrm.position.x, delta, LevelTrm.position.z);
				_oldDelta = delta;
			}
		}
	}
}
