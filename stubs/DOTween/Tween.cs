// Stand-in for DOTween's Tween: timing, delay, loops, easing, OnComplete and the control calls (Kill, Pause, Play, Rewind ...) shared by tweeners and sequences.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Base of tweeners and sequences. Runs on DOTween's manager, or inside the sequence it was put in.</summary>
    public abstract class Tween
    {
        internal float delay, duration, waited, elapsed, consumed;
        internal int loops = 1, loopsDone;
        internal Ease? ease;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal bool active = true, playing = true, complete, started;
        internal Sequence parent;
        internal Object target;

        /// <summary>Delay plus all loops: the time the tween takes inside a sequence.</summary>
        internal float Length => delay + duration * System.Math.Max(loops, 1);

        /// <summary>Reads the start values (tweeners) when the tween starts after its delay.</summary>
        internal virtual void Startup() { }

        /// <summary>Sets the values for time t (0..duration) of the current loop.</summary>
        internal abstract void Apply(float t);

        /// <summary>Called when a new loop begins.</summary>
        internal virtual void Restart() { }

        /// <summary>Eased progress of x (0..1).</summary>
        internal float Eval(float x)
        {
            if (curve != null) return curve.Evaluate(x);
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - System.MathF.Cos(x * System.MathF.PI / 2);
                case Ease.OutSine: return System.MathF.Sin(x * System.MathF.PI / 2);
                case Ease.InQuad: return x * x;
                default: return x * (2 - x);
            }
        }

        /// <summary>True (and the tween killed) when its target object was destroyed.</summary>
        internal bool TargetLost()
        {
            if ((object)target == null || target != null) return false;
            active = false;
            return true;
        }

        /// <summary>Moves the tween on by dt seconds: delay, startup, loops, OnComplete.</summary>
        internal void Advance(float dt)
        {
            if (!active || complete || TargetLost()) return;
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay) return;
                dt = waited - delay;
                waited = delay;
            }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            while (active)
            {
                if (elapsed < duration) { Apply(elapsed); return; }
                Apply(duration);
                if (!active) return;
                if (loops >= 0 && ++loopsDone >= loops) { Finish(); return; }
                if (duration <= 0) return;
                elapsed -= duration;
                Restart();
            }
        }

        /// <summary>Drives a nested tween to localTime seconds after its place in the sequence.</summary>
        internal void AdvanceTo(float localTime)
        {
            float dt = System.Math.Max(0, localTime - consumed);
            consumed += dt;
            Advance(dt);
        }

        /// <summary>Back to the state before it started (nested tweens, on the sequence's new loop).</summary>
        internal virtual void Rewind()
        {
            waited = elapsed = consumed = 0;
            loopsDone = 0;
            complete = false;
            Restart();
        }

        void Finish()
        {
            complete = true;
            Call(onComplete);
            if (parent == null) Stop();
        }

        /// <summary>Runs a callback as DOTween's safe mode does: an exception is logged and the tweens go on.</summary>
        internal static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (System.Exception e) { UnityEngine.Debug.LogWarning("DOTween callback error: " + e); }
        }

        internal virtual void Stop() { active = false; playing = false; }

        /// <summary>Stops the tween; with complete true its values first jump to the end and OnComplete runs.</summary>
        internal void Kill(bool complete = false)
        {
            if (!active || parent != null) return;
            if (complete && !this.complete && !TargetLost())
            {
                waited = delay;
                if (!started) { started = true; Startup(); }
                Apply(duration);
                Finish();
            }
            Stop();
        }

        /// <summary>Pauses a running tween.</summary>
        internal void Pause() { if (active && parent == null) playing = false; }

        /// <summary>Sends a running tween back to its start, values included, and pauses it.</summary>
        internal void RewindAndPause() { if (active && parent == null) { Rewind(); playing = false; } }

        /// <summary>Plays a paused tween.</summary>
        internal void Play() { if (active && parent == null) playing = true; }

        /// <summary>False once the tween is killed (or completed and so killed).</summary>
        internal bool IsActive() => active;

        /// <summary>True while active and not paused.</summary>
        internal bool IsPlaying() => active && playing;

        /// <summary>True once all its loops are done.</summary>
        internal bool IsComplete() => complete;
    }

    /// <summary>The control calls as DOTween's extensions: on a null tween they do nothing and answer false.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);
        public static void Pause(this Tween t) => t?.Pause();
        public static void Play(this Tween t) => t?.Play();
        public static void Rewind(this Tween t) => t?.RewindAndPause();
        public static bool IsActive(this Tween t) => t != null && t.IsActive();
        public static bool IsPlaying(this Tween t) => t != null && t.IsPlaying();
        public static bool IsComplete(this Tween t) => t != null && t.IsComplete();
    }
}
