/*
 * Builds the MainMenu scene by hand on each load from _opened and _keys, and wires every
 * page-change listener to one PageScroll. Tests drive the menu with simulated swipes and
 * MainMenu.Play. They check the played location, title, lock label, page marks, arrows and the
 * caught warning text, and whether Gameplay opens through the Loading scene. Other tests cover
 * preview masks registered out of order, unlocking all locations from the shop, and buying the
 * next location with keys from its panel.
 */
using System.Linq;
using Hive.Market.UI;
using Hive.Market.UI.VelbeZo;
using MeshTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityExtensions;
using VelbeZo.MainMenu;
using Xunit;

// The main menu pages through the locations, locks the unopened ones and starts a run.
public class MainMenuTests : World
{
    /// <summary>
    /// _opened and _keys are copied into Player when MainMenu builds, so a test must set them
    /// before Launch.
    /// </summary>
    int _opened, _keys;
    /// <summary>
    /// Holds the last text WarningMessage raised through SetMessage.
    /// </summary>
    string _warning;
    MainMenu _menu;
    PageScroll _ps;
    LocalizedLabel _title;
    SelectorArrows _arrows;

    public MainMenuTests()
    {
        // Player's opened location and keys are written before any menu component is added, so the
        // components see the test's values.
        OnScene("MainMenu", s =>
        {
            Player.Instance.OpenedLocation = _opened;
            Player.Instance.Keys = _keys;
            var sel = Add<LevelSelector>("Selector");
            _menu = Add<MainMenu>("MainMenu");
            var root = _menu.transform;
            sel.transform.SetParent(root);
            _ps = sel.gameObject.AddComponent<PageScroll>();
            _ps.Content = new GameObject("Content").transform;
            var prefabs = new GameObject("Prefabs");
            // The prefab holder is inactive, so the two panels built under it stay inactive
            // templates for the selector.
            prefabs.SetActive(false);
            sel.LevelPanelPrefab = Panel(prefabs.transform, true);
            // The coming-soon template gets only lock and message; Panel returns before adding buy
            // buttons or a mask.
            sel.LevelComingSoon = Panel(prefabs.transform, false);
            sel.Title = _title = Add<LocalizedLabel>("Title", root);
            sel.PageMark = Add<PageMark>("Marks", root);
            sel.PageMark.SelectedColor = Color.red;
            sel.PageMark.PointGO = Add<BaseSpriteMesh>("Point", sel.PageMark.transform).gameObject;
            _arrows = Add<SelectorArrows>("Arrows", root);
            _arrows.ActiveColor = Color.red;
            _arrows.Left = Add<BaseSpriteMesh>("Left", root);
            _arrows.Right = Add<BaseSpriteMesh>("Right", root);
            var mask = Add<PreviewMask>("PreviewMask", root);
            mask.Scroll = _ps;
            _menu.LvSelector = sel;
            _menu.LockedLabel = new GameObject("Locked");
            (_menu.PlayButton = new GameObject("Play")).SetActive(false);
            _menu.DebugButton = new GameObject("Debug");
            // Each page change fans out to selector, menu, mask, page marks and arrows, in the
            // order registered here.
            _ps.OnChangePage.AddListener(sel.OnChange);
            _ps.OnChangePage.AddListener(_menu.OnChangePage);
            _ps.OnChangePage.AddListener(mask.OnChangePage);
            _ps.OnChangePage.AddListener(sel.PageMark.Set);
            _ps.OnChangePage.AddListener(_arrows.Set);
        });
        OnScene("MenuBack", s => Add<MenuBack>("MenuBack"));
        OnScene("LevelPreview", s => Add<LevelPreviewScreen>("LevelPreview"));
        OnScene("Loading", s => { var l = Add<VelbeZo.LoadingScreen>("Loading"); l.Logo = Add<RectTransform>("Logo", l.transform); });
        OnScene("WarningMessage", s => Add<WarningMessage>("Warning").SetMessage.AddListener(t => _warning = t));
    }

    // The panel prefabs as their files hold them: lock, message, buy buttons and the preview mask.
    static GameObject Panel(Transform parent, bool buy)
    {
        var lp = Add<LevelPanel>(buy ? "Panel" : "Soon", parent);
        lp.LockPanel = Add<Transform>("Lock", lp.transform).gameObject;
        lp.Message = Add<Transform>("Message", lp.transform).gameObject;
        // The coming-soon panel stops here.
        if (!buy) return lp.gameObject;
        lp.gameObject.AddComponent<LevelPanelMask>().Panel = lp;
        lp.InAppItem = Add<ProductItem>("InApp", lp.transform);
        lp.CoinsItem = Add<ProductItem>("Coins", lp.transform);
        // The key-limit test reads price and success events from this group on the coins item.
        lp.CoinsItem.gameObject.AddComponent<ProductHandlerGroup>();
        return lp.gameObject;
    }

