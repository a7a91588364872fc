/*
 * Tests the achievement counters, the pop-up message raised when a tier is gained and the
 * achievements list screen, on top of the World test base. The constructor gives OnScene a builder
 * for the message scene and then launches, so every test starts with those listeners in place. The
 * listeners record each message text in _shown, append its progress to the latest entry and keep
 * the last icon. Tests change counters through Achievements, advance time with Host.Run and check
 * open scenes with IsOpen. Get finds a tier in GameCenter.Achievements by its key without the
 * "Achievements." prefix.
 */
using System.Collections.Generic;
using Hive.GameCenter;
using UnityEngine;
using VelbeZo.UI.Achievements;
using Xunit;
using Engine = UnityEngine.SceneManagement.SceneManager;

// Achievements, their messages and their screen.
public class AchievementTests : World
{
    /// <summary>
    /// One entry per shown message; the progress listener appends to the last entry, so it relies
    /// on SetMessage having added one first.
    /// </summary>
    readonly List<string> _shown = new List<string>();
    Sprite _icon;

    public AchievementTests()
    {
        OnScene("AchievementMessage", s =>
        {
            var m = Add<AchievementMessage>("AchievementMessage");
            m.SetIcon.AddListener(i => _icon = i);
            m.SetMessage.AddListener(_shown.Add);
            // Progress is joined to the message text by a space, giving entries such as "Die 10
            // times 10/10".
            m.SetProgress.AddListener(p => _shown[_shown.Count - 1] += " " + p);
            // The tests check only the names of the icon sprites taken from this atlas, such as
            // "Die0".
            m.IconsAtlas = new Texture2D(2, 2) { name = "Achievements" };
        });
        Launch();
    }

    /// <summary>
    /// Linear search for the full key, e.g. Get("Die0") matches "Achievements.Die0"; gives null
    /// when nothing matches, and the cast throws InvalidCastException if the match is another
    /// achievement type.
    /// </summary>
    static DescripAchievement Get(string key)
    {
        for (int i = 0; i < GameCenter.Achievements.Count; i++)
            if (GameCenter.Achievements[i].Key == "Achievements." + key) return (DescripAchievement)GameCenter.Achievements[i];
        return null;
    }

    [Fact]
    public void DeathsToFirstTierPopOneMessageAndListShowsEveryAchievement()
    {
        // Ten deaths half a second apart; the tenth reaches the first tier of 10, and the
        // assertions expect exactly one message for it.
        for (int i = 0; i < 10; i++) { Achievements.DieXTimes.Value++; Host.Run(0.5f); }
        Assert.True(IsOpen("AchievementMessage"));
        Assert.Equal(new[] { "Die 10 times 10/10" }, _shown);
        Assert.Equal("Die0", _icon.name);
        // Four more seconds later the message scene must have closed by itself.
        Host.Run(4f);
        Assert.False(IsOpen("AchievementMessage"));

        // The panel prefab sits under an inactive holder, so the prefab itself is never active in
        // the hierarchy; the list makes its panels from it.
        OnScene("Achievements", s =>
        {
            var screen = Add<AchievementsScreen>("Achievements");
            var list = Add<AchievementList>("List", screen.transform);
            list.PageScroll = Add<PageScroll>("Scroll", screen.transform);
            list.WidthDriven = Add<RectTransform>("Width", screen.transform);
            list.IconsAtlas = new Texture2D(2, 2) { name = "Achievements" };
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            var panel = Add<AchievementPanel>("Panel", holder.transform);
            panel.gameObject.AddComponent<RectTransform>();
            panel.Back = new GameObject("Back");
            panel.Back.transform.SetParent(panel.transform);
            list.PanelPrefab = panel.gameObject;
            Add<AchievementsCenterButton>("Center", screen.transform).SpriteMesh = Add<MeshTools.SpriteMesh>("Icon");
        });
        // MainMenu leaves with an immediate transition while Achievements comes in animated;
        // leaving Achievements later must bring MainMenu back.
        Hive.SceneManager.Instance.SwitchScene(new Hive.ImmediateSceneTransition(Engine.GetSceneByName("MainMenu")), new Hive.AnimationInTransition("Achievements"));
        Host.Run(0.5f);

        var shown = Object.FindObjectOfType<AchievementList>();
        // 24 panels over 19 pages; the first two panels are the Die tiers of 10 and 100.
        Assert.Equal(24, shown.transform.childCount);
        Assert.Equal(19, shown.PageScroll.PageCount);
        var panels = shown.GetComponentsInChildren<AchievementPanel>();
        Assert.Equal(new[] { "Die 10 times", "10/10", "Die 100 times", "10/100" }, new[] { panels[0].Message, panels[0].Progress, panels[1].Message, panels[1].Progress });
        // Back is shown only on the gained tier (10/10), not on 10/100, and the unreached tier's
        // icon is the sprite named None.
        Assert.True(panels[0].Back.activeInHierarchy);
        Assert.False(panels[1].Back.activeInHierarchy);
        Assert.Equal(new[] { "Die0", "None" }, new[] { panels[0].IconSprite.name, panels[1].IconSprite.name });
        Assert.Equal(Achievements.CoinsByName.TitleKey, panels[23].Message);

        // The platform achievements view counts as shown when GameCenter.ShownCount rises by one.
        int seen = GameCenter.ShownCount;
        Object.FindObjectOfType<AchievementsCenterButton>().OnClick();
        Assert.Equal(seen + 1, GameCenter.ShownCount);
        Object.FindObjectOfType<AchievementsScreen>().Exit();
        Host.Run(0.5f);
        Assert.False(IsOpen("Achievements"));
        Assert.True(IsOpen("MainMenu"));
        NoErrors();
    }

