// Stand-in for the toggle widget: IsChecked holds the state; a click (the engine's OnPointerClick message)
// flips it and raises OnChange with the new state.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ToggleButton : MonoBehaviour
{
    public bool IsChecked;
    public UnityEvent<bool> OnChange = new UnityEvent<bool>();

    void OnPointerClick(PointerEventData eventData)
    {
        IsChecked = !IsChecked;
        OnChange.Invoke(IsChecked);
    }
}
