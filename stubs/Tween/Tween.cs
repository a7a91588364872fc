// Stand-in for the tween library: tweens that really run over frames on a target component, advanced by a
// hidden runner MonoBehaviour on the target's GameObject (so they pause and stop with that object).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tween
{
    public enum TimeMode { Scaled, UNSCALED_TIME }

    public enum RotationDirection { CW }

    [Flags]
    public enum Axes { XY = 3, XYZ = 7 }

    public abstract class BaseTween
    {
        public int Tag { get; set; } = -1;
        internal TimeMode Mode;
        internal float Elapsed;
        protected Component Target;
        public virtual float Duration { get { return 0; } }
        internal virtual void Begin(Component target) { Target = target; }
        internal abstract void Seek(float t);
    }

    // A tween over a fixed time: captures its start at Begin and applies a fraction (unclamped, for easings).
    public abstract class TimedTween : BaseTween
    {
        readonly float _time;
        protected TimedTween(float time) { _time = time; }
        public override float Duration { get { return _time; } }
        internal override void Begin(Component target) { base.Begin(target); Start(); }
        internal override void Seek(float t) { Apply(_time > 0 ? t / _time : 1); }
        protected virtual void Start() { }
        protected virtual void Apply(float f) { }

        protected static Vector3 Lerp(Vector3 a, Vector3 b, float f, Axes axes)
        {
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, (axes & (Axes)4) != 0 ? a.z + (b.z - a.z) * f : a.z);
        }

        protected static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }

        protected Color Paint
        {
            get { return Target is MeshTools.BaseSpriteMesh m ? m.Color : Target is TextLabel l ? l.Color : Color.white; }
            set { if (Target is MeshTools.BaseSpriteMesh m) m.Color = value; else if (Target is TextLabel l) l.Color = value; }
        }
    }

    public class Delay : TimedTween
    {
        public Delay(float time) : base(time) { }
    }

    public class InvokeAction : BaseTween
    {
        readonly Action _action;
        bool _done;
        public InvokeAction(Action action) { _action = action; }
        internal override void Begin(Component target) { base.Begin(target); _done = false; }
        internal override void Seek(float t)
        {
            if (!_done && t >= 0) { _done = true; _action(); }
        }
    }

    public class ScaleTo : TimedTween
    {
        readonly Vector3 _to;
        readonly Axes _axes;
        Vector3 _from;
        public ScaleTo(float scale, float time, Axes axes = Axes.XYZ) : base(time) { _to = new Vector3(scale, scale, scale); _axes = axes; }
        public ScaleTo(float x, float y, float time) : base(time) { _to = new Vector3(x, y, 0); _axes = Axes.XY; }
        protected override void Start() { _from = Target.transform.localScale; }
        protected override void Apply(float f) { Target.transform.localScale = Lerp(_from, _to, f, _axes); }
    }

    public class PositionTo : TimedTween
    {
        readonly Vector3 _to;
        readonly Space _space;
        readonly Axes _axes;
        Vector3 _from;
        public PositionTo(float x, float y, float z, float time, Space space, Axes axes) : base(time) { _to = new Vector3(x, y, z); _space = space; _axes = axes; }
        protected override void Start() { _from = _space == Space.World ? Target.transform.position : Target.transform.localPosition; }
        protected override void Apply(float f)
        {
            var p = Lerp(_from, _to, f, _axes);
            if (_space == Space.World) Target.transform.position = p; else Target.transform.localPosition = p;
        }
    }

    public class PositionBy : TimedTween
    {
        readonly Vector3 _by;
        readonly Space _space;
        Vector3 _from;
        public PositionBy(float x, float y, float z, float time, Space space) : base(time) { _by = new Vector3(x, y, z); _space = space; }
        public PositionBy(Vector2 by, float time) : this(by.x, by.y, 0, time, Space.Self) { }
        protected override void Start() { _from = _space == Space.World ? Target.transform.position : Target.transform.localPosition; }
        protected override void Apply(float f)
        {
            var p = _from + _by * f;
            if (_space == Space.World) Target.transform.position = p; else Target.transform.localPosition = p;
        }
    }

    // Turns each axis clockwise (its angle decreasing) from the start angle to the target angle.
    public class RotationTo : TimedTween
    {
        readonly Vector3 _to;
        readonly Space _space;
        readonly Axes _axes;
        Vector3 _from, _by;
        public RotationTo(float x, float y, float z, float time, RotationDirection direction, Space space) : this(new Vector3(x, y, z), time, direction, space, Axes.XYZ) { }
        public RotationTo(Vector3 angles, float time, RotationDirection direction, Space space, Axes axes) : base(time) { _to = angles; _space = space; _axes = axes; }

        protected override void Start()
        {
            _from = _space == Space.World ? Target.transform.eulerAngles : Target.transform.localEulerAngles;
            _by = new Vector3(Turn(_from.x, _to.x), Turn(_from.y, _to.y), (_axes & (Axes)4) != 0 ? Turn(_from.z, _to.z) : 0);
        }

        static float Turn(float from, float to) { return -(((from - to) % 360 + 360) % 360); }

        protected override void Apply(float f)
        {
            var e = _from + _by * f;
            if (_space == Space.World) Target.transform.eulerAngles = e; else Target.transform.localEulerAngles = e;
        }
    }

    public class ColorTo : TimedTween
    {
        readonly Color _to;
        Color _from;
        public ColorTo(Color color, float time) : base(time) { _to = color; }
        protected override void Start() { _from = Paint; }
        protected override void Apply(float f) { Paint = Lerp(_from, _to, f); }
    }

    public class OpacityTo : TimedTween
    {
        readonly float _to;
        Color _from;
        public OpacityTo(float opacity, float time) : base(time) { _to = opacity; }
        protected override void Start() { _from = Paint; }
        protected override void Apply(float f) { var c = _from; c.a += (_to - c.a) * f; Paint = c; }
    }

    public class Sequence : BaseTween
    {
        readonly BaseTween[] _items;
        int _i;
        float _at;
        bool _begun;
        public Sequence(params BaseTween[] items) { _items = items; }

        public override float Duration
        {
            get { float d = 0; foreach (var x in _items) d += x.Duration; return d; }
        }

        internal override void Begin(Component target) { base.Begin(target); _i = 0; _at = 0; _begun = false; }

        internal override void Seek(float t)
        {
            bool end = t >= Duration;
            for (; _i < _items.Length; _i++, _begun = false)
            {
                var x = _items[_i];
                if (!_begun) { x.Begin(Target); _begun = true; }
                if (!end && t - _at < x.Duration) { x.Seek(t - _at); return; }
                x.Seek(x.Duration);
                _at += x.Duration;
            }
        }
    }

    // Runs its tweens side by side.
    public class Union : BaseTween
    {
        readonly BaseTween[] _items;
        public Union(params BaseTween[] items) { _items = items; }

        public override float Duration
        {
            get { float d = 0; foreach (var x in _items) d = Math.Max(d, x.Duration); return d; }
        }

        internal override void Begin(Component target) { base.Begin(target); foreach (var x in _items) x.Begin(target); }
        internal override void Seek(float t) { foreach (var x in _items) x.Seek(Math.Min(t, x.Duration)); }
    }

    public class Repeat : BaseTween
    {
        readonly BaseTween _item;
        readonly int _count;
        int _n;
        public Repeat(BaseTween item, int count) { _item = item; _count = count; }
        public override float Duration { get { return _item.Duration * _count; } }
        internal override void Begin(Component target) { base.Begin(target); _n = 0; _item.Begin(target); }

        internal override void Seek(float t)
        {
            float d = _item.Duration;
            while (d > 0 && _n < _count - 1 && t >= (_n + 1) * d)
            {
                _item.Seek(d);
                _n++;
                _item.Begin(Target);
            }
            _item.Seek(Math.Min(t - _n * d, d));
        }
    }

    public class RepeatForever : Repeat
    {
        public RepeatForever(BaseTween item) : base(item, int.MaxValue) { }
    }

    // Runs the wrapped tween on eased time; the end is always reached exactly.
    public abstract class Ease : BaseTween
    {
        readonly BaseTween _item;
        readonly Func<float, float> _f;
        protected Ease(BaseTween item, Func<float, float> f) { _item = item; _f = f; }
        public override float Duration { get { return _item.Duration; } }
        internal override void Begin(Component target) { base.Begin(target); _item.Begin(target); }

        internal override void Seek(float t)
        {
            float d = Duration;
            _item.Seek(d > 0 && t < d ? _f(t / d) * d : t);
        }
    }

    public class EaseSinIn : Ease
    {
        public EaseSinIn(BaseTween item) : base(item, t => 1 - MathF.Cos(t * MathF.PI / 2)) { }
    }

    public class EaseSinOut : Ease
    {
        public EaseSinOut(BaseTween item) : base(item, t => MathF.Sin(t * MathF.PI / 2)) { }
    }

    public class EaseExponentialIn : Ease
    {
        public EaseExponentialIn(BaseTween item) : base(item, t => t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1))) { }
    }

    public class EaseExponentialOut : Ease
    {
        public EaseExponentialOut(BaseTween item) : base(item, t => 1 - MathF.Pow(2, -10 * t)) { }
    }

    public class EaseBackIn : Ease
    {
        public EaseBackIn(BaseTween item) : base(item, t => t * t * (2.70158f * t - 1.70158f)) { }
    }

    public class EaseBackOut : Ease
    {
        public EaseBackOut(BaseTween item) : base(item, t => { t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1; }) { }
    }

    public class EaseBounceOut : Ease
    {
        public EaseBounceOut(BaseTween item) : base(item, Bounce) { }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public class EaseElasticOut : Ease
    {
        public EaseElasticOut(BaseTween item, float period)
            : base(item, t => t <= 0 ? 0 : MathF.Pow(2, -10 * t) * MathF.Sin((t - period / 4) * 2 * MathF.PI / period) + 1) { }
    }

    // Eases by a named curve; Curves holds the named curves (a name not there eases linearly).
    public class EaseCurve : Ease
    {
        public static readonly Dictionary<string, AnimationCurve> Curves = new Dictionary<string, AnimationCurve>();
        public EaseCurve(string name, BaseTween item) : base(item, t => Curves.TryGetValue(name, out var c) ? c.Evaluate(t) : t) { }
    }

    class TweenRunner : MonoBehaviour
    {
        internal readonly List<BaseTween> Tweens = new List<BaseTween>();

        void Update()
        {
            foreach (var t in Tweens.ToArray())
            {
                if (!Tweens.Contains(t)) continue;
                t.Elapsed += t.Mode == TimeMode.Scaled ? Time.deltaTime : Time.unscaledDeltaTime;
                float d = t.Duration;
                if (t.Elapsed >= d) Tweens.Remove(t);
                t.Seek(Math.Min(t.Elapsed, d));
            }
        }
    }
}

// Global, so callers that name Tween types in full (without a using) find the extensions too.
public static class TweenExtensions
{
    public static void RunTween(this Component target, Tween.BaseTween tween, Tween.TimeMode mode = Tween.TimeMode.Scaled)
    {
        var r = target.GetComponent<Tween.TweenRunner>();
        if (r == null) r = target.gameObject.AddComponent<Tween.TweenRunner>();
        tween.Mode = mode;
        tween.Elapsed = 0;
        tween.Begin(target);
        r.Tweens.Add(tween);
    }

    public static void StopTween(this Component target, Tween.BaseTween tween) { Runner(target)?.Tweens.Remove(tween); }
    public static void StopTween(this Component target, int tag) { Runner(target)?.Tweens.RemoveAll(x => x.Tag == tag); }
    public static void StopAllTweens(this Component target) { Runner(target)?.Tweens.Clear(); }
    static Tween.TweenRunner Runner(Component target) { return target.GetComponent<Tween.TweenRunner>(); }
}
