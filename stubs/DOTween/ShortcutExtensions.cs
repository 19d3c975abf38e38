// Stand-in for DOTween's (Demigiant) shortcut extensions (ShortcutExtensions, DOTweenModuleSprite/UI/Physics2D): DO* on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float L(float a, float b, float t) => DOTween.Lerp(a, b, t);
        static Vector3 L(Vector3 a, Vector3 b, float t) => new Vector3(L(a.x, b.x, t), L(a.y, b.y, t), L(a.z, b.z, t));
        static Color L(Color a, Color b, float t) => new Color(L(a.r, b.r, t), L(a.g, b.g, t), L(a.b, b.b, t), L(a.a, b.a, t));
        static float Dist(Vector3 a, Vector3 b) => (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z));
        static float Dist(Color a, Color b) => Math.Max(Math.Max(Math.Abs(b.r - a.r), Math.Abs(b.g - a.g)), Math.Max(Math.Abs(b.b - a.b), Math.Abs(b.a - a.a)));
        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;
        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;

        static Tweener Vec(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
        {
            Vector3 start = default;
            return DOTween.Make(target, duration, () => start = get(), e => set(Snap(L(start, end, e), snapping)), () => Dist(start, end));
        }

        static Tweener Flt(object target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
        {
            float start = 0f;
            return DOTween.Make(target, duration, () => start = get(), e => set(Snap(L(start, end, e), snapping)), () => Math.Abs(end - start));
        }

        static Tweener Col(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color start = default;
            return DOTween.Make(target, duration, () => start = get(), e => set(L(start, end, e)), () => Dist(start, end));
        }

        // Tweens only the alpha, keeping the colour channels the target has at each step.
        static Tweener Alpha(object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            return Flt(target, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, duration);
        }

        // ---- Transform ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Flt(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Flt(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Flt(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Flt(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Flt(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Flt(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);

        // RotateMode.Fast: each axis turns the shortest way; the end value is set exactly as given.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default, delta = default;
            return DOTween.Make(target, duration,
                () =>
                {
                    start = target.localEulerAngles;
                    delta = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y), Mathf.DeltaAngle(start.z, endValue.z));
                },
                e => target.localEulerAngles = e == 1f ? endValue : new Vector3(start.x + delta.x * e, start.y + delta.y * e, start.z + delta.z * e),
                () => Dist(Vector3.zero, delta));
        }

        // Moves to endValue while hopping numJumps times of height jumpPower (world up).
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            Vector3 start = default;
            var s = new Sequence { target = target, duration = duration };
            s.startup = () => start = target.position;
            s.apply = e =>
            {
                Vector3 p = L(start, endValue, e);
                float f = e * numJumps;
                float frac = e >= 1f || e <= 0f ? 0f : f - (float)Math.Floor(f);
                p.y += jumpPower * 4f * frac * (1f - frac);
                target.position = Snap(p, snapping);
            };
            s.distance = () => Dist(start, endValue);
            return DOTween.Add(s);
        }

        // Shakes the local position on X/Y around its start and ends back on it.
        static Tweener Shake(Transform tr, object target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            int segments = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[segments + 1];
            Vector3 start = default;
            return DOTween.Make(target, duration,
                () =>
                {
                    start = tr.localPosition;
                    float angle = (float)(DOTween.shakeRandom.NextDouble() * 360.0);
                    for (int i = 0; i < segments; i++)
                    {
                        float mag = strength * (fadeOut ? 1f - (float)i / segments : 1f);
                        if (i > 0) angle += 180f + (float)((DOTween.shakeRandom.NextDouble() * 2 - 1) * randomness);
                        offsets[i] = new Vector3(mag * Mathf.Cos(angle * Mathf.Deg2Rad), mag * Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
                    }
                    offsets[segments] = Vector3.zero;
                },
                e =>
                {
                    if (e >= 1f || e <= 0f) { tr.localPosition = start; return; }
                    float f = e * segments;
                    int i = Math.Min((int)f, segments - 1);
                    Vector3 o = L(offsets[i], offsets[i + 1], f - i);
                    tr.localPosition = Snap(new Vector3(start.x + o.x, start.y + o.y, start.z), snapping);
                },
                () => strength);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => Shake(target, target, duration, strength, vibrato, randomness, snapping, fadeOut).SetEase(Ease.Linear);

        // ---- Camera ----
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
            => Shake(target.transform, target, duration, strength, vibrato, randomness, false, fadeOut).SetEase(Ease.Linear);

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
            => Flt(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);

        // ---- Rigidbody2D ----
        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false)
            => Vec(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveX(this Rigidbody2D target, float endValue, float duration, bool snapping = false)
            => Flt(target, () => target.position.x, x => target.position = new Vector2(x, target.position.y), endValue, duration, snapping);

        public static Tweener DOMoveY(this Rigidbody2D target, float endValue, float duration, bool snapping = false)
            => Flt(target, () => target.position.y, y => target.position = new Vector2(target.position.x, y), endValue, duration, snapping);

        // ---- SpriteRenderer / UI graphics ----
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Col(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Alpha(target, () => target.color, c => target.color = c, endValue, duration);

        // Image, Text and RawImage: their color lives on Graphic
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => Col(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Alpha(target, () => target.color, c => target.color = c, endValue, duration);

        // ---- control by target ----
        public static int DOKill(this Component target, bool complete = false)
            => DOTween.ForTarget(target, t => { t.KillInternal(complete); return true; });

        public static int DOComplete(this Component target, bool withCallbacks = false)
            => DOTween.ForTarget(target, t => t.CompleteInternal());

        public static int DOPause(this Component target)
            => DOTween.ForTarget(target, t => { bool was = t.playing; t.playing = false; return was; });

        public static int DOPlay(this Component target)
            => DOTween.ForTarget(target, t => { bool was = !t.playing; t.playing = true; return was; });

        public static int DOTogglePause(this Component target)
            => DOTween.ForTarget(target, t => { t.playing = !t.playing; return true; });
    }
}
