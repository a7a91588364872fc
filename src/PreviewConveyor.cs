/*
 * Scrolls its child rects downward without end. Start stacks them upward from the bottom edge with
 * Space between them, and Update moves them all by Speed times the frame time. ReturnDriven then
 * moves the lowest rect above the highest once it has fully passed the bottom edge.
 */
using System.Collections.Generic;
using Hive;
using UnityEngine;

public class PreviewConveyor : MonoBehaviourWrapper {
	public float Space;
	public float Speed;

	private List<RectTransform> _driven;

	private void Start() {
		float y = Border;
		_driven = new List<RectTransform>(rectTransform.childCount);
		for (var i = 0; i < rectTransform.childCount; i++) {
			var child = rectTransform.GetChild(i) as RectTransform;
			if (child != null) {
				_driven.Add(child);
				float sizeY = child.rect.size.y;
				
				// Example: a bottom edge of -500, heights of 100 and 200, and Space 10 put the
				// centers at -450 and -290.
				y += sizeY / 2;
				child.localPosition = new Vector3(0, y, 0);
				y += sizeY / 2 + Space;
			}
		}
	}

	public void Update() {
		float offset = Speed * Time.deltaTime;
		for (var i = 0; i < _driven.Count; i++) {
			RectTransform child = _driven[i];
			child.localPosition += new Vector3(0, -offset);
		}
		ReturnDriven();
	}

	private float Border {
		get { return rectTransform.rect.yMin; }
	}

	private void ReturnDriven() {
		RectTransform child = _driven[0];
		float y = child.localPosition.y + child.rect.height / 2;
		bool isOut = y < Border;
		// At most one child is recycled per frame, and _driven stays ordered from bottom to top
		// for the next check.
		if (!isOut) return;

		RectTransform last = _driven[_driven.Count - 1];
		float lastY = last.localPosition.y + last.rect.height / 2 + child.rect.height / 2 + Space;
		
		child.localPosition = new Vector3(0, lastY, 0);

		_driven.RemoveAt(0);
		_driven.Insert(_driven.Count, child);
	}
}
