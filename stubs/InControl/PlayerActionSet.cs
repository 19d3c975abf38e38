// Stand-in for InControl's PlayerActionSet: holds the actions, samples them once per frame, detects a new binding
// while an action listens (the next key or gamepad control pressed then released), Save()/Load() of the bindings as text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		readonly List<PlayerAction> actions = new List<PlayerAction>();
		internal PlayerAction listenWithAction;
		int listenPhase;
		KeyCombo listenKeys;
		InputControlType listenControl;

		public InputDevice Device { get; set; }
		public bool Enabled { get; set; } = true;
		public bool PreventInputWhileListeningForBinding { get; set; } = true;
		public BindingListenOptions ListenOptions { get; set; } = new BindingListenOptions();
		public BindingSourceType LastInputType { get; set; }
		public ReadOnlyCollection<PlayerAction> Actions => actions.AsReadOnly();
		public InputDevice ActiveDevice => Device ?? InputManager.ActiveDevice;
		public bool IsListeningForBinding => listenWithAction != null;

		protected PlayerActionSet()
		{
			InputSampler.sets.Add(this);
		}

		protected PlayerAction CreatePlayerAction(string name) => new PlayerAction(name, this);

		internal void AddPlayerAction(PlayerAction action)
		{
			foreach (var a in actions)
				if (a.Name == action.Name) throw new InvalidOperationException("Action '" + action.Name + "' already exists in this set.");
			actions.Add(action);
		}

		public PlayerAction GetPlayerActionByName(string actionName)
		{
			foreach (var a in actions) if (a.Name == actionName) return a;
			return null;
		}

		public void Destroy()
		{
			InputSampler.sets.Remove(this);
		}

		public void ClearInputState()
		{
			foreach (var a in actions) a.ClearInputState();
		}

		public void Reset()
		{
			foreach (var a in actions) a.ResetBindings();
		}

		public bool HasBinding(BindingSource binding)
		{
			foreach (var a in actions) if (a.HasBinding(binding)) return true;
			return false;
		}

		public void RemoveBinding(BindingSource binding)
		{
			foreach (var a in actions) a.RemoveBinding(binding);
		}

		public string Save()
		{
			var sb = new StringBuilder("InControlBindings 1\n");
			foreach (var a in actions)
			{
				sb.Append(a.Name);
				foreach (var b in a.AllBindings) sb.Append('|').Append(b.Serialize());
				sb.Append('\n');
			}
			return sb.ToString();
		}

		public void Load(string data)
		{
			if (string.IsNullOrEmpty(data)) return;
			var lines = data.Replace("\r", "").Split('\n');
			if (lines.Length == 0 || !lines[0].StartsWith("InControlBindings")) return;
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0) continue;
				var parts = lines[i].Split('|');
				var action = GetPlayerActionByName(parts[0]);
				if (action == null) continue;
				var list = new List<BindingSource>();
				for (int p = 1; p < parts.Length; p++)
				{
					var b = BindingSource.Deserialize(parts[p]);
					if (!(b is null)) list.Add(b);
				}
				action.TakeBindings(list);
			}
		}

		internal void StartListening(PlayerAction action)
		{
			if (listenWithAction != null && listenWithAction != action) listenWithAction.StopListeningForBinding();
			listenWithAction = action;
			listenPhase = 0;
			listenKeys = new KeyCombo();
		}

		internal void UpdateFrame()
		{
			foreach (var a in actions.ToArray()) a.UpdateFrame();
			if (listenWithAction != null) DetectBinding(listenWithAction);
		}

		void DetectBinding(PlayerAction action)
		{
			var options = action.ListenOptions ?? ListenOptions;
			var keysHeld = new KeyCombo();
			if (options.IncludeKeys)
			{
				foreach (Key k in Enum.GetValues(typeof(Key)))
				{
					if (k == Key.None || k == Key.Shift || k == Key.Alt || k == Key.Control || k == Key.Command) continue;
					if (KeyInput.IsHeld(k)) keysHeld.AddInclude(k);
				}
			}
			var controlHeld = InputControlType.None;
			if (options.IncludeControllers)
			{
				var device = Device ?? InputManager.gamepad;
				foreach (var t in InputDevice.allControls)
				{
					if (t != InputControlType.None && device.GetControl(t).IsPressed)
					{
						controlHeld = t;
						break;
					}
				}
			}
			bool anyHeld = keysHeld.IncludeCount > 0 || controlHeld != InputControlType.None;

			if (listenPhase == 0)
			{
				if (!anyHeld) listenPhase = 1;
				return;
			}
			if (listenPhase == 1)
			{
				if (keysHeld.IncludeCount > 0) { listenKeys = keysHeld; listenPhase = 2; }
				else if (controlHeld != InputControlType.None) { listenControl = controlHeld; listenPhase = 3; }
				return;
			}
			if (listenPhase == 2)
			{
				for (int i = 0; i < keysHeld.IncludeCount; i++) listenKeys.AddInclude(keysHeld.GetInclude(i));
				if (keysHeld.IncludeCount > 0) return;
			}
			else if (listenPhase == 3)
			{
				if (action.Device == null ? InputManager.gamepad.GetControl(listenControl).IsPressed : action.Device.GetControl(listenControl).IsPressed) return;
			}

			BindingSource binding = listenPhase == 2 ? new KeyBindingSource(listenKeys) : (BindingSource)new DeviceBindingSource(listenControl);
			listenPhase = 1;
			listenKeys = new KeyCombo();
			OnBindingFound(action, binding, options);
		}

		static int CountOfType(PlayerAction action, BindingSourceType type)
		{
			int n = 0;
			foreach (var b in action.Bindings) if (b.BindingSourceType == type) n++;
			return n;
		}

		static BindingSource FirstOfType(PlayerAction action, BindingSourceType type)
		{
			foreach (var b in action.Bindings) if (b.BindingSourceType == type) return b;
			return null;
		}

		void OnBindingFound(PlayerAction action, BindingSource binding, BindingListenOptions options)
		{
			if (options.OnBindingFound != null && !options.OnBindingFound(action, binding)) return;

			if (action.HasBinding(binding))
			{
				if (options.RejectRedundantBindings)
				{
					options.OnBindingRejected?.Invoke(action, binding, BindingSourceRejectionType.DuplicateBindingOnAction);
					return;
				}
				action.StopListeningForBinding();
				return;
			}

			if (options.UnsetDuplicateBindingsOnSet)
			{
				foreach (var a in actions)
					if (a != action) a.RemoveBinding(binding);
			}

			if (!options.AllowDuplicateBindingsPerSet && HasBinding(binding))
			{
				options.OnBindingRejected?.Invoke(action, binding, BindingSourceRejectionType.DuplicateBindingOnActionSet);
				return;
			}

			listenWithAction = null;
			var replace = options.ReplaceBinding;
			options.ReplaceBinding = null;
			if (!(replace is null) && action.HasBinding(replace))
			{
				action.ReplaceBinding(replace, binding);
			}
			else
			{
				if (options.MaxAllowedBindingsPerType > 0)
					while (CountOfType(action, binding.BindingSourceType) >= options.MaxAllowedBindingsPerType)
						action.RemoveBinding(FirstOfType(action, binding.BindingSourceType));
				else if (options.MaxAllowedBindings > 0)
					while (action.Bindings.Count >= options.MaxAllowedBindings) action.RemoveBindingAt(0);
				action.AddBinding(binding);
			}
			options.OnBindingAdded?.Invoke(action, binding);
			options.OnBindingEnded?.Invoke(action);
		}
	}
}
