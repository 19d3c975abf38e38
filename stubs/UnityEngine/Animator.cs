// Stand-in for Unity's Animator, AnimatorStateInfo and RuntimeAnimatorController: keeps parameters by name and the state last played; nothing animates (animation events are the driver's to call).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public int shortNameHash => Animator.StringToHash(stateName ?? "");
        public int fullPathHash => Animator.StringToHash("Base Layer." + (stateName ?? ""));
        public bool IsName(string name) => stateName != null && (name == stateName || name == "Base Layer." + stateName);
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public string currentState;               // state last played (layer 0)
        public float currentNormalizedTime;

        // Parameters live outside the instance fields so that an Instantiate clone (shallow field copy) starts with its own set.
        static readonly ConditionalWeakTable<Animator, Dictionary<string, object>> paramTable = new ConditionalWeakTable<Animator, Dictionary<string, object>>();
        static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
        Dictionary<string, object> Params => paramTable.GetValue(this, _ => new Dictionary<string, object>());

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            int hash = (int)~crc;
            lock (hashNames) hashNames[hash] = name;
            return hash;
        }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (currentState != stateName || !float.IsNegativeInfinity(normalizedTime))
                currentNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            currentState = stateName;
        }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            string name;
            lock (hashNames) if (!hashNames.TryGetValue(stateNameHash, out name)) name = "#" + stateNameHash;
            Play(name, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { stateName = currentState, normalizedTime = currentNormalizedTime };

        public void SetBool(string name, bool value) => Params[name] = value;
        public void SetFloat(string name, float value) => Params[name] = value;
        public void SetInteger(string name, int value) => Params[name] = value;
        public void SetTrigger(string name) => Params[name] = true;
        public void ResetTrigger(string name) => Params[name] = false;
        public bool GetBool(string name) => Params.TryGetValue(name, out var v) && v is bool b && b;
        public float GetFloat(string name) => Params.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public int GetInteger(string name) => Params.TryGetValue(name, out var v) && v is int i ? i : 0;
    }
}
