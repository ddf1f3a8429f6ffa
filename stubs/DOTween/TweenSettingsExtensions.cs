// Stand-in for DOTween's TweenSettingsExtensions: SetEase, SetDelay, SetLoops, SetTarget and OnComplete, each returning the tween's own type.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Settings chained on any tween or sequence.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Eases the progress with one of the Ease curves.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }

        /// <summary>Eases the progress with curve.Evaluate(progress).</summary>
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }

        /// <summary>Waits that many seconds before starting (once, not on each loop).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        /// <summary>Runs that many loops; -1 for ever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }

        /// <summary>Runs that many loops of the given type (Restart); -1 for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => t.SetLoops(loops);

        /// <summary>The object the tween is found by (DOComplete).</summary>
        public static T SetTarget<T>(this T t, Object target) where T : Tween { t.target = target; return t; }

        /// <summary>Runs the callback once, when the last loop ends.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
