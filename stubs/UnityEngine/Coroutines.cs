// Stand-in for Unity's coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, ..., Coroutine) and the engine's coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledTimeD + waitTime;
                if (Time.unscaledTimeD < until - Time.Eps) return true;
                until = -1; return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind;            // 0 next frame, 1 scaled seconds, 3 end of frame, 4 fixed update, 5 other coroutine
        internal double until;
        internal int afterFrame;
        internal Coroutine waitFor;
        internal Coroutine() { }
        internal void Stop() { done = true; }
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in all) if (c.owner == owner) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch { c.done = true; throw; }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                c.afterFrame = Time.frameCount;
                c.waitFor = null;
                switch (y)
                {
                    case null: c.kind = 0; return;
                    case WaitForSeconds w: c.kind = 1; c.until = Time.timeD + w.seconds; return;
                    case WaitForEndOfFrame _: c.kind = 3; return;
                    case WaitForFixedUpdate _: c.kind = 4; return;
                    case Coroutine other:
                        if (other.done) continue;
                        c.kind = 5; c.waitFor = other; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.kind = 0; return;
                }
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                if (ready(c)) Advance(c);
            }
            all.RemoveAll(c => c.done);
        }

        internal static void RunFrame()
        {
            Resume(c =>
                (c.kind == 0 && Time.frameCount > c.afterFrame) ||
                (c.kind == 1 && Time.frameCount > c.afterFrame && Time.timeD >= c.until - Time.Eps) ||
                (c.kind == 5 && c.waitFor.done));
        }
        internal static void RunEndOfFrame() { Resume(c => c.kind == 3); }
        internal static void RunFixed() { Resume(c => c.kind == 4); }
        internal static void Clear() { all.Clear(); }
    }

    internal static class Invokes
    {
        internal class Entry { internal MonoBehaviour owner; internal string name; internal double due; internal float rate; internal bool cancelled; }
        internal static List<Entry> list = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            list.Add(new Entry { owner = owner, name = name, due = Time.timeD + Math.Max(0f, time), rate = rate });
        }
        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in list) if (e.owner == owner && (name == null || e.name == name)) e.cancelled = true;
            list.RemoveAll(e => e.cancelled);
        }
        internal static void RunFrame()
        {
            foreach (Entry e in list.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner.destroyed) { e.cancelled = true; continue; }
                if (Time.timeD < e.due - Time.Eps) continue;
                if (e.rate > 0f) e.due += e.rate; else e.cancelled = true;
                var m = Engine.FindMessage(e.owner.GetType(), e.name, false);
                if (m == null) { Console.WriteLine("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called."); continue; }
                Engine.Call(m, e.owner, null);
            }
            list.RemoveAll(e => e.cancelled);
        }
        internal static void Clear() { list.Clear(); }
    }
}
