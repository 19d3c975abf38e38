// Stand-in for the Unity player loop (engine not rebuilt here): EngineHost (stand-in-only API) runs frames; Engine calls the MonoBehaviour messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHooks
    {
        public static Action<float> physicsStep;
        public static Action tweenTick;
        public static Action reset;
    }

    public static class EngineHost
    {
        public static bool lastInputWasGamepad { get { return Input.lastGamepad; } set { Input.lastGamepad = value; } }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }
        public static void RunSeconds(float seconds) { Step((int)Math.Ceiling(seconds * 60f - 1e-4)); }

        public static void Reset()
        {
            Engine.ResetAll();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            EngineHooks.reset?.Invoke();
        }

        public static void Press(KeyCode key) { Input.Press(key); }
        public static void Release(KeyCode key) { Input.Release(key); }
        public static void PressButton(string control) { Input.PressButton(control); }
        public static void ReleaseButton(string control) { Input.ReleaseButton(control); }
        public static bool IsButtonHeld(string control) { return Input.buttons.Contains(control); }
    }

    internal static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // ---- reflection ----
        internal static MethodInfo FindMessage(Type t, string name, bool allowParam)
        {
            var key = (t, name, allowParam);
            if (methods.TryGetValue(key, out var m)) return m;
            MethodInfo found = null, withParam = null;
            for (Type c = t; c != null && c != typeof(MonoBehaviour) && found == null; c = c.BaseType)
                foreach (MethodInfo mi in c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0) { found = mi; break; }
                    if (n == 1 && allowParam && withParam == null) withParam = mi;
                }
            return methods[key] = found ?? withParam;
        }
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) args = null;
            else
            {
                if (args == null) args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    if (args[i] == null && ps[i].ParameterType.IsValueType) args[i] = Activator.CreateInstance(ps[i].ParameterType);
            }
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        internal static object Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, false);
            return m == null ? null : Call(m, mb, null);
        }

        // ---- lifecycle ----
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (mb.enabledRaw && !mb.destroyed && !mb.onEnableCalled && mb.go.activeInHierarchy) Enable(mb);
        }
        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken) { Activate(mb); return; }
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Message(mb, "OnEnable");
            if (!mb.started && !mb.startQueued && !mb.destroyed) { mb.startQueued = true; startQueue.Add(mb); }
        }
        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Message(mb, "OnDisable");
        }
        static List<GameObject> ActiveSubtree(GameObject root)
        {
            var l = new List<GameObject>();
            void Walk(GameObject g)
            {
                l.Add(g);
                foreach (Transform ch in g.tr.children) if (ch.go.activeSelfRaw) Walk(ch.go);
            }
            Walk(root);
            return l;
        }
        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject g in ActiveSubtree(root))
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && g.activeInHierarchy) Activate(mb);
        }
        internal static void DeactivateTree(GameObject root, bool callbacks)
        {
            foreach (GameObject g in ActiveSubtree(root))
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        if (callbacks) Disable(mb);
                    }
                    else if (c is Collider2D col) Physics2D.switchedOff.Add(col);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, double due) { destroyQueue.Add(new KeyValuePair<Object, double>(o, due)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) DeactivateTree(g, true);
                var all = new List<GameObject>();
                void Walk(GameObject x) { all.Add(x); foreach (Transform ch in x.tr.children.ToArray()) Walk(ch.go); }
                Walk(g);
                foreach (GameObject x in all)
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
                if (g.destroyed) return;
                g.tr.parentRaw?.children.Remove(g.tr);
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.components) Forget(c);
                    Forget(x);
                }
                return;
            }
            if (o is Component comp)
            {
                if (comp is Transform) { Console.WriteLine("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp is MonoBehaviour mb)
                {
                    if (comp.go != null && comp.go.activeInHierarchy) Disable(mb);
                    Coroutines.StopAll(mb);
                    if (mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
                }
                comp.go?.components.Remove(comp);
                Forget(comp);
                return;
            }
            Forget(o);
        }
        static void Forget(Object o)
        {
            o.destroyed = true;
            Object.live.Remove(o.id);
            if (o is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
        }
        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.Where(p => p.Value <= Time.timeD + Time.Eps).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(p => p.Value <= Time.timeD + Time.Eps);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        // ---- frame ----
        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || !mb.enabledRaw || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    if (Message(mb, "Start") is IEnumerator e) Coroutines.Start(mb, e, "Start");
                }
            }
        }
        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.started || !mb.enabledRaw || !mb.go.activeInHierarchy) continue;
                MethodInfo m = FindMessage(mb.GetType(), name, false);
                if (m != null) Call(m, mb, null);
            }
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time.udt = Time.FrameLength;
            Time.dt = Time.FrameLength * Time.timeScale;
            Time.unscaledTimeD += Time.udt;
            Time.timeD += Time.dt;

            RunStarts();
            while (Time.fixedDeltaTime > 0f && Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + Time.Eps)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    CallAll("FixedUpdate");
                    EngineHooks.physicsStep?.Invoke(Time.fixedDeltaTime);
                    Coroutines.RunFixed();
                }
                finally { Time.inFixed = false; }
            }
            CallAll("Update");
            Coroutines.RunFrame();
            Invokes.RunFrame();
            EngineHooks.tweenTick?.Invoke();
            CallAll("LateUpdate");
            Coroutines.RunEndOfFrame();
            ProcessDestroys();
            SceneManager.ProcessPendingLoad();
            Input.EndFrame();
        }

        internal static void DestroyScene(Func<GameObject, bool> rootFilter)
        {
            foreach (GameObject g in Object.live.Values.OfType<GameObject>().ToArray())
                if (!g.destroyed && g.tr.parentRaw == null && rootFilter(g)) DestroyNow(g);
        }

        internal static void ResetAll()
        {
            destroyQueue.Clear();
            startQueue.Clear();
            foreach (GameObject g in Object.live.Values.OfType<GameObject>().ToArray())
            {
                if (g.destroyed || g.tr.parentRaw != null) continue;
                try { DestroyNow(g); } catch (Exception) { }
            }
            foreach (Object o in Object.live.Values.ToArray()) Forget(o);
            Object.live.Clear();
            behaviours.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
        }
    }
}
