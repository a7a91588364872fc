/*
 * Raises the inspector-set OnCall event when Call runs, a public method that Unity animation
 * events can target.
 */
using UnityEngine;
using UnityEngine.Events;

namespace VelbeZo
{
  public class AnimationEventHandler : MonoBehaviour
  {
    public UnityEvent OnCall;

    public void Call()
    {
      if (OnCall != null)
      {
        OnCall.Invoke();
      }
    }
  }
}
