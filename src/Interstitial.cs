/*
 * Shows an Appodeal interstitial with game audio muted while it plays, then runs a callback. The
 * callback runs at once instead when ads were bought off or no ad is loaded.
 */
using Hive.Ads;
using System;
using UnityEngine;

public static class Interstitial
{
   public static bool IsLoaded
   {
      get
      {
         return Appodeal.IsLoaded(AppodealAdType.Interstitial);
      }
   }

   public static void Show(Action cb)
   {
      Debug.Log("Interstitial.Show");
      if (Player.Instance.IsNoAdsPurchased || !IsLoaded)
      {
         if (cb != null)
            cb();

         return;
      }

      // The previous mute states are kept so the end of the ad restores the player's own settings
      // rather than unmuting everything.
      bool bgmMuted = SoundManager.Instance.MuteMusic;
      bool sfxMuted = SoundManager.Instance.MuteSfx;

      if (!bgmMuted)
         SoundManager.Instance.MuteMusic = true;

      if(!sfxMuted)
         SoundManager.Instance.MuteSfx = true;

      Appodeal.ShowAd(AppodealAdType.Interstitial,
      delegate (AppodealAdType sender, AppodealResult res)
      {
         SoundManager.Instance.MuteMusic = bgmMuted;
         SoundManager.Instance.MuteSfx = sfxMuted;

         if (cb != null)
            cb();
      });
   }
}
