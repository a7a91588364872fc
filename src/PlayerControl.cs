/*
 * Base behaviour for the player character. It resolves its root, body, view and animator lazily
 * from the hierarchy, turns obstacle contacts into a one-time death through Hit, and leaves touch
 * handling to subclasses. Collision callbacks reach OnCollision, which asks the BaseObstacle for a
 * HitType, and anything but Miss triggers Hit. Hit plays effects, updates records, achievements,
 * analytics and the player bundle, freezes the body and opens the fail dialog two seconds later.
 */
using VelbeZo;
using UnityEngine;
using UnityEngine.Events;
using UnityExtensions.Events;
using System;
using VelbeZo.Traps;
using Tween;

public abstract class PlayerControl : MonoBehaviour
{

   #region Inspector

   public PauseButtonControl PauseButtonControl;

   [Space]
   public RigidbodyEvent OnHit;
   [Space]
   public UnityEvent OnNewRecord;
   [Space]
   public StringEvent OnSetLength;
   [Space]
   public KillEffector KillEffector;

   #endregion

   #region Unity API

   Animator _animator;
   public Animator Anim
   {
      get
      {
         if (_animator == null)
            _animator = ViewTrm.GetComponentInChildren<Animator>();
         return _animator;
      }
   }

   Rigidbody2D _body;
   protected Rigidbody2D Body
   {
      get
      {
         if (_body == null)
            _body = RootTrm.GetComponent<Rigidbody2D>();
         return _body;
      }
   }

   RectTransform _rootTrm;
   /// <summary>
   /// This component sits on a child of the root, and Body and ViewTrm are both found from this
   /// parent; View must be a direct child named "View".
   /// </summary>
   public RectTransform RootTrm
   {
      get
      {
         if (_rootTrm == null)
            _rootTrm = transform.parent as RectTransform;
         return _rootTrm;
      }
   }

   RectTransform _viewTrm;
   protected RectTransform ViewTrm
   {
      get
      {
         if (_viewTrm == null)
            _viewTrm = RootTrm.Find("View") as RectTransform;
         return _viewTrm;
      }
   }

   #endregion

   #region Collisions


   public void OnTriggerEnterEvent(Collider2D collider)
   {
      OnCollision(collider);
   }

   public void OnCollisionEnterEvent(Collision2D collision)
   {
      if (_killed)
         return;

      OnCollision(collision.collider);
   }

   void OnCollision(Collider2D collider)
   {
      if (_killed)
         return;

      BaseObstacle obstacle = collider.gameObject.GetComponent<BaseObstacle>();
      if (obstacle != null)
      {
         HitType res = obstacle.Hit(this);
         if (res != HitType.Miss)
            Hit(res);
      }
   }

   #endregion

   #region Hit

   bool _killed;
   protected bool Killed
   {
      get
      {
         return _killed;
      }
   }

   protected virtual void Hit(HitType t)
   {
      if (_killed)
         return;

      // Set before anything else so that further contacts during the effects and the fail delay
      // are ignored.
      _killed = true;

      const float FAIL_DIALOG_DELAY = 2f;

      KillEffector.Run(t, ViewTrm);
      PlayHitSfx(t);

      GameplayRoot.Instance.LockChangePause();

      Player p = Player.Instance;
      int location = p.PlayedLocation;
      // The distance is the root's local y truncated toward zero; for example, y = 150.7 gives 150
      // points.
      int lengthInPoints = (int)RootTrm.localPosition.y;
      OnSetLength.Invoke(Player.RecordList.ToTextMeters(lengthInPoints));
      float meters = Player.RecordList.ToMeters(lengthInPoints);

      // Compared before the record is written, because after the write a new record would equal
      // the stored value and read as not new. With a record of 120 and a run of 150 points, this
      // is true.
      bool isNewRecord = p.Records[location] < lengthInPoints;
      if (isNewRecord)
      {
         OnNewRecord.Invoke();
      }
      // The record setter keeps the higher value, so a shorter run leaves the record as it is.
      p.Records[location] = lengthInPoints;

      Achievements.DieXTimes.Value++;
      var scaledMeters = (int)(meters * Achievements.CRAWL_KOEF);

      Achievements.CrawlXMetersOnLevel[location].Value += scaledMeters;
      Achievements.UpdateCrawlByName(scaledMeters);

      Achievements.UpdateDieByName();

      Analytics.DesignEventMetersInLevel(location, meters);

      var bundle = Player.Instance.Bundle;
      if (isNewRecord)
         bundle.NewRecord();
      bundle.NewMeters(meters);

      this.RunTween(new Sequence(
      new Delay(FAIL_DIALOG_DELAY),
      new InvokeAction(delegate()
      {
         // The GameplayRoot is looked up when the delay ends, and it receives the integer length
         // and the record flag computed above.
         FindObjectOfType<GameplayRoot>().Fail(lengthInPoints, isNewRecord);
      })));

      OnHit.Invoke(Body);
      // Gravity and velocity are cleared after the OnHit listeners receive the body, which leaves
      // the dead character where it stopped.
      Body.gravityScale = 0f;
      Body.velocity = Vector2.zero;

      PauseButtonControl.Hide();
   }

   void PlayHitSfx(HitType t)
   {
      string[] sfx;
      switch (t)
      {
         case HitType.Impact:
            sfx = Audio.Sfx.HIT_IMPACT;
            break;
         case HitType.Burn:
            sfx = Audio.Sfx.HIT_FIRE;
            break;
         default:
            sfx = Audio.Sfx.HIT_IMPACT;
            break; 
      }
      // A random clip from the hit type's set plays at once; any hit type other than Burn uses the
      // impact set.
      int index = Help.Random.Next(sfx.Length);
      SoundManager.Instance.PlaySfx(sfx[index]);

      transform.RunTween(new Sequence(
         new Delay(0.15f),
         new InvokeAction(delegate
         {
            Audio.Sfx.PlayRandom(Audio.Sfx.BUG_VOICE);
         })
      ));
   }


   #endregion

   #region Press

   public abstract void OnTouchPress();
   public abstract void OnTouchRelease();

   #endregion
}
