// Stand-in for Unity's UnityEngine.Input (engine not rebuilt here): reads keys and gamepad controls fed through EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        internal static bool lastGamepad;

        internal static void Press(KeyCode k)
        {
            if (held.Add(k)) down.Add(k);
            lastGamepad = k >= KeyCode.JoystickButton0;
        }
        internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void PressButton(string c) { if (buttons.Add(c)) buttonsDown.Add(c); lastGamepad = true; }
        internal static void ReleaseButton(string c) { if (buttons.Remove(c)) buttonsUp.Add(c); }
        internal static void EndFrame() { down.Clear(); up.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); }
        internal static void Reset() { held.Clear(); buttons.Clear(); EndFrame(); lastGamepad = false; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return held.Contains(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return down.Contains(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return up.Contains(KeyFromName(name)); }

        static KeyCode KeyFromName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
                case "`": return KeyCode.BackQuote;
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.StartsWith("joystick button ")) return KeyCode.JoystickButton0 + int.Parse(n.Substring(16));
            if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
            if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // Unity's default Input Manager buttons and axes.
        static readonly Dictionary<string, (KeyCode[] keys, string[] pads)> buttonMap = new Dictionary<string, (KeyCode[], string[])>
        {
            { "Submit", (new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space, KeyCode.JoystickButton0 }, new[] { "Action1" }) },
            { "Cancel", (new[] { KeyCode.Escape, KeyCode.JoystickButton1 }, new[] { "Action2" }) },
            { "Jump", (new[] { KeyCode.Space, KeyCode.JoystickButton3 }, new[] { "Action4" }) },
            { "Fire1", (new[] { KeyCode.LeftControl, KeyCode.Mouse0, KeyCode.JoystickButton0 }, new[] { "Action1" }) },
            { "Fire2", (new[] { KeyCode.LeftAlt, KeyCode.Mouse1, KeyCode.JoystickButton1 }, new[] { "Action2" }) },
            { "Fire3", (new[] { KeyCode.LeftShift, KeyCode.Mouse2, KeyCode.JoystickButton2 }, new[] { "Action3" }) },
        };
        static readonly Dictionary<string, (KeyCode[] neg, KeyCode[] pos, string[] negPad, string[] posPad)> axisMap = new Dictionary<string, (KeyCode[], KeyCode[], string[], string[])>
        {
            { "Horizontal", (new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { KeyCode.RightArrow, KeyCode.D }, new[] { "LeftStickLeft", "DPadLeft" }, new[] { "LeftStickRight", "DPadRight" }) },
            { "Vertical", (new[] { KeyCode.DownArrow, KeyCode.S }, new[] { KeyCode.UpArrow, KeyCode.W }, new[] { "LeftStickDown", "DPadDown" }, new[] { "LeftStickUp", "DPadUp" }) },
        };
        static bool Any(KeyCode[] keys, HashSet<KeyCode> set, string[] pads, HashSet<string> padSet)
        {
            foreach (KeyCode k in keys) if (set.Contains(k)) return true;
            foreach (string p in pads) if (padSet.Contains(p)) return true;
            return false;
        }
        static (KeyCode[] keys, string[] pads) Button(string name)
        {
            if (buttonMap.TryGetValue(name, out var b)) return b;
            throw new ArgumentException("Input Button " + name + " is not setup.");
        }
        public static bool GetButton(string buttonName) { var b = Button(buttonName); return Any(b.keys, held, b.pads, buttons); }
        public static bool GetButtonDown(string buttonName) { var b = Button(buttonName); return Any(b.keys, down, b.pads, buttonsDown); }
        public static bool GetButtonUp(string buttonName) { var b = Button(buttonName); return Any(b.keys, up, b.pads, buttonsUp); }
        public static float GetAxisRaw(string axisName)
        {
            if (!axisMap.TryGetValue(axisName, out var a)) throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            float v = 0f;
            if (Any(a.neg, held, a.negPad, buttons)) v -= 1f;
            if (Any(a.pos, held, a.posPad, buttons)) v += 1f;
            return v;
        }
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static bool anyKey { get { return held.Count > 0 || buttons.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0 || buttonsDown.Count > 0; } }
    }
}
