using System;
using System.Collections.Generic;
using System.IO;
using Hive;
using Hive.Cms;
using UnityEngine;
using UnityEngine.UI;
using VelbeZo;
using Xunit;

// Cross-promo banners and the game config through the CMS, served from a file:// backend folder.
public class CrossPromoTests : World, IDisposable
{
    readonly string _remote;

    public CrossPromoTests()
    {
        _remote = Directory.CreateDirectory(Path.Combine(SaveDir, "remote")).FullName;
        Environment.SetEnvironmentVariable(HiveCms.BackendUrlVariable, new Uri(_remote).AbsoluteUri);
        File.WriteAllText(Path.Combine(_remote, "gameconfig.json"), "{\"speed\":2}");
    }

    /// <summary>
    /// The environment variable is process-wide, so it is cleared before the base Dispose runs.
    /// </summary>
    void IDisposable.Dispose()
    {
        Environment.SetEnvironmentVariable(HiveCms.BackendUrlVariable, null);
        Dispose();
    }

    // Remote banners: name, its ver, whether its image is served.
    void Serve(params (string name, int ver, bool img)[] banners)
    {
        var items = new List<string>();
        foreach (var b in banners)
        {
            var png = Path.Combine(_remote, b.name + ".png");
            // An image is written only when img is set; otherwise any earlier one is deleted, so a
            // banner can be listed without its image.
            if (b.img) File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 8, 0, 0, 0, 4 });
            else File.Delete(png);
            items.Add($"\"{b.name}\":{{\"ver\":{b.ver},\"img\":\"{new Uri(png).AbsoluteUri}\",\"app_gp\":\"market://{b.name}\"}}");
        }
        File.WriteAllText(Path.Combine(_remote, "crosspromobanner.json"), "{\"banners\":{" + string.Join(",", items) + "}}");
    }

    static CrossPromoBannerView View()
    {
        var view = Add<CrossPromoBannerView>("Banner");
        view.Image = view.gameObject.AddComponent<RawImage>();
        Host.Run(0.1f);
        return view;
    }

    [Fact]
    public void RemoteBannersDownloadThenConfigureRotateAndShow()
    {
        Serve(("a", 1, true), ("b", 1, true));
        // The first launch downloads both images into SaveDir/banners.
        Launch();
        Assert.True(File.Exists(Path.Combine(SaveDir, "banners", "a.png")) && File.Exists(Path.Combine(SaveDir, "banners", "b.png")));

        // After a second launch both banners are listed, b comes first, and NextBanner moves to a.
        Launch();
        Assert.Equal(2, CrossPromoBannerService.Count);
        Assert.Equal("b", CrossPromoBannerService.Current.Data.Name);
        CrossPromoBannerService.NextBanner();
        Assert.Equal("a", CrossPromoBannerService.Current.Data.Name);

        var view = View();
        // The view shows a's image (8 wide) and a click opens a's market link.
        Assert.Equal(8, view.Image.texture.width);
        view.OnClick();
        Assert.Equal(new[] { "market://a" }, Application.OpenedUrls);

        OnScene("Options", s =>
        {
            var d = Add<OptionsDialog>("Options");
            d.MusicButton = Add<ToggleButton>("Music", d.transform);
            d.SfxButton = Add<ToggleButton>("Sfx", d.transform);
        });
        DialogManager.Instance.OpenDialog(new DialogIntention<AnimationInTransition, AnimationOutTransition>("Options", cancel: "CANCELED"));
        Host.Run(0.5f);
        // Closing the options dialog advances the rotation from a back to b.
        UnityEngine.Object.FindObjectOfType<OptionsDialog>().Close("OK");
        Host.Run(0.5f);
        Assert.Equal("b", CrossPromoBannerService.Current.Data.Name);
        NoErrors();
    }

    [Fact]
    public void FailedDownloadIsRetriedNextTimeAndRemovedBannerIsDropped()
    {
        Serve(("a", 1, true), ("b", 1, false));
        Launch();
        // b's image is not served, so only a is listed.
        Assert.Equal(1, CrossPromoBannerService.Count);
        CrossPromoBannerService.NextBanner();
        Assert.Equal("a", CrossPromoBannerService.Current.Data.Name);

        // A three-byte b.png is served, and the next launch keeps no local copy of it.
        File.WriteAllBytes(Path.Combine(_remote, "b.png"), new byte[] { 1, 2, 3 });
        Launch();
        Assert.False(File.Exists(Path.Combine(SaveDir, "banners", "b.png")));

        // Only b is served now: one launch fetches its image, and the next lists just b, with a
        // dropped.
        Serve(("b", 1, true));
        Launch();

        Launch();
        Assert.Equal(1, CrossPromoBannerService.Count);
        Assert.Equal("b", CrossPromoBannerService.Current.Data.Name);
    }

    [Fact]
    public void ViewHidesWithoutBanner()
    {
        // With no banner list served, Current is null and the view hides itself.
        Launch();
        Assert.Null(CrossPromoBannerService.Current);
        Assert.False(View().gameObject.activeInHierarchy);
        NoErrors();
    }
}
