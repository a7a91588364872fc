/*
 * Builds the Maker scene by hand on each load, counting builds in _makers, and collects every
 * WarningMessage text in order. One test enters the maker from the collection's creator cell,
 * picks parts by turning each part scroll, names and buys the bug, then finds it in
 * Player.MadeBugs and back in the collection. The other checks that short coins, an empty name and
 * a taken name are refused.
 */
using System.Collections.Generic;
using Hive;
using Maker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The bug maker, from the collection's creator cell back to the collection.
public class MakerTests : World
{
    MakerScreen _maker;
    /// <summary>
    /// Counts Maker builds, so a double tap can be shown to load the scene once.
    /// </summary>
    int _makers;
    readonly List<string> _warnings = new List<string>();

    public MakerTests()
    {
        OnScene("Maker", s => Build());
        OnScene("WarningMessage", s =>
        {
            var w = Add<WarningMessage>("Warning");
            w.SetMessage.AddListener(_warnings.Add);
        });
    }

    void Build()
    {
        _makers++;
        var m = _maker = Add<MakerScreen>("Maker");
        // Adds a component under the maker root.
        T A<T>(string name) where T : Component { return Add<T>(name, m.transform); }
        m.TextEditor = A<Maker.TextEditor>("Name");
        m.TotalPrice = A<TotalPrice>("Total");
        m.TotalPrice.Counter = A<TextLabel>("Counter");
        var p = m.Preview = A<BeetlePreview>("Preview");
        p.Heads = A<Transform>("Heads");
        p.Bodies = A<Transform>("Bodies");
        p.Wings = A<Transform>("Wings");
        p.TotalPrice = m.TotalPrice;
        var sel = m.PartsSelector = A<PartsSelector>("Selector");
        sel.Preview = p;
        sel.CanvasScaler = A<CanvasScaler>("Canvas");
        sel.PartPrice = A<TextLabel>("PartPrice");
        sel.HeadsRoot = A<Transform>("HeadsRoot");
        sel.BodiesRoot = A<Transform>("BodiesRoot");
        sel.WingsRoot = A<Transform>("WingsRoot");
        var prefabs = A<Transform>("Prefabs");
        // The part-scroll template sits under an inactive holder and brings its own PageScroll and
        // Content.
        prefabs.gameObject.SetActive(false);
        var ps = Add<PartScroll>("PartsScroll", prefabs);
        ps.Scroll = ps.gameObject.AddComponent<PageScroll>();
        ps.Scroll.Content = Add<Transform>("Content", ps.transform);
        sel.PartsScrollPrefab = ps.gameObject;
        var modes = A<ModeToggleGroup>("Modes");
        modes.Selector = sel;
        // Tabs and part roots match by index: 0 heads, 1 bodies, 2 wings.
        modes.DrivedObjects = new[] { A<Transform>("Tab0").gameObject, A<Transform>("Tab1").gameObject, A<Transform>("Tab2").gameObject };
        modes.PartsObjects = new[] { sel.HeadsRoot.gameObject, sel.BodiesRoot.gameObject, sel.WingsRoot.gameObject };
    }

    /// <summary>
    /// Finds the PageScroll on the child named Scroll, which the selector creates under each part
    /// root.
    /// </summary>
    PageScroll Scroll(Transform root) { return root.Find("Scroll").GetComponent<PageScroll>(); }

    /// <summary>
    /// Waits half a second after the switch so the preview and prices follow.
    /// </summary>
    void Turn(Transform root, int page)
    {
        Scroll(root).SwitchToPage(page);
        Host.Run(0.5f);
    }

