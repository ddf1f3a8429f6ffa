// Stand-in for DOTween's Sequence: tweens, nested sequences, intervals and callbacks placed on one timeline.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>A timeline of tweens and callbacks, itself a tween (delay, loops, ease, OnComplete).</summary>
    public sealed class Sequence : Tween
    {
        sealed class Entry { internal float at; internal Tween tween; internal TweenCallback callback; internal bool fired; }

        readonly List<Entry> entries = new List<Entry>();
        float lastStart;

        internal Sequence() { ease = DG.Tweening.Ease.Linear; DOTween.Add(this); }

        void Insert(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (t.parent != null || !t.active) return;
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                duration = System.Math.Max(duration, at + t.Length);
            }
            int i = entries.FindLastIndex(e => e.at <= at) + 1;
            entries.Insert(i, new Entry { at = at, tween = t, callback = cb });
        }

        /// <summary>Puts the tween after everything already in the sequence.</summary>
        public Sequence Append(Tween t) { lastStart = duration; Insert(duration, t, null); return this; }

        /// <summary>Runs the tween at the start of the last one put in (0 when none).</summary>
        public Sequence Join(Tween t) { Insert(lastStart, t, null); return this; }

        /// <summary>Adds a wait at the end.</summary>
        public Sequence AppendInterval(float interval) { lastStart = duration; duration += interval; return this; }

        /// <summary>Runs the callback at the current end.</summary>
        public Sequence AppendCallback(TweenCallback callback) { Insert(duration, null, callback); return this; }

        internal override void Apply(float t)
        {
            float at = t >= duration ? duration : Eval(t / duration) * duration;
            for (int i = 0; i < entries.Count && active; i++)
            {
                Entry e = entries[i];
                if (e.at > at) break;
                if (e.tween != null) e.tween.AdvanceTo(at - e.at);
                else if (!e.fired) { e.fired = true; Call(e.callback); }
            }
        }

        internal override void Restart()
        {
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                entries[i].fired = false;
                entries[i].tween?.Rewind();
            }
        }

        internal override void Stop()
        {
            base.Stop();
            foreach (Entry e in entries) e.tween?.Stop();
        }
    }
}
