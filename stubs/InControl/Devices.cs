// Stand-in for InControl's controls and devices (OneAxisInputControl, InputControl, InputDevice, InputManager):
// every device reads the stand-in gamepad (EngineHost.IsButtonHeld(controlName)); states are sampled once per frame.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
	public class OneAxisInputControl
	{
		bool thisState, lastState;
		float thisValue, lastValue;
		bool clearPending;

		public bool IsPressed { get { InputSampler.Sync(); return thisState; } }
		public bool WasPressed { get { InputSampler.Sync(); return thisState && !lastState; } }
		public bool WasReleased { get { InputSampler.Sync(); return !thisState && lastState; } }
		public bool HasChanged { get { InputSampler.Sync(); return thisState != lastState || thisValue != lastValue; } }
		public float Value { get { InputSampler.Sync(); return thisValue; } }
		public float LastValue { get { InputSampler.Sync(); return lastValue; } }
		public bool State => IsPressed;
		public bool LastState { get { InputSampler.Sync(); return lastState; } }

		public void ClearInputState()
		{
			thisState = lastState = false;
			thisValue = lastValue = 0f;
			clearPending = true;
		}

		internal void Commit(bool held, float value)
		{
			if (clearPending)
			{
				clearPending = false;
				lastState = held;
				lastValue = value;
			}
			else
			{
				lastState = thisState;
				lastValue = thisValue;
			}
			thisState = held;
			thisValue = value;
		}

		public static implicit operator bool(OneAxisInputControl control) => control is not null && control.IsPressed;
	}

	public class InputControl : OneAxisInputControl
	{
		public static readonly InputControl Null = new InputControl("None", InputControlType.None);

		public string Handle { get; protected set; }
		public InputControlType Target { get; protected set; }

		public InputControl(string handle, InputControlType target)
		{
			Handle = handle;
			Target = target;
		}
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None", false);

		internal static readonly InputControlType[] allControls = (InputControlType[])Enum.GetValues(typeof(InputControlType));

		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
		readonly bool readsPad;

		public string Name { get; protected set; }
		public string Meta { get; protected set; }
		public InputDeviceClass DeviceClass { get; protected set; } = InputDeviceClass.Controller;
		public InputDeviceStyle DeviceStyle { get; protected set; } = InputDeviceStyle.XboxOne;
		public bool IsAttached { get; internal set; }
		public bool IsActive => InputManager.ActiveDevice == this;

		// Stand-in record of the last vibration asked of the device (nothing shakes).
		public float vibrationLeft, vibrationRight;

		public InputDevice(string name) : this(name, true) { }

		InputDevice(string name, bool readsPad)
		{
			Name = name;
			Meta = name;
			this.readsPad = readsPad;
			if (!readsPad) return;
			foreach (var t in allControls)
				if (t != InputControlType.None) controls[t] = new InputControl(t.ToString(), t);
			InputSampler.devices.Add(this);
		}

		public InputControl GetControl(InputControlType controlType)
		{
			if (!readsPad) return InputControl.Null;
			return controls.TryGetValue(controlType, out var c) ? c : InputControl.Null;
		}

		public InputControl this[InputControlType controlType] => GetControl(controlType);

		public InputControl Action1 => GetControl(InputControlType.Action1);
		public InputControl Action2 => GetControl(InputControlType.Action2);
		public InputControl Action3 => GetControl(InputControlType.Action3);
		public InputControl Action4 => GetControl(InputControlType.Action4);
		public InputControl DPadUp => GetControl(InputControlType.DPadUp);
		public InputControl DPadDown => GetControl(InputControlType.DPadDown);
		public InputControl DPadLeft => GetControl(InputControlType.DPadLeft);
		public InputControl DPadRight => GetControl(InputControlType.DPadRight);
		public InputControl LeftBumper => GetControl(InputControlType.LeftBumper);
		public InputControl RightBumper => GetControl(InputControlType.RightBumper);
		public InputControl LeftTrigger => GetControl(InputControlType.LeftTrigger);
		public InputControl RightTrigger => GetControl(InputControlType.RightTrigger);
		public InputControl Command => GetControl(InputControlType.Command);

		public bool AnyButtonIsPressed
		{
			get
			{
				foreach (var c in controls.Values) if (c.IsPressed) return true;
				return false;
			}
		}

		public bool AnyButtonWasPressed
		{
			get
			{
				foreach (var c in controls.Values) if (c.WasPressed) return true;
				return false;
			}
		}

		public void Vibrate(float intensity) => Vibrate(intensity, intensity);

		public void Vibrate(float leftMotor, float rightMotor)
		{
			vibrationLeft = leftMotor;
			vibrationRight = rightMotor;
		}

		public void StopVibration() => Vibrate(0f, 0f);

		internal bool Sample()
		{
			bool any = false;
			foreach (var kv in controls)
			{
				bool held = EngineHost.IsButtonHeld(kv.Value.Handle);
				kv.Value.Commit(held, held ? 1f : 0f);
				any |= held;
			}
			return any;
		}

		public override string ToString() => Name;
	}

	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();
		static InputDevice activeDevice;

		// Stand-in: the one gamepad of the stand-in engine (EngineHost.PressButton/ReleaseButton).
		internal static InputDevice gamepad = new InputDevice("XInput Controller");

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;
		public static event Action<InputDevice> OnActiveDeviceChanged;

		public static ReadOnlyCollection<InputDevice> Devices => devices.AsReadOnly();
		public static bool Enabled { get; set; } = true;

		public static InputDevice ActiveDevice
		{
			get { InputSampler.Sync(); return activeDevice ?? InputDevice.Null; }
		}

		public static void AttachDevice(InputDevice device)
		{
			if (device == null || device == InputDevice.Null || devices.Contains(device)) return;
			devices.Add(device);
			device.IsAttached = true;
			OnDeviceAttached?.Invoke(device);
			if (activeDevice == null) SetActive(device);
		}

		public static void DetachDevice(InputDevice device)
		{
			if (device == null || !devices.Remove(device)) return;
			device.IsAttached = false;
			OnDeviceDetached?.Invoke(device);
			if (activeDevice == device) SetActive(devices.Count > 0 ? devices[devices.Count - 1] : null);
		}

		internal static void SetActive(InputDevice device)
		{
			if (activeDevice == device) return;
			activeDevice = device;
			OnActiveDeviceChanged?.Invoke(device ?? InputDevice.Null);
		}

		internal static void DeviceHadInput(InputDevice device)
		{
			if (activeDevice != null && activeDevice != gamepad && activeDevice.IsAttached) return;
			if (!device.IsAttached && device != gamepad) return;
			SetActive(device);
		}

		internal static void ResetState()
		{
			foreach (var d in devices) d.IsAttached = false;
			devices.Clear();
			activeDevice = null;
			OnDeviceAttached = null;
			OnDeviceDetached = null;
			OnActiveDeviceChanged = null;
			InputSampler.devices.Clear();
			gamepad = new InputDevice("XInput Controller");
		}
	}

	// Samples devices and action sets once per frame (lazily on first query in a frame, and from the frame loop).
	internal static class InputSampler
	{
		internal static readonly List<InputDevice> devices = new List<InputDevice>();
		internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();
		static int lastFrame = int.MinValue;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register()
		{
			EngineHooks.tweenTick += Sync;
			EngineHooks.reset += Reset;
		}

		internal static void Sync()
		{
			int frame = Time.frameCount;
			if (frame == lastFrame) return;
			lastFrame = frame;
			var pad = InputManager.gamepad;
			foreach (var d in devices.ToArray())
				if (d.Sample()) InputManager.DeviceHadInput(d);
			foreach (var s in sets.ToArray()) s.UpdateFrame();
		}

		static void Reset()
		{
			sets.Clear();
			lastFrame = int.MinValue;
			InputManager.ResetState();
		}
	}
}
