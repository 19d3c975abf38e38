// Stand-in for DOTween's (Demigiant) DG.Tweening.DOTween: the tween manager, ticked once per frame by the stand-in engine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        internal static System.Random shakeRandom = new System.Random(1234);

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            EngineHooks.tweenTick += Tick;
            EngineHooks.reset += () => { active.Clear(); shakeRandom = new System.Random(1234); };
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            Tween[] now = active.ToArray();
            foreach (Tween t in now)
                if (!t.killed) t.Update(dt);
            active.RemoveAll(t => t.killed);
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static Tweener Make(object target, float duration, Action startup, Action<float> apply, Func<float> distance)
        {
            return Add(new Tweener { target = target, duration = duration, startup = startup, apply = apply, distance = distance });
        }

        // Runs `action` on every live tween whose target (or the tween itself, for DOTween.Kill(id)) is `targetOrId`.
        internal static int ForTarget(object targetOrId, Func<Tween, bool> action)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (!t.killed && t.target != null && ReferenceEquals(t.target, targetOrId) && action(t)) n++;
            return n;
        }

        internal static float Lerp(float a, float b, float t) => t == 1f ? b : t == 0f ? a : a + (b - a) * t;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return Make(null, duration, () => start = getter(), e => setter(Lerp(start, endValue, e)), () => Math.Abs(endValue - start));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return Make(null, duration, () => start = getter(),
                e => setter(e == 1f ? endValue : (int)Math.Round(start + (double)(endValue - start) * e)), () => Math.Abs(endValue - start));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return ForTarget(targetOrId, t => { t.KillInternal(complete); return true; });
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (!t.killed) { t.KillInternal(complete); n++; }
            active.RemoveAll(t => t.killed);
            return n;
        }
    }
}
