/*
 * Connects the touch input object and a collision mediator to the PlayerControl on the same
 * GameObject, once that component can be found.
 */
using UnityEngine;
using System.Collections;

public class PlayerEventsSubscriber : MonoBehaviour
{

   #region Inspector

   public RectTransform Input;

   #endregion

   #region Unity API

   PlayerControl _control;
   PlayerControl Control
   {
      get
      {
         if (_control == null)
            _control = GetComponent<PlayerControl>();
         return _control;
      }
   }

   #endregion

   void Start()
   {
      if (Input == null)
         return;

      // The coroutine is started by its name, so renaming Run breaks this call without a compile
      // error.
      StartCoroutine("Run");
   }


   #region Run

   public CollisionEventMediator CollisionMediator;

   IEnumerator Run()
   {
      // Polls once per frame until a PlayerControl is attached.
      while (Control == null)
         yield return null;

      var pressControl = Input.GetComponent<PressController>();
      pressControl.OnPress.AddListener(Control.OnTouchPress);

      var releaseControl = Input.GetComponent<ReleaseController>();
      releaseControl.OnRelease.AddListener(Control.OnTouchRelease);

      if (CollisionMediator != null)
      {
         CollisionMediator.OnEnter.AddListener(Control.OnCollisionEnterEvent);
         // Trigger-stay fires repeatedly, but the _killed check in PlayerControl makes every call
         // after the first hit return early.
         CollisionMediator.OnTriggerStay.AddListener(Control.OnTriggerEnterEvent);
      }
      else
      {
         Debug.LogError("Collision events not attached");
      }
   }

   #endregion
}
