using System.Linq;
using Styles;
using UnityEngine;
using VelbeZo;
using VelbeZo.Gameplay;
using VelbeZo.Gameplay.Generator;
using VelbeZo.Traps;
using VelbeZo.Traps.Controls;
using VelbeZo.Traps.Parameters;
using Xunit;

// Traps, their parameters and controls, styles and trap sounds.
public class TrapTests : World
{
    class High : System.Random { protected override double Sample() { return 0.99; } }

    // The Saw prefab from Resources, its time scale grown by level (1 + 0.1 * level).
    static Trap Saw(float level, Transform parent = null)
    {
        var trap = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Traps/Saw"), parent).GetComponent<Trap>();
        trap.InitLevel(level);
        return trap;
    }

    static float Angle(Trap t) { return t.transform.GetChild(0).localRotation.eulerAngles.z; }

    // A saw turns with its timer, twice as fast at level 10; its activator reports it once and the level removes it.
    [Fact]
    public void SawTurnsWithTimerFasterByLevelAndIsRemovedOnceReported()
    {
        var level = Add<LevelManager>("Level");
        level.GetComponent<TrapGenerator>().LevelLimits = Enumerable.Repeat(new TrapGenerator.LevelLimit { Min = 1, Max = 2 }, 4).ToArray();
        var slow = Saw(0);
        var fast = Saw(20);
        Host.Run(0.5f);

        Assert.Equal(10, fast.Level);
        Assert.Equal(2 * slow.Timer, fast.Timer, 4);
        Assert.Equal(45, Angle(slow), 1);
        Assert.Equal(90 * fast.Timer, Angle(fast), 2);
        var box = fast.GetComponent<BoxCollider2D>();
        Assert.True(box.isTrigger);
        Assert.Equal(new Vector2(600, 400), box.size);
        Assert.Equal(LayerMask.NameToLayer("TrapActivator"), fast.gameObject.layer);

        var height = ((RectTransform)level.transform).sizeDelta.y;
        Host.Send(fast.gameObject, "OnTriggerStay2D", box);
        Host.Send(fast.gameObject, "OnTriggerStay2D", box);
        Host.Frame(0.02f);
        Assert.True(fast == null);
        Assert.False(slow == null);
        Assert.Equal(height + 400, ((RectTransform)level.transform).sizeDelta.y);
        NoErrors();
    }

    // A control by level stays as the timer runs; the level setter rebuilds it within bounds, InitLevel does not.
    [Fact]
    public void ParameterByLevelFollowsLevelNotTimer()
    {
        var trap = Saw(1);
        var p = trap.transform.GetChild(0).GetComponent<ValueParameter>();
        p.Depend = Dependence.Level;
        p.Koef = 10;
        Host.Run(0.5f);
        Assert.True(trap.Timer > 0.4f);
        Assert.Equal(10, Angle(trap), 3);

        trap.Level = 4;
        Assert.Equal(40, Angle(trap), 3);
        trap.InitLevel(2);
        Host.Run(0.1f);
        Assert.Equal(40, Angle(trap), 3);
        trap.MaxLevel = 6;
        trap.Level = 20;
        Assert.Equal(60, Angle(trap), 3);
        NoErrors();
    }

    // The figure list swaps its child for a random figure and drives the control's speed; a roll sound pitches by scale and speed.
    [Fact]
    public void FigureListPicksFigureAndSpeedThatRollSoundPitches()
    {
        var trap = Saw(5);
        var saw = trap.transform.GetChild(0);
        var control = saw.GetComponent<RotationControl>();
        var list = Add<RandomFigureList>("Figures", saw);
        Add<Transform>("Old", list.transform);
        list.DrivenParameter = list.gameObject.AddComponent<ConstParameter>();
        control.Speed.Value = list.DrivenParameter;
        list.Items = new[] { null, new RandomFigureList.Item { Figure = new GameObject("A") }, new RandomFigureList.Item { Figure = new GameObject("B"), Speed = 3 } }.ToList();
        var roll = list.gameObject.AddComponent<RollSfx>();
        roll.IsDynamic = true;
        roll.Patch = "Saw";
        Help.Random = new High();
        Host.Run(0.5f);

        Assert.Equal(1, list.transform.childCount);
        Assert.Equal("B(Clone)", list.transform.GetChild(0).name);
        Assert.Equal(3, control.GetSpeed());
        Assert.Equal(90 * trap.Timer * 3, Angle(trap), 2);
        Assert.Equal(1.5f * 3, roll.GetComponent<AudioSource>().pitch, 4);
        NoErrors();
    }

    // A trap sound takes the current style's clip, restyles through StyleChanger, and pauses and resumes with the game; a loop never started stays silent.
    [Fact]
    public void TrapSoundTakesStyleClipAndFollowsPause()
    {
        var root = Add<GameplayRoot>("Gameplay");
        var changer = Add<StyleChanger>("Changer", root.transform);
        var saw = Saw(0, changer.transform).transform.GetChild(0);
        var source = saw.GetComponent<AudioSource>();
        var quiet = Add<LoopSfx>("Quiet", root.transform);
        quiet.IsPlayOnStart = false;
        quiet.Patch = "Saw";
        Host.Run(0.2f);
        Assert.Equal("trap_saw_garden", source.clip.name);
        Assert.True(source.loop);
        Assert.False(source.isPlaying);

        root.StartItem = Add<StartGameplayItem>("Start", root.transform);
        Host.Run(0.1f);
        Assert.True(source.isPlaying);
        StyleLib.Instance.CurrentIndex = 2;
        Assert.Equal("trap_saw_desert", source.clip.name);
        Host.Run(1.5f);
        root.Pause = true;
        Host.Run(0.1f);
        Assert.False(source.isPlaying);
        root.Pause = false;
        Host.Run(0.1f);
        Assert.True(source.isPlaying);
        Assert.False(quiet.GetComponent<AudioSource>().isPlaying);
        NoErrors();
    }
}
