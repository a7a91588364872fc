/*
 * Shows the player's most recently unlocked bug. Init fills the title and message labels from its
 * BeetleLib entry, places a copy of its prefab under View and fades the labels in. With no
 * unlocked bug, both labels are cleared.
 */
using System;
using Hive;
using VelbeZo.Gameplay;
using Tween;
using UnityEngine;

public class RandomBugView : MonoBehaviour
{  
  public Transform View;
  public UnityExtensions.LocalizedLabel Title;
  public UnityExtensions.LocalizedLabel Message;
  
  public RandomBugView()
  {
  }

  public void Init()
  {
    if (View == null)
      return;

    string bugId = Player.Instance.Bugs.LastUnlocked;
    if (!string.IsNullOrEmpty(bugId))
    {
      var item = BeetleLib.Instance.Get(bugId);
      // An id such as red_beetle becomes the title red beetle.
      Title.Text = item.Id.Replace('_', ' ');
      Message.Text = string.Format("({0})", item.Name);


      var bugView = Instantiate(item.Prefab, View);
      bugView.name = item.Id;

      var rt = bugView.GetComponent<RectTransform>();
      var anim = rt.GetComponent<Animator>();
      anim.Play("Idle");
      // Reset so the copy sits at View's origin at unit size, whatever the prefab stored.
      rt.localPosition = Vector3.zero;
      rt.localScale = Vector3.one;

      const float ALPHA_TIME = 0.4f;
      Title.RunTween(new OpacityTo(1, ALPHA_TIME));
      Message.RunTween(new OpacityTo(1, ALPHA_TIME));
    }
    else
    {
      Title.Text = string.Empty;
      Message.Text = string.Empty;
    }        
  }
}
