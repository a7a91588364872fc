/*
 * Debug screen whose buttons change progress directly on the Player singleton and on achievement
 * counters. They unlock every locked bug, open locations, max out achievements, add coins, keys
 * and bug coins, open the Bundle dialog and set the remove-ads flag. Exit drops this scene at once
 * and animates MainMenu in.
 */
using UnityEngine;
using System.Collections.Generic;
using Hive;
using Hive.Market;
using Hive.GameCenter;

public class DebugOptions : SceneScreen {
	public void Exit()
	{
		SceneManager.Instance.SwitchScene(
			new ImmediateSceneTransition(this.gameObject.scene),
		    new AnimationInTransition("MainMenu", animation: "AnimationIn")
		);
	}
    #region Процедура отпирания баг покеболов
    public void OpenAllBugs()
    {
        // Iterates a copy of Bugs.Locked, so the loop stays valid if Unlock removes entries from
        // that list.
        List<string> copy = new List<string>(Player.Instance.Bugs.Locked);
        foreach(string beetle in copy)
        {
            Player.Instance.Bugs.Unlock(beetle);
        }
    }
    #endregion
    #region Процедура отпирания уровней
    public void OpenAllLocations()
    {
        // Assigns rather than increments; MainMenu locks Play for pages above this value.
        Player.Instance.OpenedLocation = 3;
    }
    #endregion
    #region Процедура отпирания достижений
    public void GetAllAchievements()
    {
        // Assigns 1000 to every counter, including each entry of the CrawlXMetersOnLevel group.
        Achievements.CollectSingleXCoins.Value = 1000;
        foreach (DescripAchievementGroup achievement in Achievements.CrawlXMetersOnLevel)
            achievement.Value = 1000;
        Achievements.DieXTimes.Value = 1000;
        Achievements.UnlockXBugs.Value = 1000;
        Achievements.CrawlByName.Value = 1000;
        Achievements.DieByName.Value = 1000;
        Achievements.CoinsByName.Value = 1000;
    }
    #endregion
    #region Процедура добавления монет
    public void GetCoins()
    {
        Player.Instance.Coins += 1000;
    }
    #endregion
    #region Процедура добавления кодов к двери
    public void GetKeys()
    {
        Player.Instance.Keys += 10;
    }
    #endregion
    #region Процедура добавления баг коинов
    public void GetBugCoins()
    {
        Player.Instance.BugCoins += 10;
    }
    #endregion
    #region Процедура показа баг покетбола
    public void ShowBundle()
    {
        DialogIntention<AnimationInTransition, AnimationOutTransition> intention =
        new DialogIntention<AnimationInTransition, AnimationOutTransition>(
            "Bundle",
            handler:(sender, result) =>
            {
               
            },
            cancel: "CANCELED"
            );

        DialogManager.Instance.OpenDialog(intention);
    }
    public void RemoveAds()
    {
		AdHelper.SetRemoveAds();
    }
    #endregion
}