    [Fact]
    public void GroupValuesOnlyRiseFillLowerTiersAndShowInOwnUnits()
    {
        // Values only rise: 50 after 120 keeps 120, which completes the 10 and 100 tiers while the
        // third reads 120/666.
        Achievements.DieXTimes.Value = 120;
        Achievements.DieXTimes.Value = 50;
        Assert.Equal(120, Achievements.DieXTimes.Value);
        Assert.True(Get("Die0").Gained && Get("Die1").Gained);
        Assert.Equal("120/666", Get("Die2").ProgressText);
        // 1234 added to level 2's crawl counter reads as 12 in progress text (12/15, 12/50) and
        // gains the first tier, while level 1's separate counter stays at 0/5.
        Achievements.CrawlXMetersOnLevel[2].Value += 1234;
        Assert.True(Get("Crawl0OnLevel2").Gained);
        Assert.Equal(new[] { "12/15", "12/50", "0/5" }, new[] { Get("Crawl1OnLevel2").ProgressText, Get("Crawl2OnLevel2").ProgressText, Get("Crawl0OnLevel1").ProgressText });
    }

    [Fact]
    public void ByNameAchievementsCountOnlyForTheirBug()
    {
        // Each of three bugs dies once, collects 5 and crawls 300, yet the by-name achievements
        // read 1/50, 5/50 and 3/25: only one bug's share counts.
        foreach (var bug in new[] { "Summer_chafer", "Ladybug", "Stag_beetle" })
        {
            Achievements.CurrentBeetle = bug;
            Achievements.UpdateDieByName();
            Achievements.UpdateCoinsByName(5);
            Achievements.UpdateCrawlByName(300);
        }
        Assert.Equal(new[] { "1/50", "5/50", "3/25" }, new[] { Achievements.DieByName.ProgressText, Achievements.CoinsByName.ProgressText, Achievements.CrawlByName.ProgressText });
    }

    [Fact]
    public void SecondGainedWaitsForFirstMessageAndPendingOrCachedOnesAreNotQueued()
    {
        Achievements.DieXTimes.Value = 10;
        Achievements.CollectSingleXCoins.Value = 3;
        // Die0 is already gained and its message pending, so this call must not queue a second Die
        // message.
        AchievementMessage.ShowIfNew(Get("Die0"), DataSource.Local);
        Host.Run(4f);
        Assert.Equal(new[] { "Die 10 times 10/10" }, _shown);
        Assert.False(IsOpen("AchievementMessage"));
        // The coins message appears only in the second after the first message has closed.
        Host.Run(1f);
        Assert.Equal("Collect 3 coins in the single run 3/3", _shown[1]);
        Host.Run(5f);
        // An already gained tier reported from the cache shows nothing, so the count stays at two.
        AchievementMessage.ShowIfNew(Get("Die0"), DataSource.Cache);
        Host.Run(5f);
        Assert.Equal(2, _shown.Count);
        NoErrors();
    }
}
