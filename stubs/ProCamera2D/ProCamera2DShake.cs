// Stand-in for ProCamera2D's Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake: records each preset shaken (nothing moves).
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake instance;

        public static ProCamera2DShake Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2DShake>();
                return instance;
            }
        }

        public List<string> ShakenPresets = new List<string>();

        void Awake() { instance = this; }

        public void Shake(string presetName)
        {
            ShakenPresets.Add(presetName);
        }
    }
}
