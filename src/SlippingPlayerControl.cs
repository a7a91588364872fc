/*
 * Moves the player only vertically along an AnimationCurve. _length is a 0-to-1 position on
 * Acceleration that rises while the screen is not pressed and falls while it is pressed, and the
 * curve value at _length becomes the body's vertical velocity.
 */
using UnityEngine;

public class SlippingPlayerControl : PlayerControl
{

   #region Acceleration

   [Header("Acceleration")]
   public float DefaultAccelKoef, PressedAccelKoef;
   public AnimationCurve Acceleration;

   #endregion

   #region Unity API

   float _accelKoef, _accelDirection;
   float _length;

   void Start()
   {
      Body.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;

      // Forced so that the released state's coefficient, direction and animation speed are applied
      // even though _slow already starts false.
      SetSlow(false, true);
   }

   #endregion

   #region Slow
   bool Slow
   {
      get
      {
         return _slow;
      }
      set
      {
         SetSlow(value, false);
      }
   }

   bool _slow;
   bool _slowDirty = true;

   void SetSlow(bool value, bool force)
   {
      if (_slow == value && !force)
         return;

      _slow = value;

      if (value)
      {
         _accelKoef = PressedAccelKoef;
         _accelDirection = -1f;
         if (Anim != null)
            Anim.SetFloat("SpeedMultiplier", 0.1f);
      }
      else
      {
         _accelKoef = DefaultAccelKoef;
         _accelDirection = 1f;
         if(Anim != null)
            Anim.SetFloat("SpeedMultiplier", 1f);

      }

      _slowDirty = true;
   }

   #endregion

   #region Touch

   public override void OnTouchPress()
   {
      if(!Killed)
         SetSlow(true, true);
   }


   public override void OnTouchRelease()
   {
      if(!Killed)
         SetSlow(false, true);
   }

   #endregion

   protected void FixedUpdate()
   {
      if (Killed)
         return;
      
      if (_slowDirty || (_length > 0f && _length < 1f))
      {
         // Each physics step moves _length by fixedDeltaTime * koef * direction. With a step of
         // 0.02 and DefaultAccelKoef of 2, it grows by 0.04 per step and reaches the clamp at 1
         // after 25 steps.
         _length += Time.fixedDeltaTime * _accelKoef * _accelDirection;
         _length = Mathf.Clamp01(_length);
         float speed = Acceleration.Evaluate(_length);
         Body.velocity = new Vector2(0f, speed);
      }
   }
}
