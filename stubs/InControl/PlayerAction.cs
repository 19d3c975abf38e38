// Stand-in for InControl's PlayerAction and BindingListenOptions: an action is pressed while any of its bindings
// (keys or gamepad controls) is held; default bindings, listening for a new binding with the options' callbacks.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public class BindingListenOptions
	{
		public bool IncludeControllers = true;
		public bool IncludeNonStandardControls = true;
		public bool IncludeMouseButtons = false;
		public bool IncludeKeys = true;
		public bool IncludeModifiersAsFirstClassKeys = false;
		public uint MaxAllowedBindings = 0;
		public uint MaxAllowedBindingsPerType = 0;
		public bool AllowDuplicateBindingsPerSet = false;
		public bool UnsetDuplicateBindingsOnSet = false;
		public bool RejectRedundantBindings = false;
		public BindingSource ReplaceBinding = null;

		public Func<PlayerAction, BindingSource, bool> OnBindingFound = null;
		public Action<PlayerAction, BindingSource> OnBindingAdded = null;
		public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected = null;
		public Action<PlayerAction> OnBindingEnded = null;
	}

	public class PlayerAction : OneAxisInputControl
	{
		readonly List<BindingSource> defaultBindings = new List<BindingSource>();
		readonly List<BindingSource> regularBindings = new List<BindingSource>();

		public string Name { get; private set; }
		public PlayerActionSet Owner { get; private set; }
		public BindingListenOptions ListenOptions { get; set; }
		public BindingSourceType LastInputType { get; private set; }
		public ReadOnlyCollection<BindingSource> Bindings => regularBindings.AsReadOnly();
		public InputDevice Device => Owner.Device;
		public InputDevice ActiveDevice => Owner.ActiveDevice;
		public bool IsListeningForBinding => Owner.listenWithAction == this;

		public PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
			owner.AddPlayerAction(this);
		}

		public void AddDefaultBinding(params Key[] keys) => AddDefaultBinding(new KeyBindingSource(keys));
		public void AddDefaultBinding(KeyCombo keyCombo) => AddDefaultBinding(new KeyBindingSource(keyCombo));
		public void AddDefaultBinding(InputControlType control) => AddDefaultBinding(new DeviceBindingSource(control));

		public void AddDefaultBinding(BindingSource binding)
		{
			if (binding is null) return;
			if (!defaultBindings.Contains(binding)) defaultBindings.Add(binding);
			AddBinding(binding);
		}

		public bool AddBinding(BindingSource binding)
		{
			if (binding is null || regularBindings.Contains(binding)) return false;
			binding.BoundTo = this;
			regularBindings.Add(binding);
			return true;
		}

		public bool ReplaceBinding(BindingSource findBinding, BindingSource withBinding)
		{
			int i = regularBindings.IndexOf(findBinding);
			if (i < 0 || withBinding is null) return false;
			withBinding.BoundTo = this;
			regularBindings[i] = withBinding;
			return true;
		}

		public void RemoveBinding(BindingSource binding)
		{
			if (binding is null) return;
			regularBindings.RemoveAll(b => b == binding);
		}

		public void RemoveBindingAt(int index) => regularBindings.RemoveAt(index);

		public bool HasBinding(BindingSource binding) => !(binding is null) && regularBindings.Contains(binding);

		public void ClearBindings() => regularBindings.Clear();

		public void ResetBindings()
		{
			regularBindings.Clear();
			foreach (var b in defaultBindings) AddBinding(b);
		}

		public void ListenForBinding() => ListenForBindingReplacing(null);

		public void ListenForBindingReplacing(BindingSource binding)
		{
			(ListenOptions ?? Owner.ListenOptions).ReplaceBinding = binding;
			Owner.StartListening(this);
		}

		public void StopListeningForBinding()
		{
			if (!IsListeningForBinding) return;
			Owner.listenWithAction = null;
			(ListenOptions ?? Owner.ListenOptions).OnBindingEnded?.Invoke(this);
		}

		internal void UpdateFrame()
		{
			bool held = false;
			var type = BindingSourceType.None;
			if (Owner.Enabled && !(Owner.IsListeningForBinding && Owner.PreventInputWhileListeningForBinding))
			{
				var device = Owner.Device;
				foreach (var b in regularBindings)
				{
					if (b.IsHeld(device))
					{
						held = true;
						type = b.BindingSourceType;
						break;
					}
				}
			}
			Commit(held, held ? 1f : 0f);
			if (held && !heldLastFrame)
			{
				LastInputType = type;
				Owner.LastInputType = type;
			}
			heldLastFrame = held;
		}

		bool heldLastFrame;

		internal void TakeBindings(List<BindingSource> bindings)
		{
			regularBindings.Clear();
			foreach (var b in bindings) AddBinding(b);
		}

		internal IEnumerable<BindingSource> AllBindings => regularBindings;
	}
}
