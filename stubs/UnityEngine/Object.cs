// Stand-in for Unity's UnityEngine.Object (engine not rebuilt here): null rule, deferred Destroy, Instantiate by reflection, Find*, registry of live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal static readonly SortedDictionary<int, Object> live = new SortedDictionary<int, Object>();
        internal readonly int id;
        internal bool destroyed;
        internal string objName = "";

        public Object()
        {
            id = ++nextId;
            live[id] = this;
        }

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objName; }
        internal virtual void SetName(string v) { objName = v; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            return o != null && this == o;
        }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // ---- destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, Time.timeD + Math.Max(0f, t));
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Console.WriteLine("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.dontDestroy = true;
        }

        // ---- find ----
        internal static bool IsFindable(Object o, bool includeInactive)
        {
            if (o.destroyed) return false;
            if (includeInactive) return true;
            if (o is GameObject g) return g.activeInHierarchy;
            if (o is Component c) return c.gameObject != null && c.gameObject.activeInHierarchy;
            return true;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in live.Values)
                if (type.IsInstanceOfType(o) && IsFindable(o, includeInactive)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T), false).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            return live.Values.Where(o => type.IsInstanceOfType(o) && IsFindable(o, includeInactive)).ToArray();
        }

        // ---- instantiate ----
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, false, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, false, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, position, rotation); }
    }

    // Clones GameObject hierarchies (and plain Objects) by reflection, re-pointing references into the cloned hierarchy.
    internal static class Cloner
    {
        static readonly object Keep = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> engineTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (Type c = t; c != null && c != typeof(object) && !engineTypes.Contains(c); c = c.BaseType)
                list.AddRange(c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[t] = list.ToArray();
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var map0 = new Dictionary<Object, Object>();
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map0[original] = copy;
                CopyFields(original, copy, map0);
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneGo(srcGo, map, pairs);
            foreach (var p in pairs) CopyComponent(p.Key, p.Value, map);
            root.name = srcGo.name + "(Clone)";
            if (Resources.IsPlaceholder(srcGo)) root.activeSelfRaw = true;   // blank prefab templates are kept inactive; their clones are live
            Transform rt = root.transform, st = srcGo.transform;
            if (parent != null) rt.SetParentRaw(parent);
            if (pos.HasValue)
            {
                rt.position = pos.Value; rt.rotation = rot.Value;
            }
            else if (parent != null && worldStays)
            {
                rt.position = st.position; rt.rotation = st.rotation;
            }
            if (root.activeInHierarchy) Engine.ActivateTree(root);
            if (original is GameObject) return root;
            return map[original];
        }

        static GameObject CloneGo(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.activeSelfRaw = src.activeSelf;
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component n = go.AddComponentRaw(c.GetType());
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in src.transform.children.ToArray())
            {
                GameObject cg = CloneGo(ch.gameObject, map, pairs);
                cg.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                dt.localPos = st.localPos; dt.localRot = st.localRot; dt.localScl = st.localScl;
                if (st is RectTransform sr && dt is RectTransform dr) dr.CopyFrom(sr);
                return;
            }
            if (src is Behaviour sb) ((Behaviour)dst).enabledRaw = sb.enabledRaw;
            CopyFields(src, dst, map);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, 0);
                if (v != Keep) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (depth > 8) return Keep;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Elem(a.GetValue(i), map, depth), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(Elem(e, map, depth));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                for (Type c = t; c != null && c != typeof(object); c = c.BaseType)
                    foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object fv = CopyValue(f.GetValue(v), map, depth + 1);
                        if (fv != Keep) f.SetValue(n, fv);
                    }
                return n;
            }
            return Keep;
        }

        static object Elem(object e, Dictionary<Object, Object> map, int depth)
        {
            object r = CopyValue(e, map, depth + 1);
            return r == Keep ? e : r;
        }
    }
}
