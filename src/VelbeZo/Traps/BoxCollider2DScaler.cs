using UnityEngine;

namespace VelbeZo.Traps
{
	/// <summary>
	/// Keeps the BoxCollider2D covering the RectTransform's rect, as the rect changes with the
	/// layout.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(BoxCollider2D))]
	public class BoxCollider2DScaler : MonoBehaviour
	{
		BoxCollider2D _collider;
		RectTransform _rectTransform;

		void Awake()
		{
			_collider = GetComponent<BoxCollider2D>();
			_rectTransform = transform as RectTransform;
			Fit();
		}

		void Update()
		{
			Fit();
		}

		void Fit()
		{
			var rect = _rectTransform.rect;
			_collider.size = rect.size;
			_collider.offset = rect.center;
		}
	}
}
