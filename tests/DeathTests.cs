/*
 * Tests what happens when the bug hits a trap: one kill per run, the fail dialog with length,
 * record and photo, the scenes that follow it, and the broken-off body parts kept as snapshots.
 * The constructor gives OnScene builders for the Gameplay, Fail, Loading and Bundle scenes. The
 * Gameplay builder wires the control's hit, new-record and length events to the Disjointer, the
 * screenshot and _shown, and the Fail builder routes the length and record text into _len and
 * _rec. Play swaps the menus for Gameplay, and Die sets the bug's height and reports the fire trap
 * to its hitbox.
 */
using System.Linq;
using GameAnalyticsSDK;
using Hive;
using MeshTools;
using UnityEngine;
using VelbeZo;
using VelbeZo.Gameplay;
using Xunit;

// Death, the fail dialog, body snapshots and the record photo.
public class DeathTests : World
{
    RectTransform _bug, _bodies, _saved;
    GameObject _mediator, _pause;
    Collider2D _trap;
    Rigidbody2D _body;
    FailDialog _fail;
    string _shown, _len, _rec;

    public DeathTests()
    {
        OnScene("Gameplay", s =>
        {
            var root = Add<GameplayRoot>("Root");
            root.StartItem = Add<StartGameplayItem>("Start", root.transform);
            root.Preview = Add<FotoPreview>("Preview", root.transform);
            root.Preview.FotoItemPrefab = Foto();
            var shot = Add<Screenshoter>("Shot");
            shot.gameObject.AddComponent<Camera>();
            shot.Border = new GameObject("Border");
            ((RectTransform)shot.transform).sizeDelta = new Vector2(400, 300);
            _bodies = Add<RectTransform>("Bodies");
            _saved = Add<RectTransform>("Saved");
            _saved.gameObject.AddComponent<SavedBodyParts.Manager>().SnapshotTrm = _bodies;
            _bug = Add<RectTransform>("Bug");
            _body = _bug.gameObject.AddComponent<Rigidbody2D>();
            var view = Add<RectTransform>("View", _bug);
            view.gameObject.AddComponent<BeetleFactory>();
            // The Disjointer is read from the view after BeetleFactory is added; the parts it
            // breaks off go under _bodies, which the snapshot manager also reads.
            var dis = view.GetComponent<Disjointer>();
            dis.DisjointedBodiesRoot = _bodies;
            var c = Add<SlippingPlayerControl>("Control", _bug);
            _pause = Add<PauseButtonControl>("Pause").gameObject;
            c.PauseButtonControl = _pause.GetComponent<PauseButtonControl>();
            c.Acceleration = new AnimationCurve();
            c.KillEffector = new KillEffector { BloodParticle = new GameObject("Blood"), BurnColor = new Color(1, 0, 0, 1), ViewTrm = view };
            c.OnHit.AddListener(dis.Run);
            // A new record takes a screenshot and shows the photo preview.
            c.OnNewRecord.AddListener(() => { shot.Take(0.2f); root.Preview.Show(0.5f); });
            c.OnSetLength.AddListener(x => _shown = x);
            var input = Add<PressController>("Input");
            input.gameObject.AddComponent<ReleaseController>();
            var sub = c.gameObject.AddComponent<PlayerEventsSubscriber>();
            sub.Input = input.gameObject.AddComponent<RectTransform>();
            sub.CollisionMediator = Add<CollisionEventMediator>("Hitbox", _bug);
            _mediator = sub.CollisionMediator.gameObject;
            // The fire trap prefab comes from Resources; its collider is what Die reports to the
            // hitbox.
            _trap = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Traps/Fire"), null).transform.GetComponentInChildren<Collider2D>();
        });
        OnScene("Fail", s =>
        {
            _fail = Add<FailDialog>("Fail");
            var t = _fail.transform;
            _fail.FotoRoot = Add<FotoRoot>("FotoRoot", t);
            _fail.FotoRoot.FotoItemPrefab = Foto();
            _fail.DoubleCoinsRoot = new GameObject("X2");
            _fail.ExitButton = new GameObject("Exit");
            _fail.CollectionButton = new GameObject("Collection");
            _fail.ExitButtonMessageUI = Add<LimitMessageUI>("ExitMsg", t);
            _fail.CollectionMessageUI = Add<LimitMessageUI>("CollectionMsg", t);
            _fail.SetLength.AddListener(x => _len = x);
            _fail.SetRecord.AddListener(x => _rec = x);
        });
        OnScene("Loading", s => Add<LoadingScreen>("Loading").Logo = Add<RectTransform>("Logo"));
        OnScene("Bundle", s => Add<BundleDialog>("Bundle"));
    }