    /// <summary>
    /// Presses at the origin and releases at x = -pages, so Swipe(2) releases at (-2, 0) and moves
    /// two pages forward. A negative count moves back. One second lets the scroll settle.
    /// </summary>
    void Swipe(float pages)
    {
        Host.Send(_ps.gameObject, "OnPointerDown", new PointerEventData());
        Host.Send(_ps.gameObject, "OnPointerUp", new PointerEventData { position = new Vector2(-pages, 0) });
        Host.Run(1f);
    }

    /// <summary>
    /// Waits three seconds for loading, then reports whether Gameplay is open.
    /// </summary>
    bool Play()
    {
        _menu.Play();
        Host.Run(3f);
        return IsOpen("Gameplay");
    }

    [Fact]
    public void PlayOnOpenPageLoadsGameplayThroughLoadingScreen()
    {
        Launch();
        _menu.Play();
        // At 0.4 s the loading screen has replaced the menu, but Gameplay is not loaded yet.
        Host.Run(0.4f);
        Assert.True(IsOpen("Loading"));
        Assert.False(IsOpen("MainMenu"));
        Assert.False(IsOpen("Gameplay"));
        Host.Run(3f);
        Assert.True(IsOpen("Gameplay"));
        Assert.False(IsOpen("Loading") || IsOpen("MenuBack") || IsOpen("LevelPreview"));
        // The music switches to a gameplay clip.
        Assert.StartsWith("Gameplay", SoundManager.Instance.GetComponent<AudioSource>().clip.name);
        NoErrors();
    }

    // Swiping sets the played location on opened pages only; Play on a locked page only warns.
    [Fact]
    public void SwipingOntoLockedPageKeepsPlayedLocationAndPlayOnlyWarns()
    {
        // Location 1 is opened, so pages 0 and 1 are playable and page 2 is locked.
        _opened = 1;
        Launch();
        Assert.Equal(0, _ps.ProcessPage);
        Swipe(1);
        Assert.Equal(1, Player.Instance.PlayedLocation);
        // The style index follows the played location.
        Assert.Equal(1, Styles.StyleLib.Instance.CurrentIndex);
        Assert.Equal("Forest", _title.Text);
        Assert.True(_menu.PlayButton.activeInHierarchy);
        Swipe(1);
        // Desert is locked, so the title moves on while PlayedLocation stays 1.
        Assert.Equal(1, Player.Instance.PlayedLocation);
        Assert.Equal("Desert", _title.Text);
        Assert.False(_menu.PlayButton.activeInHierarchy);
        Assert.True(_menu.LockedLabel.activeInHierarchy);
        // The third page mark, child 2, takes the SelectedColor.
        Assert.Equal(Color.red, _menu.LvSelector.PageMark.transform.GetChild(2).GetComponent<BaseSpriteMesh>().Color);
        Assert.False(Play());
        Assert.Equal("Unlock this level to play", _warning);
        Assert.True(IsOpen("MainMenu") && IsOpen("MenuBack") && !IsOpen("Loading"));
        // Page 4 lies past the last location. The right arrow there is no longer in ActiveColor.
        Swipe(2);
        Assert.Equal("Coming soon", _title.Text);
        Assert.NotEqual(Color.red, _arrows.Right.Color);
        Assert.Equal(1, Player.Instance.PlayedLocation);
        // Three pages back lands on location 1, which Play accepts.
        Swipe(-3);
        Assert.True(Play());
        NoErrors();
    }

