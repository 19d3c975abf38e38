// Stand-in for Unity's Resources and TextAsset: text assets are read from Resources/<path>.txt|.csv in the game's output folder; prefabs and other assets load as blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { this.text = text ?? ""; bytes = Encoding.UTF8.GetBytes(this.text); }
        internal TextAsset(byte[] data) { bytes = data; text = Encoding.UTF8.GetString(data); }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterReset() { EngineHooks.reset += () => placeholders.Clear(); }

        // Folder the text assets are read from (the build copies src/Assets/Resources/** there).
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => LoadText(path) ?? Placeholder(path, typeof(GameObject));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset)) return LoadText(path);
            if (systemTypeInstance == typeof(Object)) return Load(path);
            return Placeholder(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // True for the GameObject placeholders handed out for prefabs (CORE's Instantiate activates clones of them).
        internal static bool IsPlaceholder(Object o)
        {
            if (ReferenceEquals(o, null)) return false;
            foreach (var v in placeholders.Values) if (ReferenceEquals(v, o)) return true;
            return false;
        }

        static TextAsset LoadText(string path)
        {
            foreach (var ext in new[] { ".txt", ".csv", ".bytes", ".json" })
            {
                string file = Path.Combine(root, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            string key = type.FullName + ":" + path;
            if (placeholders.TryGetValue(key, out var cached) && cached != null) return cached;
            Object made;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                var go = new GameObject(name);
                go.SetActive(false);           // a template: not found by Find, runs nothing
                Object.DontDestroyOnLoad(go);  // survives scene loads like an asset
                made = go;
            }
            else
            {
                made = (Object)Activator.CreateInstance(type);
                made.name = name;
            }
            placeholders[key] = made;
            return made;
        }
    }
}
