/*
 * Tests the bug collection screen: its grid of cells, selecting and deleting bugs, the progress
 * label and the free-bug draw. The constructor gives OnScene a builder for the Collection scene
 * that builds it with Build and keeps the screen and its list in fields. Open loads the scene, and
 * Cell<T>(int) reads a component from a grid cell by index. Fixed pins the random value, so the
 * weighted draw for a free bug picks a known bug.
 */
using System;
using System.Linq;
using Collection;
using Hive;
using UnityEngine;
using UnityExtensions;
using VelbeZo.UI.Collection;
using Xunit;

// The bug collection, its cells and the free bug.
public class CollectionTests : World
{
    CollectionScreen _screen;
    BugsListMan _list;

    public CollectionTests() { OnScene("Collection", s => _list = (_screen = Build()).GetComponentInChildren<BugsListMan>()); }

    /// <summary>
    /// Overrides Sample, so NextDouble returns V; tests set V to steer the draw.
    /// </summary>
    class Fixed : System.Random { public double V; protected override double Sample() { return V; } }

    // The scene with its grid and the cell prefabs (kept under an inactive holder, as prefab files).
    public static CollectionScreen Build()
    {
        var screen = Add<CollectionScreen>("Collection");
        var root = screen.transform;
        screen.OpenBugCoinButton = Add<Transform>("OpenBugCoin", root).gameObject;
        var list = Add<BugsListMan>("List", root);
        list.PageScroll = Add<PageScroll>("Scroll", root);
        // The grid is both the scroll's Content and the list's grid, so paging moves the cells
        // themselves.
        list.PageScroll.Content = list.Grid = Add<RectTransform>("Grid", list.PageScroll.transform);
        list.SelectedMark = Add<SelectedMark>("Mark", root);
        Add<CollectionProgress>("Progress", root).Label = Add<TextLabel>("Label", root);
        var prefabs = Add<Transform>("Prefabs", root);
        prefabs.gameObject.SetActive(false);
        // The bug cell prefab gets a SpriteMesh and a RareMark that starts hidden; the made-bug
        // prefab gets a Delete button.
        var bug = Cell<BeetleCell>(prefabs);
        bug.gameObject.AddComponent<MeshTools.SpriteMesh>();
        bug.RareMark = Add<Transform>("RareMark", bug.transform).gameObject;
        bug.RareMark.SetActive(false);
        list.BeetleCell = bug.gameObject;
        var made = Cell<MadeBeetleCell>(prefabs);
        made.DeleteButton = Add<Transform>("Delete", made.transform).gameObject;
        list.MadeBeetleCell = made.gameObject;
        list.RandomCell = Add<RandomCell>("RandomCell", prefabs).gameObject;
        list.CreatorCell = Add<CreatorCell>("CreatorCell", prefabs).gameObject;
        return screen;
    }

    /// <summary>
    /// Makes a prefab cell named after its type, with a Panel holding Title and Message labels.
    /// </summary>
    static T Cell<T>(Transform parent) where T : Component
    {
        var cell = Add<T>(typeof(T).Name, parent);
        var panel = Add<Transform>("Panel", cell.transform);
        Add<LocalizedLabel>("Title", panel);
        Add<LocalizedLabel>("Message", panel);
        return cell;
    }

    /// <summary>
    /// The tests read _screen and _list only after this has loaded Collection and run 0.2 s.
    /// </summary>
    void Open()
    {
        SceneManager.Instance.LoadScene(new AnimationInTransition("Collection"));
        Host.Run(0.2f);
    }

    /// <summary>
    /// Child 0 of the grid is the random cell; the bugs follow in list order.
    /// </summary>
    T Cell<T>(int i) { return _list.Grid.GetChild(i).GetComponent<T>(); }

