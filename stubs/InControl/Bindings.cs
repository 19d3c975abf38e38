// Stand-in for InControl's binding sources (BindingSource, KeyBindingSource, DeviceBindingSource, KeyCombo):
// keys read UnityEngine.Input, device controls read the stand-in gamepad (EngineHost.IsButtonHeld).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace InControl
{
	public abstract class BindingSource : IEquatable<BindingSource>
	{
		public abstract string Name { get; }
		public abstract string DeviceName { get; }
		public abstract BindingSourceType BindingSourceType { get; }
		public PlayerAction BoundTo { get; internal set; }

		public abstract bool Equals(BindingSource other);
		public abstract override int GetHashCode();
		public override bool Equals(object obj) => obj is BindingSource b && Equals(b);
		public override string ToString() => Name;

		internal abstract bool IsHeld(InputDevice device);
		internal abstract string Serialize();

		internal static BindingSource Deserialize(string text)
		{
			if (text.StartsWith("K:"))
			{
				var keys = new List<Key>();
				foreach (var part in text.Substring(2).Split('+'))
					if (Enum.TryParse(part, out Key k)) keys.Add(k);
				return keys.Count > 0 ? new KeyBindingSource(keys.ToArray()) : null;
			}
			if (text.StartsWith("D:") && Enum.TryParse(text.Substring(2), out InputControlType c))
				return new DeviceBindingSource(c);
			return null;
		}

		public static bool operator ==(BindingSource a, BindingSource b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (a is null || b is null) return false;
			return a.BindingSourceType == b.BindingSourceType && a.Equals(b);
		}

		public static bool operator !=(BindingSource a, BindingSource b) => !(a == b);
	}

	public class KeyBindingSource : BindingSource
	{
		public KeyCombo Control { get; protected set; }

		public KeyBindingSource(KeyCombo keyCombo) { Control = keyCombo; }
		public KeyBindingSource(params Key[] keys) { Control = new KeyCombo(keys); }

		public override string Name => Control.ToString();
		public override string DeviceName => "Keyboard";
		public override BindingSourceType BindingSourceType => BindingSourceType.KeyBindingSource;
		public override bool Equals(BindingSource other) => other is KeyBindingSource k && Control.Equals(k.Control);
		public override int GetHashCode() => Control.GetHashCode();
		internal override bool IsHeld(InputDevice device) => Control.IsPressed;
		internal override string Serialize() => "K:" + Control.Serialize();
	}

	public class DeviceBindingSource : BindingSource
	{
		public InputControlType Control { get; protected set; }

		public DeviceBindingSource(InputControlType control) { Control = control; }

		public override string Name => Control.ToString();
		public override string DeviceName => BoundTo != null && BoundTo.Device != null ? BoundTo.Device.Name : "Controller";
		public override BindingSourceType BindingSourceType => BindingSourceType.DeviceBindingSource;
		public override bool Equals(BindingSource other) => other is DeviceBindingSource d && d.Control == Control;
		public override int GetHashCode() => Control.GetHashCode();
		internal override bool IsHeld(InputDevice device) => (device ?? InputManager.gamepad).GetControl(Control).IsPressed;
		internal override string Serialize() => "D:" + Control;
	}

	public struct KeyCombo : IEquatable<KeyCombo>
	{
		Key[] keys;

		public KeyCombo(params Key[] keys)
		{
			var list = new List<Key>();
			if (keys != null)
				foreach (var k in keys)
					if (k != Key.None && !list.Contains(k)) list.Add(k);
			this.keys = list.ToArray();
		}

		public int IncludeCount => keys == null ? 0 : keys.Length;
		public Key GetInclude(int index) => keys[index];

		public void AddInclude(Key key)
		{
			if (key == Key.None || Array.IndexOf(keys ?? Array.Empty<Key>(), key) >= 0) return;
			var list = new List<Key>(keys ?? Array.Empty<Key>()) { key };
			keys = list.ToArray();
		}

		public bool IsPressed
		{
			get
			{
				if (IncludeCount == 0) return false;
				foreach (var k in keys)
					if (!KeyInput.IsHeld(k)) return false;
				return true;
			}
		}

		public bool Equals(KeyCombo other)
		{
			if (IncludeCount != other.IncludeCount) return false;
			for (int i = 0; i < IncludeCount; i++)
				if (Array.IndexOf(other.keys, keys[i]) < 0) return false;
			return true;
		}

		public override bool Equals(object obj) => obj is KeyCombo k && Equals(k);

		public override int GetHashCode()
		{
			int h = 0;
			for (int i = 0; i < IncludeCount; i++) h ^= ((int)keys[i] + 1) * 397;
			return h;
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			for (int i = 0; i < IncludeCount; i++)
			{
				if (i > 0) sb.Append(" + ");
				sb.Append(KeyInput.NameOf(keys[i]));
			}
			return sb.ToString();
		}

		internal string Serialize() => string.Join("+", keys ?? Array.Empty<Key>());

		public static bool operator ==(KeyCombo a, KeyCombo b) => a.Equals(b);
		public static bool operator !=(KeyCombo a, KeyCombo b) => !a.Equals(b);
	}

	// Maps InControl keys to the stand-in engine's KeyCode (by name) and gives the display names.
	internal static class KeyInput
	{
		static readonly Dictionary<Key, KeyCode[]> codes = new Dictionary<Key, KeyCode[]>();

		static KeyCode[] Codes(params string[] names)
		{
			var list = new List<KeyCode>();
			foreach (var n in names)
				if (Enum.TryParse(n, out KeyCode c)) list.Add(c);
			return list.ToArray();
		}

		static KeyCode[] CodesOf(Key key)
		{
			if (codes.TryGetValue(key, out var found)) return found;
			string n = key.ToString();
			KeyCode[] r;
			switch (key)
			{
				case Key.Shift: r = Codes("LeftShift", "RightShift"); break;
				case Key.Alt: r = Codes("LeftAlt", "RightAlt"); break;
				case Key.Control: r = Codes("LeftControl", "RightControl"); break;
				case Key.Command: r = Codes("LeftCommand", "RightCommand"); break;
				case Key.Backquote: r = Codes("BackQuote"); break;
				case Key.PadEnter: r = Codes("KeypadEnter"); break;
				case Key.PadDivide: r = Codes("KeypadDivide"); break;
				case Key.PadMultiply: r = Codes("KeypadMultiply"); break;
				case Key.PadMinus: r = Codes("KeypadMinus"); break;
				case Key.PadPlus: r = Codes("KeypadPlus"); break;
				case Key.PadPeriod: r = Codes("KeypadPeriod"); break;
				case Key.PadEquals: r = Codes("KeypadEquals"); break;
				case Key.Equals: r = Codes("Equals"); break;
				case Key.Quote: r = Codes("Quote"); break;
				case Key.AltGr: r = Codes("AltGr"); break;
				default:
					if (n.Length == 4 && n.StartsWith("Key") && char.IsDigit(n[3])) r = Codes("Alpha" + n[3]);
					else if (n.Length == 4 && n.StartsWith("Pad") && char.IsDigit(n[3])) r = Codes("Keypad" + n[3]);
					else r = Codes(n);
					break;
			}
			codes[key] = r;
			return r;
		}

		internal static bool IsHeld(Key key)
		{
			foreach (var c in CodesOf(key))
				if (Input.GetKey(c) || Input.GetKeyDown(c)) return true;
			return false;
		}

		internal static string NameOf(Key key)
		{
			string n = key.ToString();
			if (n.Length == 4 && n.StartsWith("Key") && char.IsDigit(n[3])) return n.Substring(3);
			if (n.Length == 4 && n.StartsWith("Pad") && char.IsDigit(n[3])) return "Pad " + n[3];
			switch (key)
			{
				case Key.LeftArrow: return "Left Arrow";
				case Key.RightArrow: return "Right Arrow";
				case Key.UpArrow: return "Up Arrow";
				case Key.DownArrow: return "Down Arrow";
				case Key.LeftShift: return "Left Shift";
				case Key.RightShift: return "Right Shift";
				case Key.LeftAlt: return "Left Alt";
				case Key.RightAlt: return "Right Alt";
				case Key.LeftControl: return "Left Control";
				case Key.RightControl: return "Right Control";
				case Key.PageUp: return "Page Up";
				case Key.PageDown: return "Page Down";
				case Key.CapsLock: return "Caps Lock";
			}
			return n;
		}
	}
}
