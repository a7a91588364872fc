/*
 * Runs the Gameplay scene, built by hand in StartRun, with Help.Random replaced by Dice so each
 * draw is fixed. Tests check the paused start and bug spawn, four traps 400 units apart, coin
 * pickup and press-to-slow control. They also check level growth and trap removal through
 * triggers, and the camera following the player. Others cover the pause dialog's reopen, resume
 * and exits, then test the pickers, the coin generator, the random bug choice and the generator's
 * stop, each in isolation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hive;
using UnityEngine;
using UnityEngine.EventSystems;
using VelbeZo;
using VelbeZo.Gameplay;
using VelbeZo.Gameplay.Generator;
using VelbeZo.Traps;
using Xunit;
using Engine = UnityEngine.SceneManagement.SceneManager;
using Obj = UnityEngine.Object;

// A run in the Gameplay scene, and pausing it.
public class RunTests : World
{
    /// <summary>
    /// Returns the queued values to each draw that goes through Sample, then falls back to ordinary
    /// randomness; new Dice(0.1, 0.9) gives 0.1, then 0.9, then random values.
    /// </summary>
    class Dice : System.Random
    {
        readonly Queue<double> _q;
        public Dice(params double[] d) { _q = new Queue<double>(d); }
        protected override double Sample() { return _q.Count > 0 ? _q.Dequeue() : base.Sample(); }
    }

    class EndPicker : TrapsPicker
    {
        /// <summary>
        /// Reports the end on the first call and returns a saw followed by a null entry.
        /// </summary>
        public override GameObject[] Get(int count, out bool end) { end = true; return new[] { Resources.Load<GameObject>("Prefabs/Traps/Saw"), null }; }
    }

    GameObject boot, player, input, level;
    Collider2D pc;

    static GameObject Rect(string name, Transform parent = null) { return Add<RectTransform>(name, parent).gameObject; }

    static Trap[] Traps(GameObject level) { return level.GetComponentsInChildren<Trap>(); }

    static float[] Ys(GameObject level) { return Traps(level).Select(t => t.transform.position.y).ToArray(); }

    /// <summary>
    /// Counts loaded scenes with that name, so a second copy would count 2.
    /// </summary>
    static int Open(string name) { return Enumerable.Range(0, Engine.sceneCount).Count(i => Engine.GetSceneAt(i).name == name); }

    static TrapGenerator Generator(GameObject go)
    {
        // Reuses a generator already on the object, so tests can reach the one StartRun added.
        var gen = go.GetComponent<TrapGenerator>() ?? go.AddComponent<TrapGenerator>();
        // Four identical limits, Min 1 and Max 1.5.
        gen.LevelLimits = Enumerable.Repeat(new TrapGenerator.LevelLimit { Min = 1, Max = 1.5f }, 4).ToArray();
        return gen;
    }

    // Launches, leaves the menu and loads "Gameplay" (built as its scene file holds it) as MainMenu.Play does.
    void StartRun(params double[] dice)
    {
        OnScene("Gameplay", s =>
        {
            var root = Add<GameplayRoot>("Gameplay");
            root.StartItem = Add<StartGameplayItem>("Start", root.transform);
            player = Rect("Player", root.transform);
            player.AddComponent<Rigidbody2D>();
            pc = player.AddComponent<BoxCollider2D>();
            var mediator = player.AddComponent<CollisionEventMediator>();
            Rect("View", player.transform).AddComponent<BeetleFactory>();
            var ctl = Rect("Control", player.transform);
            var slip = ctl.AddComponent<SlippingPlayerControl>();
            // Pressed and default factors are both 2; acceleration rises from 100 at 0 to 300 at
            // 1.
            slip.DefaultAccelKoef = slip.PressedAccelKoef = 2;
            slip.Acceleration = new AnimationCurve(new Keyframe(0, 100), new Keyframe(1, 300));
            slip.PauseButtonControl = Add<PauseButtonControl>("PauseButton", root.transform);
            input = Rect("Input", root.transform);
            input.AddComponent<PressController>();
            input.AddComponent<ReleaseController>();
            var sub = ctl.AddComponent<PlayerEventsSubscriber>();
            sub.Input = input.transform as RectTransform;
            sub.CollisionMediator = mediator;
            level = Rect("Level", root.transform);
            ((RectTransform)level.transform).pivot = new Vector2(0.5f, 0);
            level.AddComponent<LevelManager>();
            var gen = Generator(level);
            gen.End = Rect("End", level.transform).transform as RectTransform;
            gen.enabled = false;
            Add<GameplayCamControl>("Camera", root.transform).LevelTrm = level.transform as RectTransform;
        });
        OnScene("Pause", s => Add<PauseDialog>("Pause").DoubleCoinsRoot = new GameObject("X2"));
        boot = Launch();
        // Installed after Launch and before Gameplay loads, so the queued values feed the run.
        Help.Random = new Dice(dice);
        var m = Hive.SceneManager.Instance;
        // Immediate transitions drop the menu scenes and load Gameplay without the loading screen.
        foreach (var n in new[] { "MainMenu", "MenuBack" }) m.UnloadScene(new ImmediateSceneTransition(Engine.GetSceneByName(n)));
        m.LoadScene(new ImmediateSceneTransition("Gameplay"));
    }

    [Fact]
    public void RunSpawnsBugPlacesTrapsCollectsAndRemovesPassedTraps()
    {
        StartRun(0.1, 0.5, 0.9, 0.1, 0.1, 0.9, 0.9, 0.9, 0.99, 0.99);
        Host.Run(0.1f);
        // Time is stopped at the start of the run.
        Assert.Equal(0f, Time.timeScale);
        Host.Run(1.5f);
        // The default bug, Ladybug, is instantiated under View.
        Assert.NotNull(player.transform.Find("View/Ladybug(Clone)"));
        var traps = Traps(level);
        Assert.Equal(new[] { "Saw", "Spikes", "Fire", "Saw" }, traps.Select(t => t.name.Replace("(Clone)", "")));
        // Trap levels rise by 0.5: 1, 1.5, 2, 2.5.
        Assert.Equal(new[] { 1f, 1.5f, 2f, 2.5f }, traps.Select(t => t.Level));
        // The end marker follows the four traps as the level's child 4.
        Assert.Same(Generator(level).End, level.transform.GetChild(4));
        var ys = Ys(level);
        // Each trap sits 400 units above the previous one.
        Assert.Equal(new[] { 400f, 400f, 400f }, ys.Skip(1).Select((y, i) => y - ys[i]));

        var coin = level.transform.GetComponentInChildren<Coin>().GetComponent<Collider2D>();
        Host.Send(player, "OnTriggerStay2D", coin);
        // Two trigger messages for one coin add a single coin, and after a frame the coin object
        // is destroyed.
        Host.Send(player, "OnTriggerStay2D", coin);
        Host.Frame(0.02f);
        Assert.Equal(1, Player.Instance.Coins);
        Assert.True(coin == null);

        var body = player.GetComponent<Rigidbody2D>();
        var fast = body.velocity.y;
        // Holding the pointer lowers the upward speed; releasing lets it rise again.
        Host.Send(input, "OnPointerDown", new PointerEventData());
        Host.Run(0.2f);
        var slow = body.velocity.y;
        Host.Send(input, "OnPointerUp", new PointerEventData());
        Host.Run(0.2f);
        Assert.True(slow < fast && body.velocity.y > slow);

        // The player touching the level's trigger adds a fifth trap at level 2.5, 400 units above
        // the fourth.
        Host.Send(level, "OnTriggerStay2D", pc);
        Assert.Equal(2.5f, Traps(level)[4].Level);
        ys = Ys(level);
        Assert.Equal(ys[3] + 400, ys[4]);
        // Touching the first trap's trigger removes it, leaving the old positions without the
        // first.
        Host.Send(traps[0].gameObject, "OnTriggerStay2D", pc);
        Host.Run(0.05f);
        Assert.Equal(ys.Skip(1), Ys(level));

        // With the player at y 700, the camera trigger moves the level down to -700.
        player.transform.localPosition = new Vector3(0, 700, 0);
        Host.Send(Obj.FindObjectOfType<GameplayCamControl>().gameObject, "OnTriggerStay2D", pc);
        Assert.Equal(-700, level.transform.position.y);
        NoErrors();
    }

    // The pause button and an app resume open the dialog once; Play resumes after the start item; Exit goes to the menu.
    [Fact]
    public void PauseStopsTimeResumesAfterStartItemAndExitsToMenu()
    {
        StartRun();
        Host.Run(1.5f);
        var button = Obj.FindObjectOfType<PauseButtonControl>();
        // The first click stops time; a second click 0.1 s later still leaves a single Pause
        // scene.
        button.OnClick();
        Assert.Equal(0f, Time.timeScale);
        Host.Run(0.1f);
        button.OnClick();
        Host.Run(0.1f);
        Assert.Equal(1, Open("Pause"));
        Assert.Equal(0f, Time.timeScale);

        // Back closes the dialog, and a click two seconds later reopens it once.
        DialogManager.Instance.Back();
        Host.Run(2f);
        button.OnClick();
        Host.Run(0.1f);
        Assert.Equal(1, Open("Pause"));
        Obj.FindObjectOfType<PauseDialog>().Play();
        Host.Run(0.1f);
        // A click right after Play doesn't reopen the dialog; time stays 0 for about a second
        // before returning to 1.
        button.OnClick();
        Host.Run(0.1f);
        Assert.Equal(0, Open("Pause"));
        Assert.Equal(0f, Time.timeScale);
        Host.Run(1f);
        Assert.Equal(1f, Time.timeScale);

        SoundManager.Instance.PlayMusic(Audio.BackMusic.GAMEPLAY);
        // Resuming the app opens the dialog again, and its Exit then stops the music and restores
        // time to 1.
        Host.Send(boot, "OnApplicationPause", false);
        Host.Run(0.1f);
        Obj.FindObjectOfType<PauseDialog>().Exit();
        Host.Run(0.2f);
        Assert.True(!IsOpen("Gameplay") && IsOpen("MainMenu") && IsOpen("MenuBack"));
        Assert.False(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void CollectionFromPauseDialogLeavesTheRun()
    {
        StartRun();
        Host.Run(1.5f);
        Obj.FindObjectOfType<PauseButtonControl>().OnClick();
        Host.Run(0.1f);
        // The collection replaces Gameplay while MenuBack stays open.
        Obj.FindObjectOfType<PauseDialog>().OpenCollection();
        Host.Run(1f);
        Assert.True(!IsOpen("Gameplay") && IsOpen("Collection") && IsOpen("MenuBack"));
        NoErrors();
    }

    [Fact]
    public void RandomBugIsPickedBetweenUnlockedAndMadeBugs()
    {
        var p = Player.Instance;
        p.MadeBugs.Add(new MadeBeetleItem("Body_oval", "Head_round", "Wings_short", "Mine"));
        p.SetRandomUsedBeetle();
        // Each read of CurrentForGameplay draws twice: 0.4 then 0 gives Ladybug, 0.6 then 0 gives
        // the made bug.
        Help.Random = new Dice(0.4, 0, 0.6, 0);
        Assert.Equal("Ladybug", Bugs.CurrentForGameplay.Id);
        Assert.Equal("[Made]Mine", Bugs.CurrentForGameplay.Id);
        // A fixed UsedBeetleId makes the made bug the current one.
        p.UsedBeetleId = "[Made]Mine";
        Assert.Equal("[Made]Mine", Bugs.CurrentForGameplay.Id);
    }

    [Fact]
    public void WeightedTrapPickAvoidsRepeatsForTenDraws()
    {
        // Three picks from four queued draws give Saw, Spikes and Fire.
        Help.Random = new Dice(0.1, 0.2, 0.5, 0.9);
        Assert.Equal(new[] { "Saw", "Spikes", "Fire" }, new WeightPicker().Get(3, out var end).Select(g => g.name));
        // With every draw at 0.1, the repeated Saw is refused for ten draws and accepted on the
        // eleventh, hence eleven values.
        Help.Random = new Dice(Enumerable.Repeat(0.1, 11).ToArray());
        Assert.Equal(new[] { "Saw", "Saw" }, new WeightPicker().Get(2, out end).Select(g => g.name));
        Assert.False(end);
        Help.Random = new Dice(0.9);
        // The plain Picker maps a 0.9 draw to Fire.
        Assert.Equal("Fire", new Picker().Get(1, out end)[0].name);
    }

    // One roll gives a coin worth location + 1 or, under the location's key chance, a key; pickups count once.
    [Fact]
    public void PickupsFollowLocationAndDoubleCoins()
    {
        var p = Player.Instance;
        p.OpenedLocation = 3;
        var gen = Add<CoinGenerator>("Coins");
        var got = new List<string>();
        var picks = new List<BaseObstacle>();
        // With location 0, roll 0.2 gives a 1-coin. At location 3, roll 0.2 gives a key, 0.3 a
        // 4-coin and 0.6 nothing.
        foreach (var (loc, roll) in new[] { (0, 0.2), (3, 0.2), (3, 0.3), (3, 0.6) })
        {
            var trap = Rect("Trap");
            Help.Random = new Dice(roll);
            p.PlayedLocation = loc;
            gen.Next(trap.transform as RectTransform);
            var o = trap.transform.GetComponentInChildren<BaseObstacle>();
            got.Add(o == null ? "" : o is Coin c ? "Coin" + c.Value : "Key");
            picks.Add(o);
        }
        Assert.Equal(new[] { "Coin1", "Key", "Coin4", "" }, got);

        p.DoubleCoins.IsForeverActive = true;
        // With forever double coins, hitting the 4-coin adds 8 coins and hitting the key adds 1
        // key.
        foreach (var o in picks.Skip(1).Take(2)) o.Hit(null);
        Assert.Equal(8, p.Coins);
        Assert.Equal(1, p.Keys);
        NoErrors();
    }

    [Fact]
    public void GeneratorStopsWhenItsPickerSaysTheEnd()
    {
        var level = Rect("Level");
        var gen = Generator(level);
        // Sets the private picker by reflection, so Next meets the end at once.
        typeof(TrapGenerator).GetField("_picker", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gen, new EndPicker());
        // Next(2) leaves one trap and disables the generator.
        gen.Next(2);
        Assert.False(gen.enabled);
        Assert.Single(Traps(level));
        NoErrors();
    }
}
