using System.Collections.Generic;
using InControl;

public static class InputPlayerManager
{
	public class InputPlayerActions : PlayerActionSet
	{
		public PlayerAction Up;
		public PlayerAction Down;
		public PlayerAction Left;
		public PlayerAction Right;
		public PlayerAction Jump;
		public PlayerAction Attack;
		public PlayerAction Action;
		public PlayerAction Dash;
		public PlayerAction Submit;
		public PlayerAction Cancel;
		public PlayerAction Skip;
		public PlayerAction Pause;
		public PlayerAction Binding;
		public PlayerAction Patch;
		public PlayerAction Leaderboard;
		public PlayerAction LeftTab;
		public PlayerAction RightTab;
		public PlayerAction Tab1;
		public PlayerAction Tab2;
		public PlayerAction Tab3;
		public PlayerAction key1;
		public PlayerAction key2;
		public PlayerAction debugConsole;
		public PlayerAction debugGame9;
		public PlayerAction ResetSetting;
		public PlayerAction AutoHellbreak;
		public PlayerAction Vibration;

		public InputPlayerActions()
		{
			Up = CreatePlayerAction("Up");
			Down = CreatePlayerAction("Down");
			Left = CreatePlayerAction("Left");
			Right = CreatePlayerAction("Right");
			Jump = CreatePlayerAction("Jump");
			Attack = CreatePlayerAction("Attack");
			Action = CreatePlayerAction("Action");
			Dash = CreatePlayerAction("Dash");
			Submit = CreatePlayerAction("Submit");
			Cancel = CreatePlayerAction("Cancel");
			Skip = CreatePlayerAction("Skip");
			Pause = CreatePlayerAction("Pause");
			Binding = CreatePlayerAction("Binding");
			Patch = CreatePlayerAction("Patch");
			Leaderboard = CreatePlayerAction("Leaderboard");
			LeftTab = CreatePlayerAction("LeftTab");
			RightTab = CreatePlayerAction("RightTab");
			Tab1 = CreatePlayerAction("Tab1");
			Tab2 = CreatePlayerAction("Tab2");
			Tab3 = CreatePlayerAction("Tab3");
			key1 = CreatePlayerAction("key1");
			key2 = CreatePlayerAction("key2");
			debugConsole = CreatePlayerAction("debugConsole");
			debugGame9 = CreatePlayerAction("debugGame9");
			ResetSetting = CreatePlayerAction("ResetSetting");
			AutoHellbreak = CreatePlayerAction("AutoHellbreak");
			Vibration = CreatePlayerAction("Vibration");
			//a new key replaces the action's key (ControlOptions puts the fixed ones back); pad buttons may be shared
			ListenOptions.MaxAllowedBindingsPerType = 1;
			ListenOptions.AllowDuplicateBindingsPerSet = true;
		}

