// Stand-in for DOTween's (Demigiant) DG.Tweening.Tween/Tweener/Sequence: a tween interpolates a value over the stand-in frame loop.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal bool speedBased, autoKill = true, playing = true, started, delayDone, completed, killed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal double elapsedDelay, position;
        internal TweenCallback onComplete, onUpdate, onStart, onStepComplete;
        // Set by the factory: capture start values, apply a progress value (0..1, +loop for Incremental), measure distance.
        internal Action startup;
        internal Action<float> apply;
        internal Func<float> distance;

        const double Epsilon = 1e-6;

        internal bool TargetGone => target is UnityEngine.Object uo && uo == null;

        internal void Update(float dt)
        {
            if (killed || completed || !playing) return;
            if (TargetGone) { Kill(); return; }
            double t = dt;
            if (!delayDone)
            {
                elapsedDelay += t;
                if (elapsedDelay + Epsilon < delay) return;
                t = Math.Max(0, elapsedDelay - delay);
                delayDone = true;
            }
            if (!started) { Startup(); if (killed) return; }
            position += t;
            while (duration <= 0 || position + Epsilon >= duration)
            {
                if (loops >= 0 && completedLoops + 1 >= loops)
                {
                    if (!ApplyAt(completedLoops, 1f)) return;
                    completedLoops++;
                    position = duration;
                    Finish();
                    return;
                }
                if (duration <= 0) break; // infinite loops of a zero-length tween: sit at the loop end
                if (!ApplyAt(completedLoops, 1f)) return;
                position -= duration;
                completedLoops++;
                onStepComplete?.Invoke();
                if (killed || !playing) return;
            }
            if (!ApplyAt(completedLoops, duration <= 0 ? 1f : (float)(position / duration))) return;
            onUpdate?.Invoke();
        }

        void Startup()
        {
            started = true;
            delayDone = true;
            startup?.Invoke();
            if (speedBased)
            {
                float speed = duration;
                float dist = distance != null ? distance() : 0f;
                duration = speed > 0 ? dist / speed : 0f;
            }
            onStart?.Invoke();
        }

        // Applies the value of loop `loop` at fraction `frac` of it; false when the tween was killed (target gone).
        bool ApplyAt(int loop, float frac)
        {
            float p = frac;
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) p = 1f - p;
            float e = Easing.Evaluate(ease, p);
            if (loopType == LoopType.Incremental) e += loop;
            try { apply?.Invoke(e); }
            catch (Exception ex)
            {
                if (!TargetGone) throw;
                UnityEngine.Debug.LogWarning("DOTween safe mode: tween killed because its target was destroyed (" + ex.Message + ")");
                Kill();
                return false;
            }
            return true;
        }

        void Finish()
        {
            completed = true;
            onUpdate?.Invoke();
            onStepComplete?.Invoke();
            onComplete?.Invoke();
            if (autoKill) Kill();
        }

        internal void Kill() { killed = true; }

        internal void KillInternal(bool complete)
        {
            if (killed) return;
            if (complete) CompleteInternal();
            killed = true;
        }

        internal bool CompleteInternal()
        {
            if (killed || completed || loops < 0) return false;
            if (TargetGone) { Kill(); return false; }
            if (!started) Startup();
            if (killed) return false;
            if (!ApplyAt(loops - 1, 1f)) return false;
            completedLoops = loops;
            position = duration;
            completed = true;
            onStepComplete?.Invoke();
            onComplete?.Invoke();
            if (autoKill) Kill();
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
    }

    public class Sequence : Tween
    {
        internal Sequence() { }
    }

    static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                default: return t * (2f - t); // OutQuad, DOTween's default ease
            }
        }
    }
}
