/*
 * Runs the control remapping screen for gamepad and keyboard, opened from the main menu options or
 * from the in-game pause menu. Update moves a row cursor (selectUp) and, on gamepad, a control
 * type column (selectLeftRight). On Submit it starts an InControl listen for the selected row. The
 * callbacks installed by InitEvetKey finish that listen: OnBindingFound accepts or rejects the
 * input and updates the label or icon, and OnBindingAdded reapplies the gamepad control type or
 * rebuilds the keyboard defaults. Gamepad choices are stored as button ids in SaveDataGame's
 * controlGamepad0/1/2 arrays and drawn by playing animator states named from those ids.
 */
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlOptions : MonoBehaviour
{
	/// <summary>
	/// Single live instance. Awake destroys any later copy, and the binding callbacks read
	/// selectLeftRight through it.
	/// </summary>
	public static ControlOptions instance;

	/// <summary>
	/// Column index. On gamepad it is the control type 0, 1 or 2, and it picks which controlGamepad
	/// array and which SetControlType call apply. On keyboard, 0 picks the arrAction2 labels and
	/// any other value picks arrAction3.
	/// </summary>
	public int selectLeftRight;

	/// <summary>
	/// Selected row. Gamepad rows run 0 to 5 and index arrAction. Keyboard rows run 0 to 10 and map
	/// in order to Up, Down, Left, Right, Jump, Attack, Action, Dash, Pause, Submit and Cancel.
	/// </summary>
	public int selectUp;

	/// <summary>
	/// Gamepad row highlight; only its y position follows the selected arrAction entry.
	/// </summary>
	public GameObject selector;

	/// <summary>
	/// Keyboard highlight; it is moved to both the x and y of the selected label.
	/// </summary>
	public GameObject selector2;

	/// <summary>
	/// Shown in place of the selected gamepad icon while a button is awaited. While it is active,
	/// navigation and Submit are ignored.
	/// </summary>
	public GameObject bind;

	/// <summary>
	/// Set when a listen starts and cleared in OnBindingFound. It blocks navigation and a second
	/// Submit in between.
	/// </summary>
	public bool isBinding;

	/// <summary>
	/// Set together with isBinding, so OnBindingAdded does its follow-up work only for listens
	/// started by Update. Every OnBindingAdded call clears it.
	/// </summary>
	public bool isBindingProcess;

	/// <summary>
	/// Keyboard label text saved before it is replaced with "[?]". It is put back when the pressed
	/// key is rejected.
	/// </summary>
	public string tempKey;

	/// <summary>
	/// Frame countdown; Submit is ignored until it reaches 0. After a reset it is set to 60, so
	/// about 60 Update calls pass before Submit works again.
	/// </summary>
	public int ctrDelay;

	/// <summary>
	/// InitKeyboard rewrites this label to the localized Confirm term joined with txtSkip's text.
	/// </summary>
	public GameObject txtConfirm;

	public GameObject txtSkip;

	/// <summary>
	/// Reset confirmation dialog. When it is null, the whole reset path is skipped.
	/// </summary>
	public GameObject confirmReset;

	/// <summary>
	/// Three control type tabs. The tab at selectLeftRight plays TabDefault2 and the others play
	/// TabDefault.
	/// </summary>
	public System.Collections.Generic.List<GameObject> arrType = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Gamepad icons per row. Entries 1 to 4 show remappable buttons and entry 5 a fixed icon.
	/// </summary>
	public System.Collections.Generic.List<GameObject> arrAction = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Keyboard labels used when selectLeftRight is 0.
	/// </summary>
	public System.Collections.Generic.List<GameObject> arrAction2 = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Keyboard labels used when selectLeftRight is not 0.
	/// </summary>
	public System.Collections.Generic.List<GameObject> arrAction3 = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Keeps the first ControlOptions as instance and destroys the GameObject of any later one. Row
	/// and column both start at 0.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Object.Destroy(gameObject);
		}
		selectUp = 0;
		selectLeftRight = 0;
	}

	/// <summary>
	/// On gamepad, the saved control type is restored first so that later icon drawing uses that
	/// column. InitKey runs here only in expo builds. Then the labels are filled, the row is reset
	/// and the binding callbacks are installed.
	/// </summary>
	private void Start()
	{
		if (SaveDataGame.instance != null && InputGameManager.instance.deviceType == "Gamepad")
		{
			selectLeftRight = SaveDataGame.instance.optionData.controlTypeGamepad;
		}
		if (GlobalCfg.instance.expoBuildRelease)
		{
			InitKey();
		}
		InitKeyboard();
		selectUp = 0;
		InitEvetKey();
	}

	/// <summary>
	/// Installs InControl ListenOptions callbacks on the current action set. The reset path
	/// replaces InputGameManager.instance.action with a new set, so it calls this again to give the
	/// new set these callbacks too.
	/// </summary>
	private void InitEvetKey()
	{
		// The return value tells InControl whether to keep the found binding. A false return also
		// stops the listen, so nothing is added.
		InputGameManager.instance.action.ListenOptions.OnBindingFound = delegate(PlayerAction action, BindingSource binding)
		{
			Debug.Log("Found");
			bool isKnownButton = false;
			int buttonId = -1;
			bool accept = false;
			// Whatever is pressed on gamepad, the row icon comes back and the bind marker hides.
			// Only eight face, bumper and trigger controls map to a button id. Any other control
			// leaves buttonId at -1 and is rejected.
			if (InputGameManager.instance.deviceType == "Gamepad")
			{
				arrAction[selectUp].SetActive(true);
				bind.SetActive(false);
				if (binding == new DeviceBindingSource(InputControlType.Action1))
				{
					buttonId = 19;
					isKnownButton = true;
				}
				if (binding == new DeviceBindingSource(InputControlType.Action2))
				{
					buttonId = 20;
					isKnownButton = true;
				}
				if (binding == new DeviceBindingSource(InputControlType.Action3))
				{
					buttonId = 21;
					isKnownButton = true;
				}
				if (binding == new DeviceBindingSource(InputControlType.Action4))
				{
					buttonId = 22;
					isKnownButton = true;
				}
				if (binding == new DeviceBindingSource(InputControlType.LeftBumper))
				{
					buttonId = 17;
					isKnownButton = true;
				}
				if (binding == new DeviceBindingSource(InputControlType.RightBumper))
				{
					buttonId = 18;
					isKnownButton = true;
				}
				if (binding == new DeviceBindingSource(InputControlType.LeftTrigger))
				{
					buttonId = 15;
					isKnownButton = true;
				}
				if (binding == new DeviceBindingSource(InputControlType.RightTrigger))
				{
					buttonId = 16;
					isKnownButton = true;
				}
				// The gamepad remap itself lives in the controlGamepad arrays, so the InControl
				// binding is kept only for a known button.
				accept = isKnownButton;
				Debug.Log(accept);
				// Swap step. If another row from 1 to 4 of the active column already holds the
				// pressed id, that row takes the selected row's old id. Example: column 0 has row
				// 1 = 19 and row 2 = 21. Pressing Action1 (19) on row 2 sets row 1 to 21, then the
				// step below sets row 2 to 19. This must run before that assignment, while the old
				// id is still in place.
				for (int i = 1; i <= 4; i++)
				{
					if (selectUp == i)
					{
						continue;
					}
					if (selectLeftRight == 0 && SaveDataGame.instance.optionData.controlGamepad0[i] == buttonId)
					{
						SaveDataGame.instance.optionData.controlGamepad0[i] = SaveDataGame.instance.optionData.controlGamepad0[selectUp];
						arrAction[i].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad0[i]);
					}
					if (selectLeftRight == 1 && SaveDataGame.instance.optionData.controlGamepad1[i] == buttonId)
					{
						SaveDataGame.instance.optionData.controlGamepad1[i] = SaveDataGame.instance.optionData.controlGamepad1[selectUp];
						arrAction[i].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad1[i]);
					}
					if (selectLeftRight == 2 && SaveDataGame.instance.optionData.controlGamepad2[i] == buttonId)
					{
						SaveDataGame.instance.optionData.controlGamepad2[i] = SaveDataGame.instance.optionData.controlGamepad2[selectUp];
						arrAction[i].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad2[i]);
					}
				}
				// Stores the new id for the selected row and redraws its icon from the stored
				// value.
				if (isKnownButton)
				{
					if (selectLeftRight == 0)
					{
						SaveDataGame.instance.optionData.controlGamepad0[selectUp] = buttonId;
						arrAction[selectUp].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad0[selectUp]);
					}
					else if (selectLeftRight == 1)
					{
						SaveDataGame.instance.optionData.controlGamepad1[selectUp] = buttonId;
						arrAction[selectUp].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad1[selectUp]);
					}
					else
					{
						SaveDataGame.instance.optionData.controlGamepad2[selectUp] = buttonId;
						arrAction[selectUp].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad2[selectUp]);
					}
				}
				// For an unknown control, Select included, the stored id is unchanged and the icon
				// is redrawn from it.
				if (binding == new DeviceBindingSource(InputControlType.Select) || !isKnownButton)
				{
					if (selectLeftRight == 0)
					{
						arrAction[selectUp].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad0[selectUp]);
					}
					else if (selectLeftRight == 1)
					{
						arrAction[selectUp].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad1[selectUp]);
					}
					else
					{
						arrAction[selectUp].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad2[selectUp]);
					}
				}
			}
			else if (InputGameManager.instance.deviceType == "Keyboard")
			{
				// An arrow key is rejected unless pressed for its own direction row: UpArrow only
				// on row 0, DownArrow on row 1, LeftArrow on row 2, RightArrow on row 3. Any other
				// key is accepted.
				if (binding == new KeyBindingSource(new Key[1] { Key.UpArrow }) && selectUp != 0)
				{
					accept = false;
				}
				else if (binding == new KeyBindingSource(new Key[1] { Key.DownArrow }) && selectUp != 1)
				{
					accept = false;
				}
				else if (binding == new KeyBindingSource(new Key[1] { Key.LeftArrow }) && selectUp != 2)
				{
					accept = false;
				}
				else if (binding == new KeyBindingSource(new Key[1] { Key.RightArrow }) && selectUp != 3)
				{
					accept = false;
				}
				else
				{
					accept = true;
				}
				// Accepted keys show their binding name. Rejected ones restore the label text
				// saved in tempKey.
				if (accept)
				{
					if (selectLeftRight == 0)
					{
						arrAction2[selectUp].GetComponent<Text>().text = binding.Name;
					}
					else
					{
						arrAction3[selectUp].GetComponent<Text>().text = binding.Name;
					}
				}
				else if (selectLeftRight == 0)
				{
					arrAction2[selectUp].GetComponent<Text>().text = tempKey;
				}
				else
				{
					arrAction3[selectUp].GetComponent<Text>().text = tempKey;
				}
			}
			// Clearing isBinding here turns navigation back on whether or not the binding is kept.
			isBinding = false;
			if (!accept)
			{
				action.StopListeningForBinding();
			}
			return accept;
		};
		// Runs after InControl adds an accepted binding. The work happens only when the listen was
		// started by Update.
		InputGameManager.instance.action.ListenOptions.OnBindingAdded = delegate
		{
			if (isBindingProcess)
			{
				Debug.Log("Added");
				if (InputGameManager.instance.deviceType == "Gamepad")
				{
					// Reapplies the control type of the active column after a gamepad change.
					if (instance.selectLeftRight == 0)
					{
						InputGameManager.instance.action.SetControlType1();
					}
					else if (instance.selectLeftRight == 1)
					{
						InputGameManager.instance.action.SetControlType2();
					}
					else if (instance.selectLeftRight == 2)
					{
						InputGameManager.instance.action.SetControlType3();
					}
				}
				if (InputGameManager.instance.deviceType == "Keyboard")
				{
					// Labels are rebuilt first. Then the arrow, Return, Escape, Backquote, number,
					// L and Tab keys are added back as default bindings on their actions.
					InitKeyboard();
					InputGameManager.instance.action.Up.AddDefaultBinding(new Key[1] { Key.UpArrow });
					InputGameManager.instance.action.Down.AddDefaultBinding(new Key[1] { Key.DownArrow });
					InputGameManager.instance.action.Left.AddDefaultBinding(new Key[1] { Key.LeftArrow });
					InputGameManager.instance.action.Right.AddDefaultBinding(new Key[1] { Key.RightArrow });
					InputGameManager.instance.action.Submit.AddDefaultBinding(new Key[1] { Key.Return });
					InputGameManager.instance.action.Skip.AddDefaultBinding(new Key[1] { Key.Return });
					InputGameManager.instance.action.Cancel.AddDefaultBinding(new Key[1] { Key.Escape });
					InputGameManager.instance.action.Pause.AddDefaultBinding(new Key[1] { Key.Escape });
					InputGameManager.instance.action.debugConsole.AddDefaultBinding(new Key[1] { Key.Backquote });
					InputGameManager.instance.action.Tab1.AddDefaultBinding(new Key[1] { Key.Key1 });
					InputGameManager.instance.action.Tab2.AddDefaultBinding(new Key[1] { Key.Key2 });
					InputGameManager.instance.action.Tab3.AddDefaultBinding(new Key[1] { Key.Key3 });
					InputGameManager.instance.action.Leaderboard.AddDefaultBinding(new Key[1] { Key.L });
					InputGameManager.instance.action.AutoHellbreak.AddDefaultBinding(new Key[1] { Key.Tab });
					InputGameManager.instance.action.key1.AddDefaultBinding(new Key[1] { Key.Key1 });
					InputGameManager.instance.action.key2.AddDefaultBinding(new Key[1] { Key.Key2 });
				}
			}
			// Cleared in all cases, so a binding added outside this screen's listen skips the work
			// above.
			isBindingProcess = false;
		};
	}

	/// <summary>
	/// Refills the keyboard labels in column 0 from the live bindings, then sets the confirm text.
	/// Labels are filled only on keyboard outside expo builds. Expo builds also hide selector2 and
	/// the TxtPressChange object.
	/// </summary>
	public void InitKeyboard()
	{
		if (InputGameManager.instance.deviceType == "Keyboard" && !GlobalCfg.instance.expoBuildRelease)
		{
			// All 11 labels are cleared first, so an action with no matching key shows empty.
			// arrAction2 needs at least 11 entries.
			for (int i = 0; i <= 10; i++)
			{
				arrAction2[i].GetComponent<Text>().text = "";
			}
			// For each action, the last matching key binding in its list sets the label. Up, Down,
			// Left, Right, Submit and Cancel skip their fixed arrow, Return or Escape key, so the
			// label shows the extra key. Jump through Pause show any key binding.
			foreach (BindingSource binding in InputGameManager.instance.action.Up.Bindings)
			{
				if (binding is KeyBindingSource && binding != new KeyBindingSource(new Key[1] { Key.UpArrow }))
				{
					arrAction2[0].GetComponent<Text>().text = binding.Name;
				}
			}
			foreach (BindingSource binding2 in InputGameManager.instance.action.Down.Bindings)
			{
				if (binding2 is KeyBindingSource && binding2 != new KeyBindingSource(new Key[1] { Key.DownArrow }))
				{
					arrAction2[1].GetComponent<Text>().text = binding2.Name;
				}
			}
			foreach (BindingSource binding3 in InputGameManager.instance.action.Left.Bindings)
			{
				if (binding3 is KeyBindingSource && binding3 != new KeyBindingSource(new Key[1] { Key.LeftArrow }))
				{
					arrAction2[2].GetComponent<Text>().text = binding3.Name;
				}
			}
			foreach (BindingSource binding4 in InputGameManager.instance.action.Right.Bindings)
			{
				if (binding4 is KeyBindingSource && binding4 != new KeyBindingSource(new Key[1] { Key.RightArrow }))
				{
					arrAction2[3].GetComponent<Text>().text = binding4.Name;
				}
			}
			foreach (BindingSource binding5 in InputGameManager.instance.action.Jump.Bindings)
			{
				if (binding5 is KeyBindingSource)
				{
					arrAction2[4].GetComponent<Text>().text = binding5.Name;
				}
			}
			foreach (BindingSource binding6 in InputGameManager.instance.action.Attack.Bindings)
			{
				if (binding6 is KeyBindingSource)
				{
					arrAction2[5].GetComponent<Text>().text = binding6.Name;
				}
			}
			foreach (BindingSource binding7 in InputGameManager.instance.action.Action.Bindings)
			{
				if (binding7 is KeyBindingSource)
				{
					arrAction2[6].GetComponent<Text>().text = binding7.Name;
				}
			}
			foreach (BindingSource binding8 in InputGameManager.instance.action.Dash.Bindings)
			{
				if (binding8 is KeyBindingSource)
				{
					arrAction2[7].GetComponent<Text>().text = binding8.Name;
				}
			}
			foreach (BindingSource binding9 in InputGameManager.instance.action.Pause.Bindings)
			{
				if (binding9 is KeyBindingSource)
				{
					arrAction2[8].GetComponent<Text>().text = binding9.Name;
				}
			}
			foreach (BindingSource binding10 in InputGameManager.instance.action.Submit.Bindings)
			{
				if (binding10 is KeyBindingSource && binding10 != new KeyBindingSource(new Key[1] { Key.Return }))
				{
					arrAction2[9].GetComponent<Text>().text = binding10.Name;
				}
			}
			foreach (BindingSource binding11 in InputGameManager.instance.action.Cancel.Bindings)
			{
				if (binding11 is KeyBindingSource && binding11 != new KeyBindingSource(new Key[1] { Key.Escape }))
				{
					arrAction2[10].GetComponent<Text>().text = binding11.Name;
				}
			}
		}
		// Setting the localization term first fills the Text with the translated Confirm term.
		// txtSkip's current text is then appended after " / ". txtSkip must be set whenever
		// txtConfirm is.
		if (txtConfirm != null)
		{
			txtConfirm.GetComponent<I2.Loc.Localize>().SetTerm("Confirm");
			txtConfirm.GetComponent<Text>().text = txtConfirm.GetComponent<Text>().text + " / " + txtSkip.GetComponent<Text>().text;
		}
		// Outside expo builds, the hiding steps below are skipped.
		if (!GlobalCfg.instance.expoBuildRelease)
		{
			return;
		}
		if (selector2 != null)
		{
			selector2.SetActive(false);
		}
		if (GameObject.Find("TxtPressChange") != null)
		{
			GameObject.Find("TxtPressChange").SetActive(false);
		}
	}

	/// <summary>
	/// Draws gamepad icons and does nothing on keyboard. Expo builds show a fixed consoleInitial
	/// set and hide the control panel, gamepad info and selector. Otherwise rows 1 to 4 show the
	/// active column's saved ids, row 5 a fixed Btn101 state, and the bind marker is hidden.
	/// </summary>
	public void InitKey()
	{
		if (!(InputGameManager.instance.deviceType == "Gamepad"))
		{
			return;
		}
		if (GlobalCfg.instance.expoBuildRelease)
		{
			arrAction[1].GetComponent<Animator>().Play(GlobalCfg.instance.consoleInitial + "Btn19");
			arrAction[2].GetComponent<Animator>().Play(GlobalCfg.instance.consoleInitial + "Btn21");
			arrAction[3].GetComponent<Animator>().Play(GlobalCfg.instance.consoleInitial + "Btn22");
			arrAction[4].GetComponent<Animator>().Play(GlobalCfg.instance.consoleInitial + "Btn18");
			arrAction[5].GetComponent<Animator>().Play(GlobalCfg.instance.consoleInitial + "Btn101");
			if (GameObject.Find("PanelControl") != null)
			{
				GameObject.Find("PanelControl").SetActive(false);
			}
			if (GameObject.Find("InfoGamepad") != null)
			{
				GameObject.Find("InfoGamepad").SetActive(false);
			}
			if (selector != null)
			{
				selector.SetActive(false);
			}
		}
		else
		{
			if (SaveDataGame.instance != null && SaveDataGame.instance.optionData != null)
			{
				// The state name is gamepadInitial + "Btn" + id. For example, id 19 in row 1 of
				// column 0 plays gamepadInitial + "Btn19".
				for (int i = 1; i <= 4; i++)
				{
					if (selectLeftRight == 0)
					{
						arrAction[i].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad0[i]);
					}
					else if (selectLeftRight == 1)
					{
						arrAction[i].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad1[i]);
					}
					else
					{
						arrAction[i].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn" + SaveDataGame.instance.optionData.controlGamepad2[i]);
					}
				}
				arrAction[5].GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + "Btn101");
			}
			// Hidden even when save data is missing, so the icons are not covered.
			bind.SetActive(false);
		}
	}

	private void Update()
	{
		// Counts down once per frame and stops at 0.
		if (ctrDelay > 0)
		{
			ctrDelay--;
		}
		// inControlPanel means a gamepad or keyboard control panel is open, in the main menu
		// options or the in-game pause. navigationLocked turns off row and column moves in expo
		// builds, or while the main menu reset confirm is open.
		bool inControlPanel = false;
		bool navigationLocked = false;
		if (GlobalCfg.instance.expoBuildRelease)
		{
			navigationLocked = true;
		}
		if (SceneManager.GetActiveScene().name == "Scene_MainMenu")
		{
			if (MainMenuManager.instance.panelOptions.activeSelf)
			{
				if (MainMenuManager.instance.panelControlGamepad.activeSelf || MainMenuManager.instance.panelControlKeyboard.activeSelf)
				{
					inControlPanel = true;
				}
				if (GameOptions.instance.confirmReset.activeSelf)
				{
					navigationLocked = true;
				}
			}
		}
		else if (SceneManager.GetActiveScene().name == "Scene_InGame1" || SceneManager.GetActiveScene().name == "Scene_InGame2" || SceneManager.GetActiveScene().name == "Scene_InGame3")
		{
			if (PauseManager.instance.controlKeyboard.activeSelf || PauseManager.instance.controlGamepad.activeSelf)
			{
				inControlPanel = true;
			}
		}
		if (inControlPanel)
		{
			// Row and column moves work only when no listen is pending and navigation is not
			// locked.
			if (!bind.activeSelf && !isBinding && !navigationLocked)
			{
				if (InputGameManager.instance.action.Up.WasPressed)
				{
					// Row moves stop at 0, and at 5 on gamepad or 10 on keyboard. The matching
					// selector follows the new row, and the sound plays only when the row changes.
					if (selectUp > 0)
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
						selectUp--;
						if (InputGameManager.instance.deviceType == "Gamepad")
						{
							selector.gameObject.transform.position = new Vector2(selector.gameObject.transform.position.x, arrAction[selectUp].transform.position.y);
						}
						else if (selectLeftRight == 0)
						{
							selector2.gameObject.transform.position = new Vector2(arrAction2[selectUp].transform.position.x, arrAction2[selectUp].transform.position.y);
						}
						else
						{
							selector2.gameObject.transform.position = new Vector2(arrAction3[selectUp].transform.position.x, arrAction3[selectUp].transform.position.y);
						}
					}
				}
				else if (InputGameManager.instance.action.Down.WasPressed)
				{
					if ((selectUp < 5 && InputGameManager.instance.deviceType == "Gamepad") || (selectUp < 10 && InputGameManager.instance.deviceType == "Keyboard"))
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
						selectUp++;
						if (InputGameManager.instance.deviceType == "Gamepad")
						{
							selector.gameObject.transform.position = new Vector2(selector.gameObject.transform.position.x, arrAction[selectUp].transform.position.y);
						}
						else if (selectLeftRight == 0)
						{
							selector2.gameObject.transform.position = new Vector2(arrAction2[selectUp].transform.position.x, arrAction2[selectUp].transform.position.y);
						}
						else
						{
							selector2.gameObject.transform.position = new Vector2(arrAction3[selectUp].transform.position.x, arrAction3[selectUp].transform.position.y);
						}
					}
				}
				else if (InputGameManager.instance.deviceType == "Gamepad")
				{
					// Left and Right change the gamepad control type within 0 to 2. Even at a
					// limit, the tabs are redrawn, the type is saved, the icons are redrawn and
					// the control type is reapplied.
					if (InputGameManager.instance.action.Left.WasPressed)
					{
						if (selectLeftRight > 0)
						{
							SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
							selectLeftRight--;
						}
						for (int i = 0; i < 3; i++)
						{
							if (i == selectLeftRight)
							{
								arrType[i].GetComponent<Animator>().Play("TabDefault2");
							}
							else
							{
								arrType[i].GetComponent<Animator>().Play("TabDefault");
							}
						}
						SaveDataGame.instance.optionData.controlTypeGamepad = selectLeftRight;
						InitKey();
						if (instance.selectLeftRight == 0)
						{
							InputGameManager.instance.action.SetControlType1();
						}
						else if (instance.selectLeftRight == 1)
						{
							InputGameManager.instance.action.SetControlType2();
						}
						else if (instance.selectLeftRight == 2)
						{
							InputGameManager.instance.action.SetControlType3();
						}
					}
					else if (InputGameManager.instance.action.Right.WasPressed)
					{
						if (selectLeftRight < 2)
						{
							SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
							selectLeftRight++;
						}
						for (int j = 0; j < 3; j++)
						{
							if (j == selectLeftRight)
							{
								arrType[j].GetComponent<Animator>().Play("TabDefault2");
							}
							else
							{
								arrType[j].GetComponent<Animator>().Play("TabDefault");
							}
						}
						SaveDataGame.instance.optionData.controlTypeGamepad = selectLeftRight;
						InitKey();
						if (instance.selectLeftRight == 0)
						{
							InputGameManager.instance.action.SetControlType1();
						}
						else if (instance.selectLeftRight == 1)
						{
							InputGameManager.instance.action.SetControlType2();
						}
						else if (instance.selectLeftRight == 2)
						{
							InputGameManager.instance.action.SetControlType3();
						}
					}
				}
			}
			// This block ignores navigationLocked. ResetSetting opens the dialog and Cancel closes
			// it.
			if (confirmReset != null)
			{
				if (!confirmReset.activeSelf)
				{
					if (InputGameManager.instance.action.ResetSetting.WasPressed)
					{
						confirmReset.SetActive(true);
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
					}
				}
				else if (confirmReset.activeSelf && InputGameManager.instance.action.Cancel.WasPressed)
				{
					confirmReset.SetActive(false);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"));
				}
			}
			// With the delay expired, Submit either confirms a pending reset or starts a listen on
			// the selected row.
			if (InputGameManager.instance.action.Submit.WasPressed && ctrDelay <= 0)
			{
				bool didReset = false;
				if (!bind.activeSelf && !isBinding)
				{
					if (confirmReset != null)
					{
						if (confirmReset.activeSelf)
						{
							// Confirmed reset. It clears the saved type and saveControl, and
							// replaces the action set with default bindings. It then writes
							// default ids for rows 1 to 5 of all three columns and redraws.
							// Finally it saves, installs the callbacks on the new set, and blocks
							// Submit for 60 frames.
							SaveDataGame.instance.optionData.controlTypeGamepad = 0;
							SaveDataGame.instance.optionData.saveControl = "";
							didReset = true;
							confirmReset.SetActive(false);
							InputGameManager.instance.action = InputPlayerManager.InputPlayerActions.CreateWithDefaultBindings();
							SaveDataGame.instance.optionData.controlGamepad0[1] = 19;
							SaveDataGame.instance.optionData.controlGamepad0[2] = 21;
							SaveDataGame.instance.optionData.controlGamepad0[3] = 22;
							SaveDataGame.instance.optionData.controlGamepad0[4] = 18;
							SaveDataGame.instance.optionData.controlGamepad0[5] = 101;
							SaveDataGame.instance.optionData.controlGamepad1[1] = 20;
							SaveDataGame.instance.optionData.controlGamepad1[2] = 19;
							SaveDataGame.instance.optionData.controlGamepad1[3] = 22;
							SaveDataGame.instance.optionData.controlGamepad1[4] = 18;
							SaveDataGame.instance.optionData.controlGamepad1[5] = 101;
							SaveDataGame.instance.optionData.controlGamepad2[1] = 21;
							SaveDataGame.instance.optionData.controlGamepad2[2] = 19;
							SaveDataGame.instance.optionData.controlGamepad2[3] = 22;
							SaveDataGame.instance.optionData.controlGamepad2[4] = 18;
							SaveDataGame.instance.optionData.controlGamepad2[5] = 101;
							if (InputGameManager.instance.deviceType == "Keyboard")
							{
								InitKeyboard();
							}
							else if (InputGameManager.instance.deviceType == "Gamepad")
							{
								selectLeftRight = SaveDataGame.instance.optionData.controlTypeGamepad;
								arrType[instance.selectLeftRight].GetComponent<Animator>().Play("TabDefault2");
								InitKey();
							}
							ctrDelay = 60;
							SaveDataGame.instance.SaveOptionData();
							InitEvetKey();
						}
						else
						{
							didReset = false;
						}
					}
					else
					{
						didReset = false;
					}
					// && binds before ||, so this reads as (gamepad and row not 0 or 5) or
					// keyboard. Gamepad rows 0 and 5 cannot be rebound, but every keyboard row
					// can. didReset stops the Submit that confirmed a reset from also starting a
					// listen.
					if (selectUp != 0 && selectUp != 5 && InputGameManager.instance.deviceType == "Gamepad" || InputGameManager.instance.deviceType == "Keyboard")
					{
						if (!didReset)
						{
							isBinding = true;
							isBindingProcess = true;
							// Saves the current label in tempKey and shows "[?]" until
							// OnBindingFound runs. selectUp then picks which action listens.
							if (InputGameManager.instance.deviceType == "Keyboard")
							{
								SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
								if (selectLeftRight == 0)
								{
									tempKey = arrAction2[selectUp].GetComponent<Text>().text;
									arrAction2[selectUp].GetComponent<Text>().text = "[?]";
								}
								else
								{
									tempKey = arrAction3[selectUp].GetComponent<Text>().text;
									arrAction3[selectUp].GetComponent<Text>().text = "[?]";
								}
								if (selectUp == 0)
								{
									InputGameManager.instance.action.Up.ListenForBinding();
								}
								if (selectUp == 1)
								{
									InputGameManager.instance.action.Down.ListenForBinding();
								}
								if (selectUp == 2)
								{
									InputGameManager.instance.action.Left.ListenForBinding();
								}
								if (selectUp == 3)
								{
									InputGameManager.instance.action.Right.ListenForBinding();
								}
								if (selectUp == 4)
								{
									InputGameManager.instance.action.Jump.ListenForBinding();
								}
								if (selectUp == 5)
								{
									InputGameManager.instance.action.Attack.ListenForBinding();
								}
								if (selectUp == 6)
								{
									InputGameManager.instance.action.Action.ListenForBinding();
								}
								if (selectUp == 7)
								{
									InputGameManager.instance.action.Dash.ListenForBinding();
								}
								if (selectUp == 8)
								{
									InputGameManager.instance.action.Pause.ListenForBinding();
								}
								if (selectUp == 9)
								{
									InputGameManager.instance.action.Submit.ListenForBinding();
								}
								if (selectUp == 10)
								{
									InputGameManager.instance.action.Cancel.ListenForBinding();
								}
							}
							else if (InputGameManager.instance.deviceType == "Gamepad")
							{
								// Gamepad listens on the shared Binding action. The bind marker
								// takes the row icon's place, and OnBindingFound turns the pressed
								// button into an id.
								SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
								arrAction[selectUp].SetActive(false);
								bind.SetActive(true);
								bind.transform.position = arrAction[selectUp].transform.position;
								InputGameManager.instance.action.Binding.ListenForBinding();
							}
						}
					}
				}
			}
		}
		// In game scenes, Cancel closes both pause control panels, clears the action set's input
		// state and saves the option data.
		if (SceneManager.GetActiveScene().name == "Scene_InGame1" || SceneManager.GetActiveScene().name == "Scene_InGame2" || SceneManager.GetActiveScene().name == "Scene_InGame3")
		{
			if (PauseManager.instance.controlKeyboard.activeSelf || PauseManager.instance.controlGamepad.activeSelf)
			{
				if (InputGameManager.instance.action.Cancel.WasPressed)
				{
					InputGameManager.instance.action.ClearInputState();
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"));
					PauseManager.instance.controlKeyboard.SetActive(false);
					PauseManager.instance.controlGamepad.SetActive(false);
					SaveDataGame.instance.SaveOptionData();
				}
			}
		}
	}
}
