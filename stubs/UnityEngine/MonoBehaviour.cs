// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not rebuilt here): coroutines, Invoke by name, print; messages are called by EngineHost via reflection.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMessage(GetType(), methodName, true);
            if (m == null) { Console.WriteLine("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = Engine.Call(m, this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return r is IEnumerator e ? Coroutines.Start(this, e, methodName) : null;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in Coroutines.all.ToArray()) if (c.owner == this && c.root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutines.all.ToArray()) if (c.owner == this && c.methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.list.Any(i => i.owner == this && !i.cancelled); }
        public bool IsInvoking(string methodName) { return Invokes.list.Any(i => i.owner == this && !i.cancelled && i.name == methodName); }

        public static void print(object message) { Console.WriteLine(message); }
    }
}