    /// <summary>
    /// Photo item prefab with a RectMesh for the texture, used by both the preview and the fail
    /// dialog.
    /// </summary>
    static GameObject Foto()
    {
        var f = Add<FotoItem>("Foto");
        f.TextureItem = Add<RectMesh>("Texture", f.transform);
        return f.gameObject;
    }

    /// <summary>
    /// The tests rely on each Gameplay load running its builder again, so _bug and the other fields
    /// point at the newest scene.
    /// </summary>
    void Play()
    {
        var m = Hive.SceneManager.Instance;
        foreach (var n in new[] { "MainMenu", "MenuBack", "Collection" })
            if (IsOpen(n)) m.UnloadScene(new ImmediateSceneTransition(UnityEngine.SceneManagement.SceneManager.GetSceneByName(n)));
        m.LoadScene(new ImmediateSceneTransition("Gameplay"));
        Host.Run(1.5f);
    }

    /// <summary>
    /// The height is the run length: 9000 shows as "0.90m" and adds 90 to the crawl counters, 30000
    /// shows as "3.00m". collide chooses OnCollisionEnter2D with a Collision2D over OnTriggerStay2D
    /// with the trap's collider.
    /// </summary>
    void Die(int length, float wait = 0, bool collide = false)
    {
        _bug.localPosition = new Vector3(0, length, 0);
        if (collide) Host.Send(_mediator, "OnCollisionEnter2D", new Collision2D(_trap));
        else Host.Send(_mediator, "OnTriggerStay2D", _trap);
        Host.Run(wait);
    }

    /// <summary>
    /// Number of native rate dialogs shown so far.
    /// </summary>
    static int Rated { get { return Hive.NativeDialogs.RateDialog.ShownCount; } }

    // A hit kills once (with the record photo), the fail dialog shows the run, Restart reloads Gameplay.
    [Fact]
    public void HitOpensFailDialogAndRestartReloadsGameplay()
    {
        Launch();
        Play();
        int events = GameAnalytics.DesignEvents.Count, rated = Rated;
        Die(9000);
        // The second hit is ignored: length, record and every counter keep the first run's values.
        Die(20000);
        Assert.Equal("0.90m", _shown);
        Assert.Equal(9000, Player.Instance.Records[0]);
        Assert.Equal(1, Achievements.DieXTimes.Value);
        Assert.Equal(90, Achievements.CrawlXMetersOnLevel[0].Value);
        Assert.Equal(90, Achievements.CrawlByName.Value);
        // Only events from this run are looked at, and MetersInLevel:0 must be 0.9.
        Assert.Equal(0.9f, GameAnalytics.DesignEvents.Skip(events).Single(e => e.Key == "MetersInLevel:0").Value);
        // After death, gravity is off and the pause button hidden.
        Assert.True(_body.gravityScale == 0 && !_pause.activeInHierarchy);
        // 1.9 s on, the fail dialog is still closed while two parts have broken off; 0.2 s more
        // opens it.
        Host.Run(1.9f);
        Assert.True(!IsOpen("Fail") && _bodies.childCount == 2);
        Host.Run(0.2f);
        Assert.Equal(("0.90m", "0.90m"), (_len, _rec));
        var photo = _fail.FotoRoot.GetComponentInChildren<FotoItem>().TextureItem.Texture;
        // The record photo has the 400 by 300 size of the screenshot area, and Share passes that
        // same texture on.
        Assert.Equal((400, 300), (photo.width, photo.height));
        _fail.FotoRoot.Share();
        Assert.Same(photo, Hive.NativeDialogs.ShareDialog.LastImage);
        var old = _bug;
        // Restart rates once, closes the fail dialog, replaces the bug and lays out the two saved
        // parts.
        _fail.Restart();
        Host.Run(3f);
        Assert.False(IsOpen("Fail"));
        Assert.Equal(rated + 1, Rated);
        Assert.True(old == null && _bug != null && _saved.childCount == 2);
        NoErrors();
    }

