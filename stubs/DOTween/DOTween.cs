// Stand-in for DOTween's static DOTween class and its manager: runs every free tween once a frame on the engine's time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Creates sequences and keeps the running tweens, advanced by a behaviour on "[DOTween]".</summary>
    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static Runner runner;

        /// <summary>A new empty sequence, started on the next update.</summary>
        public static Sequence Sequence() => new Sequence();

        /// <summary>Registers a new tween; (re)creates the runner object, dropping the old tweens when it was destroyed.</summary>
        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                foreach (Tween old in running) old.Stop();
                running.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            running.Add(t);
        }

        /// <summary>Free (not nested) tweens still alive.</summary>
        internal static IEnumerable<Tween> Running => running;

        /// <summary>Moves every free, playing tween on by dt; drops the killed and the nested ones.</summary>
        internal static void Update(float dt)
        {
            foreach (Tween t in running.ToArray())
                if (t.active && t.playing && t.parent == null) t.Advance(dt);
            running.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    /// <summary>The behaviour that steps DOTween once a frame.</summary>
    sealed class Runner : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }
}
