/*
 * Moves the RectTransform by Offset when a banner is shown. It moves instantly at Start if a
 * banner is already up, otherwise with a half-second tween when the player's banner event fires
 * true.
 */
using Hive;
using Tween;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(RectTransform))]
public class BannerOffsetItem : MonoBehaviourWrapper
{
	public Vector2 Offset = Vector2.zero;

	void Start()
	{
		if(Player.Instance.IsShowedBanner)
		{
			rectTransform.anchoredPosition += Offset;
		}
		Player.Instance.OnShowBanner += OnShowBanner;
	}

	void OnDestroy()
	{
		// Unsubscribes so that the player singleton stops calling into a destroyed object.
		Player.Instance.OnShowBanner -= OnShowBanner;
	}

	void OnShowBanner(bool value)
	{
		// A false value leaves the current position unchanged.
		if(value)
		{
			rectTransform.RunTween(new EaseCurve("ShowBanner",
				new PositionBy(Offset, 0.5f)));
		}
	}
}