		public static InputPlayerActions CreateWithDefaultBindings()
		{
			InputPlayerActions a = new InputPlayerActions();

			a.Up.AddDefaultBinding(Key.UpArrow);
			a.Up.AddDefaultBinding(Key.W);
			a.Down.AddDefaultBinding(Key.DownArrow);
			a.Down.AddDefaultBinding(Key.S);
			a.Left.AddDefaultBinding(Key.LeftArrow);
			a.Left.AddDefaultBinding(Key.A);
			a.Right.AddDefaultBinding(Key.RightArrow);
			a.Right.AddDefaultBinding(Key.D);
			a.Jump.AddDefaultBinding(Key.Space);
			a.Attack.AddDefaultBinding(Key.J);
			a.Action.AddDefaultBinding(Key.K);
			a.Dash.AddDefaultBinding(Key.LeftShift);
			a.Pause.AddDefaultBinding(Key.Escape);
			a.Submit.AddDefaultBinding(Key.Return);
			a.Cancel.AddDefaultBinding(Key.Escape);
			a.Skip.AddDefaultBinding(Key.Return);
			a.Patch.AddDefaultBinding(Key.P);
			a.Leaderboard.AddDefaultBinding(Key.L);
			a.LeftTab.AddDefaultBinding(Key.Q);
			a.RightTab.AddDefaultBinding(Key.E);
			a.Tab1.AddDefaultBinding(Key.Key1);
			a.Tab2.AddDefaultBinding(Key.Key2);
			a.Tab3.AddDefaultBinding(Key.Key3);
			a.key1.AddDefaultBinding(Key.Key1);
			a.key2.AddDefaultBinding(Key.Key2);
			a.debugConsole.AddDefaultBinding(Key.Backquote);
			a.debugGame9.AddDefaultBinding(Key.Key9);
			a.ResetSetting.AddDefaultBinding(Key.R);
			a.AutoHellbreak.AddDefaultBinding(Key.Tab);
			a.Vibration.AddDefaultBinding(Key.V);

			a.Up.AddDefaultBinding(InputControlType.DPadUp);
			a.Up.AddDefaultBinding(InputControlType.LeftStickUp);
			a.Down.AddDefaultBinding(InputControlType.DPadDown);
			a.Down.AddDefaultBinding(InputControlType.LeftStickDown);
			a.Left.AddDefaultBinding(InputControlType.DPadLeft);
			a.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
			a.Right.AddDefaultBinding(InputControlType.DPadRight);
			a.Right.AddDefaultBinding(InputControlType.LeftStickRight);
			a.Submit.AddDefaultBinding(InputControlType.Action1);
			a.Cancel.AddDefaultBinding(InputControlType.Action2);
			a.Pause.AddDefaultBinding(InputControlType.Start);
			a.Skip.AddDefaultBinding(InputControlType.Start);
			a.LeftTab.AddDefaultBinding(InputControlType.LeftBumper);
			a.RightTab.AddDefaultBinding(InputControlType.RightBumper);
			a.ResetSetting.AddDefaultBinding(InputControlType.Action3);
			a.AutoHellbreak.AddDefaultBinding(InputControlType.RightTrigger);
			a.Vibration.AddDefaultBinding(InputControlType.LeftTrigger);
			a.SetControlType1();
			return a;
		}

		public void SetControlType1()
		{
			SetControlType(SaveDataGame.instance.optionData.controlGamepad0);
		}

		public void SetControlType2()
		{
			SetControlType(SaveDataGame.instance.optionData.controlGamepad1);
		}

		public void SetControlType3()
		{
			SetControlType(SaveDataGame.instance.optionData.controlGamepad2);
		}

		//gamepad buttons of Jump, Attack, Action and Dash from a preset (OptionData.controlGamepad0/1/2: [1]Jump [2]Attack [3]Action [4]Dash); keyboard keys stay
		void SetControlType(int[] preset)
		{
			PlayerAction[] arr = { Jump, Attack, Action, Dash };
			for (int i = 0; i < arr.Length; i++)
			{
				RemoveGamepad(arr[i]);
				arr[i].AddBinding(new DeviceBindingSource((InputControlType)preset[i + 1]));
			}
			RemoveGamepad(Binding);
		}

		void RemoveGamepad(PlayerAction playerAction)
		{
			List<BindingSource> list = new List<BindingSource>(playerAction.Bindings);
			foreach (BindingSource b in list)
			{
				if (b is DeviceBindingSource)
				{
					playerAction.RemoveBinding(b);
				}
			}
		}

		//after Load() of saved keys: the gamepad controls that are not rebindable come back
		public void AddDefaultGamepad()
		{
			Up.AddBinding(new DeviceBindingSource(InputControlType.DPadUp));
			Up.AddBinding(new DeviceBindingSource(InputControlType.LeftStickUp));
			Down.AddBinding(new DeviceBindingSource(InputControlType.DPadDown));
			Down.AddBinding(new DeviceBindingSource(InputControlType.LeftStickDown));
			Left.AddBinding(new DeviceBindingSource(InputControlType.DPadLeft));
			Left.AddBinding(new DeviceBindingSource(InputControlType.LeftStickLeft));
			Right.AddBinding(new DeviceBindingSource(InputControlType.DPadRight));
			Right.AddBinding(new DeviceBindingSource(InputControlType.LeftStickRight));
			Submit.AddBinding(new DeviceBindingSource(InputControlType.Action1));
			Cancel.AddBinding(new DeviceBindingSource(InputControlType.Action2));
			Pause.AddBinding(new DeviceBindingSource(InputControlType.Start));
			int type = SaveDataGame.instance.optionData.controlTypeGamepad;
			if (type == 1)
			{
				SetControlType2();
			}
			else if (type == 2)
			{
				SetControlType3();
			}
			else
			{
				SetControlType1();
			}
		}
	}
}
