using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raises OnPress when a pointer goes down on this input area.
/// </summary>
public class PressController : MonoBehaviour, IPointerDownHandler
{
	public UnityEvent OnPress = new UnityEvent();

	public void OnPointerDown(PointerEventData eventData)
	{
		OnPress.Invoke();
	}
}
