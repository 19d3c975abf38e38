// Stand-in for Unity's UnityEngine.GameObject (engine not rebuilt here): components, activation with lifecycle, tags, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfRaw = true;
        internal bool dontDestroy;
        internal Scene sceneRaw;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, components != null && components.Contains(typeof(RectTransform)))
        {
            foreach (Type t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            objName = name;
            sceneRaw = SceneManager.activeScene;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfRaw; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentRaw) if (!t.go.activeSelfRaw) return false;
                return !destroyed;
            }
        }
        public Scene scene { get { GameObject r = tr.root.go; return r.dontDestroy ? SceneManager.ddolScene : r.sceneRaw; } }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Engine.ActivateTree(this); else Engine.DeactivateTree(this, true);
        }

        public bool CompareTag(string t) { return tag == t; }

        // ---- components ----
        internal Component AddComponentRaw(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            return c;
        }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return tr;
            if (componentType == typeof(RectTransform))
            {
                if (tr is RectTransform) return tr;
                var rt = new RectTransform();
                rt.go = this;
                rt.TakeOver(tr);
                components[components.IndexOf(tr)] = rt;
                tr.destroyed = true; Object.live.Remove(tr.id);
                tr = rt;
                return rt;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = AddComponentRaw(componentType);
            if (c is MonoBehaviour) FillSerialized(c, 0);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Activate(mb);
            return c;
        }
        // As Unity's serializer does, a new script's serialized strings, arrays, Lists and [Serializable] classes are never null.
        static void FillSerialized(object o, int depth)
        {
            for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (depth < 7 && ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object v = Activator.CreateInstance(ft);
                        f.SetValue(o, v);
                        FillSerialized(v, depth + 1);
                    }
                }
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> Descendants(bool self, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            if (self) yield return this;
            foreach (Transform ch in tr.children.ToArray())
            {
                if (!includeInactive && !ch.go.activeSelfRaw) continue;
                foreach (GameObject g in ch.go.Descendants(true, includeInactive)) yield return g;
            }
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (GameObject g in Descendants(true, includeInactive)) { Component c = g.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Descendants(true, includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Descendants(true, includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parentRaw)
            {
                if (!t.go.activeInHierarchy) continue;
                Component c = t.go.GetComponent(type); if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }
        internal bool Deliver(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = Engine.FindMessage(c.GetType(), methodName, true);
                if (m == null) continue;
                any = true;
                Engine.Call(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return any;
        }

        // ---- find ----
        internal static IEnumerable<GameObject> All(bool includeInactive)
        {
            return Object.live.Values.OfType<GameObject>().Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy)).ToArray();
        }
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in All(false))
            {
                Transform t = g.tr;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parentRaw)
                    if (t == null || t.go.name != parts[i]) { ok = false; break; }
                if (ok && (!rooted || t == null)) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return All(false).FirstOrDefault(g => g.tag == tag); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return All(false).Where(g => g.tag == tag).ToArray(); }
    }
}
