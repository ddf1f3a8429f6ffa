// Stand-in for DOTween's shortcut extensions: the DO… tweens of transforms, cameras, materials, sounds and UI, and Component.DOComplete and DOPlay.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>DO… calls that make a tween of a component's or material's value.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Shake offsets come from this generator with a fixed seed, so every run repeats the same
        /// offsets, whereas DOTween draws its shakes from Unity's random generator.
        /// </summary>
        static readonly System.Random random = new System.Random(1);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) => Tweener.Vector(t, () => t.position, v => t.position = v, end, duration);
        public static Tweener DOMoveX(this Transform t, float end, float duration) => Tweener.Float(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, end, duration);
        public static Tweener DOMoveY(this Transform t, float end, float duration) => Tweener.Float(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, end, duration);
        public static Tweener DOMoveZ(this Transform t, float end, float duration) => Tweener.Float(t, () => t.position.z, z => { Vector3 p = t.position; p.z = z; t.position = p; }, end, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => Tweener.Vector(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) => Tweener.Float(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, end, duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) => Tweener.Float(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, end, duration);
        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration) => Tweener.Float(t, () => t.localPosition.z, z => { Vector3 p = t.localPosition; p.z = z; t.localPosition = p; }, end, duration);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => Tweener.Vector(t, () => t.localScale, v => t.localScale = v, end, duration);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration) => Tweener.Float(t, () => t.localScale.x, x => { Vector3 s = t.localScale; s.x = x; t.localScale = s; }, end, duration);
        public static Tweener DOScaleY(this Transform t, float end, float duration) => Tweener.Float(t, () => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, end, duration);
        public static Tweener DOScaleZ(this Transform t, float end, float duration) => Tweener.Float(t, () => t.localScale.z, z => { Vector3 s = t.localScale; s.z = z; t.localScale = s; }, end, duration);

        /// <summary>Rotates by interpolating the Euler angles as given (FastBeyond360).</summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode)
            => Tweener.Vector(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), end, duration);

        /// <summary>Rotates the local rotation by interpolating the Euler angles as given (FastBeyond360).</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode)
            => Tweener.Vector(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), end, duration);

        /// <summary>Jumps to end: x and z linear, y rising by power and falling back numJumps times on its way.</summary>
        public static Sequence DOJump(this Transform t, Vector3 end, float power, int numJumps, float duration)
        {
            Vector3 a = default;
            int n = System.Math.Max(1, numJumps);
            Sequence s = DOTween.Sequence();
            s.target = t;
            return s.Append(Tweener.Float(t, () => { a = t.position; return 0f; }, p =>
            {
                float u = p * n % 1f;
                t.position = new Vector3(a.x + (end.x - a.x) * p, a.y + (end.y - a.y) * p + 4 * power * u * (1 - u), a.z + (end.z - a.z) * p);
            }, 1f, duration).SetEase(Ease.Linear));
        }

        /// <summary>Shakes the local position around its start, fading out, back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato)
            => t.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, 90, false, true);

        /// <summary>Shakes the local position by random offsets up to strength, vibrato times a second; back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 a = default, offset = default;
            // Unlike DOTween, this stub ignores randomness and snapping and does not move smoothly
            // between shake points: it holds one random offset for each of n equal steps, so
            // vibrato 10 over 0.5 seconds gives n = 5 offsets, each held for 0.1 seconds.
            int n = System.Math.Max(1, (int)(vibrato * duration)), step = -1;
            return Tweener.Float(t, () => { a = t.localPosition; return 0f; }, p =>
            {
                int k = (int)(p * n);
                if (k != step)
                {
                    step = k;
                    float f = fadeOut ? 1 - p : 1;
                    offset = new Vector3(Random1() * strength.x * f, Random1() * strength.y * f, Random1() * strength.z * f);
                }
                t.localPosition = p >= 1 ? a : a + offset;
            }, 1f, duration).SetEase(Ease.Linear);
        }

        static float Random1() => (float)(random.NextDouble() * 2 - 1);

        public static Tweener DOOrthoSize(this Camera c, float end, float duration) => Tweener.Float(c, () => c.orthographicSize, v => c.orthographicSize = v, end, duration);

        public static Tweener DOColor(this Material m, Color end, float duration) => Tweener.Colour(m, () => m.color, v => m.color = v, end, duration);
        public static Tweener DOFade(this Material m, float end, float duration) => Tweener.Float(m, () => m.color.a, v => { Color c = m.color; c.a = v; m.color = c; }, end, duration);
        public static Tweener DOFade(this Material m, float end, string property, float duration)
            => Tweener.Float(m, () => m.GetColor(property).a, v => { Color c = m.GetColor(property); c.a = v; m.SetColor(property, c); }, end, duration);
        public static Tweener DOFloat(this Material m, float end, string property, float duration) => Tweener.Float(m, () => m.GetFloat(property), v => m.SetFloat(property, v), end, duration);

        public static Tweener DOFade(this AudioSource a, float end, float duration) => Tweener.Float(a, () => a.volume, v => a.volume = v, end, duration);

        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) => Tweener.Colour(r, () => r.color, v => r.color = v, end, duration);
        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) => Tweener.Float(r, () => r.color.a, v => { Color c = r.color; c.a = v; r.color = c; }, end, duration);

        public static Tweener DOFade(this CanvasGroup g, float end, float duration) => Tweener.Float(g, () => g.alpha, v => g.alpha = v, end, duration);

        /// <summary>Colour of an Image (or other Graphic).</summary>
        public static Tweener DOColor(this Graphic g, Color end, float duration) => Tweener.Colour(g, () => g.color, v => g.color = v, end, duration);
        /// <summary>Alpha of an Image or Text.</summary>
        public static Tweener DOFade(this Graphic g, float end, float duration) => Tweener.Float(g, () => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, end, duration);

        /// <summary>Completes the running tweens whose target is this component: values to their end, OnComplete run; returns how many.</summary>
        public static int DOComplete(this Component c)
        {
            int n = 0;
            foreach (Tween t in new System.Collections.Generic.List<Tween>(DOTween.Running))
                if (t.active && t.parent == null && (object)t.target == c) { t.Kill(true); n++; }
            return n;
        }

        /// <summary>Plays the paused tweens whose target is this component, its transform or its object; returns how many.</summary>
        public static int DOPlay(this Component c)
        {
            int n = 0;
            // This stub also plays tweens whose target is the component's transform or game
            // object, while DOTween's DOPlay on a component matches only tweens whose target is
            // that component itself.
            foreach (Tween t in DOTween.Running)
                if (t.active && !t.playing && t.parent == null && (object)t.target != null
                    && (t.target == c || t.target == c.transform || t.target == c.gameObject)) { t.playing = true; n++; }
            return n;
        }
    }
}
