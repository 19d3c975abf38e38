// Stand-in for Unity's UnityEngine.SceneManagement (engine not rebuilt here): LoadScene takes effect at the end of the frame, destroys non-persistent roots, raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal string sceneName;
        internal int index;
        internal int handle;
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return handle != 0; } }
        public bool IsValid() { return handle != 0; }
        public bool Equals(Scene other) { return handle == other.handle; }
        public override bool Equals(object o) { return o is Scene s && Equals(s); }
        public override int GetHashCode() { return handle; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
    }

    public static class SceneManager
    {
        static readonly List<string> buildOrder = new List<string>();
        static int nextHandle;
        internal static Scene activeScene = NewScene("");
        internal static Scene ddolScene = new Scene { sceneName = "DontDestroyOnLoad", index = -1, handle = -1 };
        static string pendingName;
        static LoadSceneMode pendingMode;
        static bool pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static int IndexOf(string name)
        {
            int i = buildOrder.IndexOf(name);
            if (i < 0) { buildOrder.Add(name); i = buildOrder.Count - 1; }
            return i;
        }
        static Scene NewScene(string name) { return new Scene { sceneName = name, index = IndexOf(name), handle = ++nextHandle }; }

        public static Scene GetActiveScene() { return activeScene; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending = true; pendingName = sceneName; pendingMode = mode;
        }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildOrder.Count) throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            LoadScene(buildOrder[sceneBuildIndex], mode);
        }

        internal static void ProcessPendingLoad()
        {
            if (!pending) return;
            pending = false;
            Scene next = NewScene(pendingName);
            if (pendingMode == LoadSceneMode.Single)
            {
                Engine.DestroyScene(g => !g.dontDestroy);
                activeScene = next;
            }
            sceneLoaded?.Invoke(next, pendingMode);
        }

        internal static void Reset()
        {
            pending = false;
            sceneLoaded = null;
            activeScene = NewScene("");
        }
    }
}
