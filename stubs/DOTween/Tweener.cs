// Stand-in for DOTween's Tweener: a tween of one value between its start value and an end value.
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>A tween that moves one value from its value at start to an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal bool from;

        /// <summary>Swaps the ends: the value jumps to the given end and animates back to the value it had.</summary>
        public Tweener From() { from = true; return this; }

        internal static Tweener Float(Object target, System.Func<float> get, System.Action<float> set, float end, float duration)
            => new ValueTweener<float>(target, get, set, end, duration, (a, b, t) => a + (b - a) * t);

        internal static Tweener Vector(Object target, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 end, float duration)
            => new ValueTweener<Vector3>(target, get, set, end, duration,
                (a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t));

        internal static Tweener Colour(Object target, System.Func<Color> get, System.Action<Color> set, Color end, float duration)
            => new ValueTweener<Color>(target, get, set, end, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
    }

    /// <summary>A tweener of a value of type T through a getter and a setter.</summary>
    sealed class ValueTweener<T> : Tweener
    {
        readonly System.Func<T> get;
        readonly System.Action<T> set;
        readonly System.Func<T, T, float, T> lerp;
        T start, end;

        internal ValueTweener(Object target, System.Func<T> get, System.Action<T> set, T end, float duration, System.Func<T, T, float, T> lerp)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.lerp = lerp;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            T now = get();
            if (from) { start = end; end = now; } else start = now;
        }

        internal override void Apply(float t)
        {
            if (!TargetLost()) set(lerp(start, end, duration > 0 ? Eval(t / duration) : 1));
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started && !TargetLost()) set(start);
        }
    }
}