    // A shorter run (ended by a collision) keeps the record, rates and opens Collection; a record run offers the bundle, then exits.
    [Fact]
    public void ShorterRunRatesAndOpensCollectionRecordRunOffersBundleThenExits()
    {
        Launch();
        // A preset record of 50000 makes the 30000 run the shorter one.
        Player.Instance.Records[0] = 50000;
        int rated = Rated;
        Play();
        Die(30000, 2.5f, true);
        Assert.Equal(50000, Player.Instance.Records[0]);
        Assert.Equal(("3.00m", "5.00m"), (_len, _rec));
        Assert.NotNull(_fail.FotoRoot.GetComponentInChildren<FotoItem>());
        _fail.OpenCollection();
        Host.Run(1f);
        // Opening Collection from the fail dialog rates once and leaves Gameplay without offering
        // the bundle.
        Assert.Equal(rated + 1, Rated);
        Assert.True(IsOpen("Collection") && IsOpen("MenuBack") && !IsOpen("Gameplay") && !IsOpen("Bundle"));
        Play();
        // 60000 beats the record, so Exit opens Bundle first; Back then reaches MainMenu with no
        // second rate dialog.
        Die(60000, 2.5f);
        _fail.Exit();
        Host.Run(1f);
        Assert.True(IsOpen("Bundle") && !IsOpen("MainMenu"));
        DialogManager.Instance.Back();
        Host.Run(1f);
        Assert.True(IsOpen("MainMenu") && IsOpen("MenuBack") && !IsOpen("Gameplay"));
        Assert.Equal(rated + 1, Rated);
        NoErrors();
    }

    // The library bug's and a made bug's own parts break off; at most five snapshots, newest last, saved on pause and laid out again after a new launch.
    [Fact]
    public void SnapshotsCappedAtFiveAndRestoredAfterRelaunch()
    {
        var boot = Launch();
        Play();
        Die(1000, 0.1f);
        var part = (RectTransform)_bodies.GetChild(0);
        // Four manual snapshots with the first part moved to x = i, y = 7.
        for (int i = 0; i < 4; i++)
        {
            part.localPosition = new Vector3(i, 7, 0);
            SavedBodyParts.Manager.AddSnapshot();
        }
        Host.Run(2.5f);
        Player.Instance.MadeBugs.Add(new MadeBeetleItem("Body_long", "Head_horned", "Wings_short", "Bob"));
        // A made bug's Id is "[Made]" plus its name.
        Player.Instance.UsedBeetleId = "[Made]Bob";
        _fail.Restart();
        Host.Run(3f);
        Die(2000, 2.5f);
        // The pause message saves the snapshots before the next launch.
        Host.Send(boot, "OnApplicationPause", true);
        Launch();
        Play();
        var parts = _saved.GetComponentsInChildren<SpriteMesh>();
        // Eleven parts fit five snapshots of 2, 2, 2, 2 and 3 parts. The x = 0 snapshot has been
        // dropped, so parts[0] comes from x = 1, and the last five are the first death's Ladybug
        // body and head, then the made bug's three parts.
        Assert.Equal(11, parts.Length);
        Assert.Equal(new Vector3(1, 7, 2f), parts[0].transform.localPosition);
        Assert.Equal(new Vector2(40, 30), ((RectTransform)parts[7].transform).sizeDelta);
        Assert.Equal(new[] { "Ladybug_body", "Ladybug_head", "Body_long", "Head_horned", "Wings_short" }, parts.Skip(6).Select(x => x.Sprite.name));
        Assert.Equal(new[] { "Ladybug", "Ladybug", "Custom", "Custom", "Custom" }, parts.Skip(6).Select(x => x.Sprite.texture.name));
        // Every restored part keeps the kill effector's burn colour.
        Assert.All(parts, x => Assert.Equal(new Color(1, 0, 0, 1), x.Color));
        NoErrors();
    }
}