    [Fact]
    public void BuysNamedBugFromPartsAndFindsItInCollection()
    {
        var p = Player.Instance;
        p.BugCoins = 50;
        VelbeZo.UI.Collection.CollectionScreen col = null;
        // The collection screen comes from CollectionTests.Build.
        OnScene("Collection", s => col = CollectionTests.Build());
        SceneManager.Instance.LoadScene(new AnimationInTransition("Collection"));
        Host.Run(0.2f);
        var creator = col.GetComponentInChildren<CreatorCell>();
        creator.OpenBugCreator();
        // The second tap comes before the transition ends; _makers staying 1 shows the maker loads
        // once.
        creator.OpenBugCreator();
        Host.Run(0.5f);
        Assert.Equal(1, _makers);
        Assert.False(IsOpen("Collection"));
        // The starting parts cost 15 in total.
        Assert.Equal("15", _maker.TotalPrice.Counter.Text);

        var sel = _maker.PartsSelector;
        Turn(sel.HeadsRoot, 1);
        Turn(sel.BodiesRoot, 1);
        Assert.Equal("Head_horned", _maker.Preview.Heads.GetChild(0).name);
        Assert.Equal(1, _maker.Preview.Bodies.childCount);
        // The horned head and body page 1 raise the total from 15 to 30. The part price shows the
        // body's 15, then 5 once wings mode is selected.
        Assert.Equal("30", _maker.TotalPrice.Counter.Text);
        Assert.Equal("15", sel.PartPrice.Text);
        _maker.GetComponentInChildren<ModeToggleGroup>().SwitchTo(2);
        Assert.Equal("5", sel.PartPrice.Text);
        // The typed name has 17 characters; the assertion below expects the first 16, "Beetle with
        // horn".
        _maker.TextEditor.Text = "Beetle with horns";
        _maker.Get();
        Host.Run(0.5f);

        var bug = Assert.Single(p.MadeBugs.All);
        Assert.Equal(new[] { "Body_long", "Head_horned", "Wings_short", "Beetle with horn" }, new[] { bug.BodyName, bug.HeadName, bug.WingsName, bug.Name });
        // 50 minus the total of 30 leaves 20 bug coins.
        Assert.Equal(20, p.BugCoins);
        Assert.True(IsOpen("Collection"));
        // The collection cell shows the made bug with head and wings under its body.
        var shown = col.GetComponentInChildren<Collection.MadeBeetleCell>().transform.Find("Prefab/Body");
        Assert.NotNull(shown.Find("Head"));
        Assert.NotNull(shown.Find("Wings"));
        NoErrors();
    }

    // Each refusal warns and leaves coins and bugs as they were; the price turns red over the balance.
    [Fact]
    public void GetRefusesShortCoinsEmptyNameAndTakenName()
    {
        var p = Player.Instance;
        p.BugCoins = 20;
        p.MadeBugs.Add(new MadeBeetleItem("Body_oval", "Head_round", "Wings_short", "Bob"));
        SceneManager.Instance.LoadScene(new AnimationInTransition("Maker"));
        Host.Run(0.2f);
        var counter = _maker.TotalPrice.Counter;
        Assert.Equal(Color.white, counter.Color);
        Turn(_maker.PartsSelector.BodiesRoot, 1);
        // Body page 1 pushes the total over the balance of 20, so the counter turns red.
        Assert.Equal(Color.red, counter.Color);

        _maker.TextEditor.Text = "Ann";
        _maker.Get();
        // Short of coins: the purchase is refused and the balance stays 20.
        Assert.Equal(20, p.BugCoins);
        // With 100 coins, only the name checks can refuse the next two calls.
        p.BugCoins = 100;
        _maker.TextEditor.Text = "";
        _maker.Get();
        _maker.TextEditor.Text = "Bob";
        _maker.Get();
        // The wait lets all three warnings show before the collected list is compared in order.
        Host.Run(12f);
        Assert.Equal(new[] { "Not enough bug coins", "Name a bug first", "The bug named \"Bob\" already exist" }, _warnings);
        Assert.Equal(100, p.BugCoins);
        Assert.Single(p.MadeBugs.All);
        Assert.True(IsOpen("Maker"));
        NoErrors();
    }
}
