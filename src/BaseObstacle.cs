using UnityEngine;

public enum HitType
{
	Miss,
	Impact,
	Burn,
}

/// <summary>
/// Anything the player can touch. A trap's obstacle kills with its Type; pickups override Hit
/// and return Miss.
/// </summary>
public class BaseObstacle : MonoBehaviour
{
	public HitType Type = HitType.Impact;

	public virtual HitType Hit(PlayerControl player)
	{
		return Type;
	}
}
