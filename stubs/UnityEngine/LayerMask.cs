// Stand-in for Unity's UnityEngine.LayerMask (engine not rebuilt here): an int bit mask of layers with a fixed layer-name table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        // Unity's built-in layers, then the game's own layers at the numbers its code tests
        // (9 = walls/platforms, 16 = jump-through platforms); the project's TagManager is not shipped.
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
            { 8, "Char" }, { 9, "Platform" }, { 10, "Enemy" }, { 16, "JumpThrough" },
        };

        public static string LayerToName(int layer) => names.TryGetValue(layer, out string n) ? n : "";

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> kv in names) if (kv.Value == layerName) return kv.Key;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