    [Fact]
    public void OpensSelectsUnlockedRefusesLockedAndSelectsRandom()
    {
        var p = Player.Instance;
        p.Bugs.Unlock("Dung_beetle");
        p.Coins = 15;
        Open();

        // The random cell and six bugs fit on one page.
        Assert.Equal(new[] { "RandomCell(Clone)", "Ladybug", "Dung_beetle", "Summer_chafer", "Scarlet_lily_beetle", "Colorado_beetle", "Stag_beetle" },
            Enumerable.Range(0, _list.Grid.childCount).Select(i => _list.Grid.GetChild(i).name));
        Assert.Equal(1, _list.PageScroll.PageCount);
        // Stag_beetle, at index 6, shows its rare mark.
        Assert.True(Cell<BeetleCell>(6).RareMark.activeInHierarchy);
        var mark = _list.SelectedMark;
        // Ladybug starts selected.
        Assert.Same(Cell<BeetleCell>(1), mark.Target);
        Cell<BeetleCell>(2).Use();
        Assert.Equal("Dung_beetle", p.UsedBeetleId);
        // Stag_beetle is still locked here, so using it changes neither the used bug nor the mark.
        Cell<BeetleCell>(6).Use();
        Assert.Equal("Dung_beetle", p.UsedBeetleId);
        Assert.Same(Cell<BeetleCell>(2), mark.Target);
        Cell<RandomCell>(0).UseRandom();
        Assert.True(p.IsRandomUsedBeetle);
        Assert.Same(Cell<RandomCell>(0), mark.Target);
        // The open-bug button gets a LocationLimitStateUI, while the player's open-bug limit
        // message stays inactive.
        Assert.NotNull(_screen.OpenBugCoinButton.GetComponent<VelbeZo.LocationLimitStateUI>());
        Assert.False(p.OpenBugLimitMessage.Active);
        NoErrors();
    }

    // Delete asks through Modal: cancel keeps the bug; confirm removes it and falls back to random.
    [Fact]
    public void DeletesMadeBugOnlyAfterConfirming()
    {
        Modal modal = null;
        OnScene("Modal", s =>
        {
            modal = Add<Modal>("Modal");
        });
        var p = Player.Instance;
        var bug = new MadeBeetleItem("Body_oval", "Head_round", "Wings_short", "Bob");
        p.MadeBugs.Add(bug);
        // The made bug becomes the used bug; its cell is child 1, after the random cell, and
        // starts selected.
        p.UsedBeetleId = bug.Id;
        Open();
        var cell = Cell<MadeBeetleCell>(1);
        Assert.Same(cell, _list.SelectedMark.Target);
        // Runs a delete, answers the modal with Positive or Negative, and gives 0.2 s of play
        // before and after the answer.
        void Ask(bool ok)
        {
            cell.Delete();
            Host.Run(0.2f);
            if (ok) modal.Positive(); else modal.Negative();
            Host.Run(0.2f);
        }

        Ask(false);
        Assert.False(IsOpen("Modal"));
        Assert.Single(p.MadeBugs.All);
        // Compared with == rather than Assert.Null, so a destroyed cell counts as null under
        // Unity's Object equality.
        Assert.True(cell != null);
        Ask(true);
        Assert.Empty(p.MadeBugs.All);
        Assert.True(cell == null);
        Assert.True(p.IsRandomUsedBeetle);
        NoErrors();
    }

    // The draw leaves out the special bug and the starter, and a rare bug weighs half.
    [Fact]
    public void FreeBugOpensWeightedRandomBugAndGoesToOpenBug()
    {
        // With V = 0.3 the draw gives Dung_beetle; with 0.8 it later gives Colorado_beetle.
        var rnd = new Fixed { V = 0.3 };
        Help.Random = rnd;
        Open();
        // The free bug is unlocked and made the used bug, and the screen moves from Collection to
        // OpenBug.
        _screen.FreeBug();
        Host.Run(0.5f);
        Assert.Equal("Dung_beetle", Player.Instance.UsedBeetleId);
        Assert.Contains("Dung_beetle", Player.Instance.Bugs.Unlocked);
        Assert.True(IsOpen("OpenBug"));
        Assert.False(IsOpen("Collection"));

        rnd.V = 0.8;
        AdHelper.OpenNextBug();
        Assert.Equal("Colorado_beetle", Player.Instance.UsedBeetleId);
        NoErrors();
    }

    [Fact]
    public void ProgressFollowsUnlocksAndFreeBugDoesNothingWhenAllOpened()
    {
        Open();
        var label = _screen.GetComponentInChildren<CollectionProgress>().Label;
        // One of six bugs counts as opened at start; the label follows each unlock at once.
        Assert.Equal("1/6", label.Text);
        var bugs = Player.Instance.Bugs;
        bugs.Unlock("Stag_beetle");
        Assert.Equal("2/6", label.Text);
        // Locked is copied first, so the loop does not enumerate a collection that each Unlock
        // changes.
        foreach (var id in bugs.Locked.ToArray()) bugs.Unlock(id);
        Assert.Equal("6/6", label.Text);
        // With every bug opened, the free bug opens nothing and Collection stays open.
        _screen.FreeBug();
        Host.Run(0.5f);
        Assert.False(IsOpen("OpenBug"));
        Assert.True(IsOpen("Collection"));
        _screen.Exit();
        Host.Run(2f);
        Assert.False(IsOpen("Collection"));
        // After the screen is gone, no handler may remain on OnUnlockedChanged.
        Assert.Null(bugs.OnUnlockedChanged);
        NoErrors();
    }
}