    // Masks that register out of level order still reveal the page of their own level.
    [Fact]
    public void PreviewMaskRevealsThePageOfItsLevelWhateverOrderMasksRegister()
    {
        // Built alone, outside the menu scene, with five pages.
        var preview = Add<PreviewMask>("PreviewMask");
        preview.Scroll = Add<PageScroll>("Scroll");
        preview.Scroll.PageCount = 5;
        preview.Scroll.OnChangePage.AddListener(preview.OnChangePage);
        var masks = new LevelPanelMask[4];
        // Masks register from level 3 down to 0, the reverse of level order.
        for (int level = 3; level >= 0; level--)
        {
            var panel = new GameObject("Panel");
            // The inactive panels only carry a Level for the masks to read.
            panel.SetActive(false);
            panel.AddComponent<LevelPanel>().Level = level;
            (masks[level] = Add<LevelPanelMask>("Mask")).Panel = panel.GetComponent<LevelPanel>();
        }
        preview.Scroll.SwitchToPage(2);
        Host.Run(3f);
        // After switching to page 2, only the level-2 mask is transparent: alphas 1, 1, 0, 1 by
        // level.
        Assert.Equal(new[] { 1f, 1f, 0f, 1f }, masks.Select(m => m.GetComponent<BaseSpriteMesh>().Color.a));
        NoErrors();
    }

    // Locations opened by the shop, not by their panel's own button, can be played.
    [Fact]
    public void LocationsBoughtInShopCanBePlayed()
    {
        ShopDialog shop = null;
        ProductItem item = null;
        // The shop holds one ProductHandlerGroup item keyed to UnlockAllLocations, and its
        // ProductItem is taken from the same object.
        OnScene("Shop", s => { shop = Add<ShopDialog>("Shop"); (item = Add<ProductHandlerGroup>("Item", shop.transform).GetComponent<ProductItem>()).Key = "UnlockAllLocations"; });
        Launch();
        Add<ButtonPanel>("ButtonPanel").ShowShop();
        Host.Run(1f);
        // Makes the next purchase of this product succeed, so Get completes within the test.
        Hive.InAppPurchases.InAppPurchases.TestSucceedNext(InAppProducts.UnlockAllLocations.Identifier);
        item.Get();
        // Closing the shop returns to the menu, and two swipes land on location 2, unlocked by the
        // purchase.
        shop.Close("CANCELED");
        Host.Run(1f);
        Swipe(2);
        Assert.False(_menu.LvSelector.Selected.Locked);
        Assert.True(Play());
        NoErrors();
    }

    // With keys for the next location the menu opens on it with a pulsing buy button; buying it unlocks the panel.
    [Fact]
    public void KeyLimitMessageStartsOnNextLocationAndBuyingItUnlocksPanel()
    {
        // Twenty keys, the price the coins item shows below.
        _keys = 20;
        Launch();
        // The menu opens on level 1 rather than on played location 0.
        var lp = _menu.LvSelector.Selected;
        Assert.Equal(1, lp.Level);
        Assert.True(lp.Locked && lp.LockPanel.activeInHierarchy && !_menu.PlayButton.activeInHierarchy);
        // A scale other than one shows the buy button is animating.
        Assert.NotEqual(Vector3.one, lp.CoinsItem.transform.localScale);
        Assert.NotNull(lp.CoinsItem.GetComponent<VelbeZo.LocationLimitStateUI>());
        // Twenty keys raise the key-limit message (see ProgressTests), yet it is already off once
        // the menu has opened on the location.
        Assert.False(Player.Instance.KeyLimitMessage.State);
        Assert.True(lp.CoinsItem.gameObject.activeInHierarchy && lp.InAppItem.gameObject.activeInHierarchy && !lp.Message.activeInHierarchy);
        // Level 2's panel shows its message instead of a coins item until level 1 is bought.
        Assert.True(lp.Next.Message.activeInHierarchy && !lp.Next.CoinsItem.gameObject.activeInHierarchy);

        string price = null;
        var g = lp.CoinsItem.GetComponent<ProductHandlerGroup>();
        g.TextPricePart.OnPriceChanged.AddListener(p => price = p);
        lp.CoinsItem.Load();
        Assert.Equal("20", price);
        // Unlock is hooked to the success event, so Get both spends the keys and unlocks the
        // panel.
        g.SucceededPart.OnSucceeded.AddListener(lp.Unlock);
        lp.CoinsItem.Get();
        Host.Run(1f);
        // Keys go from 20 to 0, and opened and played location both become 1. Level 2 then offers
        // its coins item.
        Assert.Equal(0, Player.Instance.Keys);
        Assert.Equal(1, Player.Instance.OpenedLocation);
        Assert.Equal(1, Player.Instance.PlayedLocation);
        Assert.False(lp.Locked || lp.LockPanel.activeInHierarchy);
        Assert.True(_menu.PlayButton.activeInHierarchy && !_menu.LockedLabel.activeInHierarchy);
        Assert.True(lp.Next.CoinsItem.gameObject.activeInHierarchy && !lp.Next.Message.activeInHierarchy);
        Assert.True(Play());
        NoErrors();
    }
}
