using System.Linq;
using Hive;
using UnityEngine;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

// The debug options' grants, the layout helpers and the small widgets.
public class WidgetTests : World
{
    static RectTransform Rect(string name, Transform parent, float w, float h)
    {
        var r = Add<RectTransform>(name, parent);
        r.sizeDelta = new Vector2(w, h);
        return r;
    }

    static int Menus() { return Enumerable.Range(0, Scenes.sceneCount).Count(i => Scenes.GetSceneAt(i).name == "MainMenu"); }

    // Each debug button grants what it says (achievement counters to 1000 stored units); Exit goes back to the menu.
    [Fact]
    public void DebugOptionsGrantEverythingAndExitToMenu()
    {
        OnScene("DebugOptions", s => Add<DebugOptions>("DebugOptions"));
        OnScene("Bundle", s => Add<BundleDialog>("Bundle"));
        Launch();
        var p = Player.Instance;
        int coins = p.Coins, keys = p.Keys, bugCoins = p.BugCoins;
        int menus = Menus();
        SceneManager.Instance.LoadScene(new ImmediateSceneTransition("DebugOptions"));
        Host.Run(0.1f);
        var d = Object.FindObjectOfType<DebugOptions>();
        Assert.NotEmpty(p.Bugs.Locked);

        d.OpenAllBugs(); d.OpenAllLocations(); d.GetAllAchievements(); d.GetCoins(); d.GetKeys(); d.GetBugCoins(); d.ShowBundle(); d.RemoveAds();
        Host.Run(0.5f);

        Assert.Empty(p.Bugs.Locked);
        Assert.True(p.IsOpenedAllLocations);
        var all = Hive.GameCenter.GameCenter.Achievements;
        Assert.All(Enumerable.Range(0, all.Count), i => Assert.Equal(System.Math.Min(1000, all[i].MaxValue), all[i].Value));
        Assert.Equal((coins + 1000, keys + 10, bugCoins + 10), (p.Coins, p.Keys, p.BugCoins));
        Assert.True(IsOpen("Bundle"));
        Assert.True(p.IsNoAdsPurchased);
        Assert.False(Hive.Ads.Appodeal.BannerVisible);

        d.Exit();
        Host.Run(0.5f);
        Assert.False(IsOpen("DebugOptions"));
        Assert.Equal(menus + 1, Menus());
        NoErrors();
    }

    // Inverted vertical stack: children go upward from the top edge with spacing, stretched across; the background grows.
    [Fact]
    public void StackFitterLaysOutThreeChildren()
    {
        var root = Rect("Stack", null, 100, 50);
        var kids = new[] { Rect("A", root, 10, 10), Rect("B", root, 10, 20), Rect("C", root, 10, 30) };
        var bg = Rect("Bg", null, 100, 0);
        var f = root.gameObject.AddComponent<StackFitter>();
        f.Background = bg;
        f.Spacing = 5;

        Assert.Equal(new[] { 5f, 25f, 55f }, kids.Select(k => k.anchoredPosition.y));
        Assert.All(kids, k => Assert.Equal((1f, 100f, 50f), (k.anchorMin.y, k.sizeDelta.x, k.anchoredPosition.x)));
        Assert.Equal(new[] { 10f, 20f, 30f }, kids.Select(k => k.sizeDelta.y));
        Assert.Equal(110f, bg.sizeDelta.y);
        NoErrors();
    }

    // The lowest child, once fully below the bottom, moves above the last; one per frame, order kept.
    [Fact]
    public void PreviewConveyorRecyclesLowestChild()
    {
        var root = Rect("Conveyor", null, 100, 100);
        var kids = new[] { Rect("A", root, 10, 10), Rect("B", root, 10, 10), Rect("C", root, 10, 10) };
        var c = root.gameObject.AddComponent<PreviewConveyor>();
        c.Speed = 100;

        Host.Frame(0.15f);
        Assert.Equal(new[] { -30f, -50f, -40f }, kids.Select(k => k.localPosition.y));
        Host.Frame(0.1f);
        Assert.Equal(new[] { -40f, -30f, -50f }, kids.Select(k => k.localPosition.y));
        NoErrors();
    }

    // The logo bounces in, the callback runs once when the bounce ends, and the logo bounces out on hide.
    [Fact]
    public void LoadingScreenRunsItsCallbackOnce()
    {
        RectTransform logo = null;
        OnScene("Loading", s => { var l = Add<VelbeZo.LoadingScreen>("Loading"); logo = l.Logo = Add<RectTransform>("Logo", l.transform); });
        int n = 0;
        VelbeZo.LoadingScreen.Show(() => n++);
        Host.Run(0.4f);
        Assert.Equal(0, n);
        Host.Run(0.5f);
        Assert.Equal(1, n);
        Assert.Equal(1f, logo.localScale.x, 3);

        VelbeZo.LoadingScreen.Hide();
        Host.Run(0.5f);
        Assert.True(IsOpen("Loading"));
        Host.Run(0.3f);
        Assert.False(IsOpen("Loading"));
        Assert.Equal(1, n);
        NoErrors();
    }

    // An item moves by its offset when the banner shows (at once if already shown), never when it hides.
    [Fact]
    public void BannerOffsetMovesOnlyOnShow()
    {
        var a = Add<BannerOffsetItem>("A");
        a.Offset = new Vector2(0, 20);
        Host.Run(0.1f);
        Assert.Equal(0f, a.rectTransform.anchoredPosition.y);

        Player.Instance.IsShowedBanner = true;
        Host.Run(0.25f);
        Assert.InRange(a.rectTransform.anchoredPosition.y, 1f, 19f);
        Host.Run(0.3f);
        Assert.Equal(20f, a.rectTransform.anchoredPosition.y, 3);

        var b = Add<BannerOffsetItem>("B");
        b.Offset = new Vector2(0, 20);
        Host.Run(0.1f);
        Assert.Equal(20f, b.rectTransform.anchoredPosition.y);

        Player.Instance.IsShowedBanner = false;
        Host.Run(0.6f);
        Assert.Equal((20f, 20f), (a.rectTransform.anchoredPosition.y, b.rectTransform.anchoredPosition.y));
        NoErrors();
    }
}
