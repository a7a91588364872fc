using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raises OnRelease when a pointer comes up from this input area.
/// </summary>
public class ReleaseController : MonoBehaviour, IPointerUpHandler
{
	public UnityEvent OnRelease = new UnityEvent();

	public void OnPointerUp(PointerEventData eventData)
	{
		OnRelease.Invoke();
	}
}
