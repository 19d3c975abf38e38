/*
 * Runs the in-game pause menu. Pausing and resuming work by setting Time.timeScale and
 * InGameManager.isPaused, and Update reads input each frame to drive an eight-row menu. The row is
 * held in selectUp (0 to 7) and the position inside a row in selectLeft. DisableButton removes the
 * old row's highlight before either value changes, and SelectButton highlights the new row
 * afterwards, so the two calls must stay in that order. OnPauseGame rebuilds every widget from
 * saved options and game state each time the menu opens. OnResumeGame saves the options and
 * restores normal time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;
using DG.Tweening;
using InControl;

/// <summary>
/// A single live instance is kept in the static instance field, which the device event handlers and
/// other scripts use to reach it.
/// </summary>
public class PauseManager : MonoBehaviour
{
	/// <summary>
	/// Chooses the layout of row 0 by mode and subscribes to the InControl device events. In
	/// challenge mode row 0 is split into Resume (selectLeft 0) and Restart (selectLeft 1), and the
	/// plain arrBtnSelect[0] button is hidden. Otherwise only that single button is shown. The
	/// confirm panel always starts closed.
	/// </summary>
	private void Start()
	{
		this.panelConfirm.SetActive(false);
		if (GlobalCfg.instance.isChallenge)
		{
			this.btnRestart.SetActive(true);
			this.btnResume.SetActive(true);
			this.arrBtnSelect[0].SetActive(false);
		}
		else
		{
			this.btnRestart.SetActive(false);
			this.btnResume.SetActive(false);
			this.arrBtnSelect[0].SetActive(true);
		}
		// The handlers are anonymous and reach the menu through the static instance rather than
		// this, checking it for null first. Plugging in a device opens the pause menu only when no
		// controls panel is open, isPlayScene is false and the delayPause timer is not running.
		InputManager.OnDeviceAttached += delegate(InputDevice inputDevice)
		{
			if (PauseManager.instance != null && !PauseManager.instance.controlGamepad.activeSelf && !PauseManager.instance.controlKeyboard.activeSelf && !InGameManager.instance.isPlayScene && !PauseManager.instance.duration.IsRunning("delayPause"))
			{
				if (!InGameManager.instance.isPaused)
				{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("button"), 0f);
					PauseManager.instance.OnPauseGame(false);
					Debug.Log("OnDeviceAttached");
				}
				// An XInput controller also switches deviceType to Gamepad, which picks the
				// gamepad prompts and shows the vibration toggle. This check runs whether or not
				// the game was already paused.
				if (inputDevice.Name == "XInput Controller")
				{
					InputGameManager.instance.deviceType = "Gamepad";
				}
			}
		};
		// Unplugging a device opens the menu under the same conditions. It does nothing when the
		// game is already paused, and it never changes deviceType.
		InputManager.OnDeviceDetached += delegate(InputDevice inputDevice)
		{
			if (PauseManager.instance != null && PauseManager.instance.controlGamepad != null && !PauseManager.instance.controlGamepad.activeSelf && !PauseManager.instance.controlKeyboard.activeSelf && !InGameManager.instance.isPlayScene && !PauseManager.instance.duration.IsRunning("delayPause") && !InGameManager.instance.isPaused)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("button"), 0f);
				PauseManager.instance.OnPauseGame(false);
				Debug.Log("OnDeviceDetached");
			}
		};
	}

	/// <summary>
	/// Caches the DurationObj on this object and starts a one-second delayPause timer, which the
	/// device handlers check before pausing. The instance is then registered for static access.
	/// </summary>
	private void Awake()
	{
		this.duration = base.GetComponent<DurationObj>();
		if (this.duration != null)
		{
			this.duration.AddDuration("delayPause", 1f);
		}
		if (base.gameObject.activeSelf)
		{
			PauseManager.instance = this;
			return;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Handles all pause-menu input once per frame, in priority order. An open console blocks
	/// everything, and an open confirm panel consumes input and returns. Pause toggling comes next,
	/// then row navigation and per-row left/right actions while paused. Update still runs while
	/// Time.timeScale is 0, so the menu stays responsive while the game is frozen.
	/// </summary>
	private void Update()
	{
		if (UIManager.instance.panelConsole.activeSelf)
		{
			return;
		}
		// The quit confirm panel owns input while it is open: Cancel closes it and Submit leaves
		// the run.
		if (this.panelConfirm.activeSelf)
		{
			if (InputGameManager.instance.action.Cancel.WasPressed)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"), 0f);
				this.panelConfirm.SetActive(false);
			}
			if (InputGameManager.instance.action.Submit.WasPressed)
			{
				// Time scale is global and survives a scene load, so it is set back to 1 before
				// leaving; otherwise the next scene would start frozen. The run's manager
				// singletons are destroyed so the loaded menu scene starts without them.
				Time.timeScale = 1f;
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"), 0f);
				if (GameManager.instance != null)
				{
					UnityEngine.Object.Destroy(GameManager.instance.gameObject);
				}
				if (PowerUpManager.instance != null)
				{
					UnityEngine.Object.Destroy(PowerUpManager.instance.gameObject);
				}
				if (TalentManager.instance != null)
				{
					UnityEngine.Object.Destroy(TalentManager.instance.gameObject);
				}
				if (GlobalGameManager.instance != null)
				{
					UnityEngine.Object.Destroy(GlobalGameManager.instance.gameObject);
				}
				// expoBuildRelease picks the demo main menu scene instead of the normal one.
				if (GlobalCfg.instance.expoBuildRelease)
				{
					SceneManager.LoadScene("Scene_DemoMainMenu");
					return;
				}
				SceneManager.LoadScene("Scene_MainMenu");
			}
			return;
		}
		// Pause toggling is ignored while the skip prompt or either controls panel is visible, and
		// while InGameManager's PauseDelay timer runs.
		if (!UIManager.instance.framePressSkip.activeSelf && !this.controlGamepad.activeSelf && !this.controlKeyboard.activeSelf)
		{
			if (InputGameManager.instance.action.Pause.WasPressed && !InGameManager.instance.duration.IsRunning("PauseDelay"))
			{
				if (InGameManager.instance.isPaused)
				{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"), 0f);
					this.OnResumeGame();
				}
				else
				{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("button"), 0f);
					this.OnPauseGame(false);
					Debug.Log("Pause");
				}
			}
			else if (InputGameManager.instance.action.Cancel.WasPressed && InGameManager.instance.isPaused && !this.controlGamepad.activeSelf && !this.controlKeyboard.activeSelf)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"), 0f);
				this.OnResumeGame();
			}
		}
		// Everything below runs only while paused with no controls panel open. Vibration is
		// stopped on every such frame, and the vibration toggle is shown only for gamepad input.
		if (InGameManager.instance.isPaused && !this.controlGamepad.activeSelf && !this.controlKeyboard.activeSelf)
		{
			InputGameManager.instance.StopVibrate();
			if (InputGameManager.instance.deviceType == "Gamepad")
			{
				this.checkVibration.gameObject.SetActive(true);
			}
			else
			{
				this.checkVibration.gameObject.SetActive(false);
			}
			// The hotkey flips manualHellbreak and keeps the toggle showing its inverse: the box
			// is on when manual hellbreak is off. Switching manual mode off also hides UIManager's
			// hellbreak icon.
			if (InputGameManager.instance.action.AutoHellbreak.WasPressed && this.checkAutoHellbreak != null)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);
				if (SaveDataGame.instance.optionData.manualHellbreak)
				{
					UIManager.instance.hellbreakIcon.SetActive(false);
					SaveDataGame.instance.optionData.manualHellbreak = false;
				}
				else
				{
					SaveDataGame.instance.optionData.manualHellbreak = true;
				}
				if (SaveDataGame.instance.optionData.manualHellbreak)
				{
					this.checkAutoHellbreak.isOn = false;
				}
				else
				{
					this.checkAutoHellbreak.isOn = true;
				}
			}
			// Same pattern for vibration: the toggle is on when vibrationDisable is false.
			if (InputGameManager.instance.action.Vibration.WasPressed && this.checkVibration != null)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);
				if (SaveDataGame.instance.optionData.vibrationDisable)
				{
					SaveDataGame.instance.optionData.vibrationDisable = false;
				}
				else
				{
					SaveDataGame.instance.optionData.vibrationDisable = true;
				}
				if (SaveDataGame.instance.optionData.vibrationDisable)
				{
					this.checkVibration.isOn = false;
				}
				else
				{
					this.checkVibration.isOn = true;
				}
			}
			// Submit acts on the current row. Rows 2 to 6 have no Submit action.
			if (InputGameManager.instance.action.Submit.WasPressed)
			{
				if (this.selectUp == 0)
				{
					// In challenge mode selectLeft picks between Resume (0) and Restart (1).
					if (GlobalCfg.instance.isChallenge)
					{
						if (this.selectLeft == 0)
						{
							SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"), 0f);
							this.OnResumeGame();
						}
						else
						{
							// Restart resets time scale and destroys the run managers as the quit
							// path does, then reloads the active scene.
							Time.timeScale = 1f;
							SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);
							if (GameManager.instance != null)
							{
								UnityEngine.Object.Destroy(GameManager.instance.gameObject);
							}
							if (PowerUpManager.instance != null)
							{
								UnityEngine.Object.Destroy(PowerUpManager.instance.gameObject);
							}
							if (TalentManager.instance != null)
							{
								UnityEngine.Object.Destroy(TalentManager.instance.gameObject);
							}
							// Destroy only takes effect at the end of the frame, so this check
							// still passes if GlobalGameManager existed when the branch began.
							// Relic state is cleared, and Madhell and Deathrush reapply their
							// start setup. Deathrush reads its timers from DeathRushCfg arrays
							// indexed by difficultySelected, with questDifficulty one higher:
							// difficultySelected 0 gives questDifficulty 1 and startingTime[0].
							if (GlobalGameManager.instance != null)
							{
								RelicManager.instance.ClearVarRelic();
								if (ChallengeCfg.instance.challengeTitle == "Madhell")
								{
									RelicManager.instance.startHp = 1;
								}
								if (ChallengeCfg.instance.challengeTitle == "Deathrush")
								{
									GlobalCfg.instance.questDifficulty = ChallengeCfg.instance.difficultySelected + 1;
									ChallengeCfg.instance.questMode = true;
									ChallengeCfg.instance.timerOn = true;
									ChallengeCfg.instance.time = (float)DeathRushCfg.instance.startingTime[ChallengeCfg.instance.difficultySelected];
									ChallengeCfg.instance.extendTime = DeathRushCfg.instance.minionBonusTime[ChallengeCfg.instance.difficultySelected];
									DeathRushCfg.instance.loadCfg();
								}
							}
							SceneManager.LoadScene(SceneManager.GetActiveScene().name);
						}
					}
					else
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"), 0f);
						this.OnResumeGame();
					}
				}
				// Row 1 opens the controls panel that matches deviceType and points ControlOptions
				// at its first action. For any other deviceType no panel opens, but ctrDelay and
				// selectUp are still set.
				if (this.selectUp == 1)
				{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);
					ControlOptions.instance.ctrDelay = 15;
					if (InputGameManager.instance.deviceType == "Gamepad")
					{
						this.controlGamepad.SetActive(true);
						ControlOptions.instance.arrType[ControlOptions.instance.selectLeftRight].GetComponent<Animator>().Play("TabDefault2");
						ControlOptions.instance.selector.gameObject.transform.position = new Vector2(ControlOptions.instance.selector.gameObject.transform.position.x, ControlOptions.instance.arrAction[0].transform.position.y);
						ControlOptions.instance.InitKey();
					}
					else if (InputGameManager.instance.deviceType == "Keyboard")
					{
						this.controlKeyboard.SetActive(true);
						ControlOptions.instance.selector2.gameObject.transform.position = new Vector2(ControlOptions.instance.arrAction2[0].transform.position.x, ControlOptions.instance.arrAction2[0].transform.position.y);
						ControlOptions.instance.InitKeyboard();
					}
					ControlOptions.instance.selectUp = 0;
				}
				// Row 7 opens the confirm panel. From the next frame its input is handled by the
				// panel branch at the top of Update.
				if (this.selectUp == 7)
				{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"), 0f);
					this.panelConfirm.SetActive(true);
				}
			}
			// Up and Down share a repeat scheme. goButton acts as a latch (3 for up, 1 for down),
			// and RollUp or RollDown act as timers. A press moves only if the latch holds another
			// value, or if the timer has just ended. In that case a 0.1 s timer starts and the
			// step repeats. A fresh timer lasts 0.6 s.
			if (InputGameManager.instance.action.Up.WasPressed)
			{
				bool rollUpRepeat = false;
				if (this.duration.OnEnded("RollUp"))
				{
					this.duration.AddDuration("RollUp", 0.1f);
					rollUpRepeat = true;
				}
				if (!this.duration.IsRunning("RollUp"))
				{
					this.duration.AddDuration("RollUp", 0.6f);
				}
				// Moving up from row 0 wraps to row 7. Row 5 is skipped when no talents are owned,
				// so Up from row 6 lands on row 4. selectLeft is reset to 0 on every row change.
				if (this.goButton != 3 || rollUpRepeat)
				{
					this.goButton = 3;
					if (this.selectUp > 0)
					{
						this.DisableButton();
						this.selectLeft = 0;
						this.selectUp--;
						if (this.selectUp == 5 && TalentManager.instance.arrTalentComponent.Count == 0)
						{
							this.selectUp--;
						}
						this.SelectButton();
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					}
					else
					{
						this.DisableButton();
						this.selectLeft = 0;
						this.selectUp = 7;
						this.SelectButton();
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					}
				}
			}
			else if (InputGameManager.instance.action.Down.WasPressed)
			{
				bool rollDownRepeat = false;
				if (this.duration.OnEnded("RollDown"))
				{
					this.duration.AddDuration("RollDown", 0.1f);
					rollDownRepeat = true;
				}
				if (!this.duration.IsRunning("RollDown"))
				{
					this.duration.AddDuration("RollDown", 0.6f);
				}
				if (this.goButton != 1 || rollDownRepeat)
				{
					this.goButton = 1;
					// Moving down from row 7 wraps to row 0. Row 5 is skipped the same way, so
					// with no talents row 4 goes straight to row 6.
					if (this.selectUp < 7)
					{
						this.DisableButton();
						this.selectLeft = 0;
						this.selectUp++;
						if (this.selectUp == 5 && TalentManager.instance.arrTalentComponent.Count == 0)
						{
							this.selectUp++;
						}
						this.SelectButton();
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					}
					else
					{
						this.DisableButton();
						this.selectLeft = 0;
						this.selectUp = 0;
						this.SelectButton();
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					}
				}
			}
			else if (!InputGameManager.instance.action.Left && !InputGameManager.instance.action.Right)
			{
				this.goButton = -1;
				this.duration.StopDuration("RollDown");
				this.duration.StopDuration("RollUp");
			}
			// Left and Right count once the axis reaches 0.9. goButton 0 (left) or 2 (right)
			// latches them, so holding a direction acts only once until the latch clears. In
			// challenge mode row 0 moves the highlight between Resume and Restart.
			if (this.selectUp == 0 && GlobalCfg.instance.isChallenge)
			{
				if (InputGameManager.instance.action.Left.Value >= 0.9f && this.goButton != 0)
				{
					this.selectLeft = 0;
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					this.goButton = 0;
					this.btnResume.GetComponent<Animator>().Play("Select");
					this.btnRestart.GetComponent<Animator>().Play("Default");
				}
				if (InputGameManager.instance.action.Right.Value >= 0.9f && this.goButton != 2)
				{
					this.selectLeft = 1;
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					this.goButton = 2;
					this.btnResume.GetComponent<Animator>().Play("Default");
					this.btnRestart.GetComponent<Animator>().Play("Select");
				}
			}
			// Row 2 steps SFX volume between 0 and 8. The sound manager gets volSFX × 0.125, so 8
			// gives 1.0 and 3 gives 0.375. The click plays only when the value changes, and the
			// eight bars light one per step.
			if (this.selectUp == 2)
			{
				if (InputGameManager.instance.action.Left.Value >= 0.9f && this.goButton != 0)
				{
					this.goButton = 0;
					if (SaveDataGame.instance.optionData.volSFX > 0)
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						SaveDataGame.instance.optionData.volSFX--;
					}
					SoundManagerScript.instance.SetVolumeSFX((float)SaveDataGame.instance.optionData.volSFX * 0.125f);
					for (int i = 0; i < 8; i++)
					{
						if (i < SaveDataGame.instance.optionData.volSFX)
						{
							this.arrBarSFX[i].SetActive(true);
						}
						else
						{
							this.arrBarSFX[i].SetActive(false);
						}
					}
				}
				if (InputGameManager.instance.action.Right.Value >= 0.9f && this.goButton != 2)
				{
					this.goButton = 2;
					if (SaveDataGame.instance.optionData.volSFX < 8)
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						SaveDataGame.instance.optionData.volSFX++;
					}
					SoundManagerScript.instance.SetVolumeSFX((float)SaveDataGame.instance.optionData.volSFX * 0.125f);
					for (int j = 0; j < 8; j++)
					{
						if (j < SaveDataGame.instance.optionData.volSFX)
						{
							this.arrBarSFX[j].SetActive(true);
						}
						else
						{
							this.arrBarSFX[j].SetActive(false);
						}
					}
				}
			}
			// Row 3 does the same for music, but the FMOD event volume is volMusic × 0.05, so step
			// 8 gives 0.4 and step 4 gives 0.2.
			if (this.selectUp == 3)
			{
				if (InputGameManager.instance.action.Left.Value >= 0.9f && this.goButton != 0)
				{
					this.goButton = 0;
					if (SaveDataGame.instance.optionData.volMusic > 0)
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						SaveDataGame.instance.optionData.volMusic--;
					}
					FMODMusicScript.instance.audioevent.setVolume((float)SaveDataGame.instance.optionData.volMusic * 0.05f);
					for (int k = 0; k < 8; k++)
					{
						if (k < SaveDataGame.instance.optionData.volMusic)
						{
							this.arrBarMusic[k].SetActive(true);
						}
						else
						{
							this.arrBarMusic[k].SetActive(false);
						}
					}
				}
				if (InputGameManager.instance.action.Right.Value >= 0.9f && this.goButton != 2)
				{
					this.goButton = 2;
					if (SaveDataGame.instance.optionData.volMusic < 8)
					{
						SaveDataGame.instance.optionData.volMusic++;
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					}
					FMODMusicScript.instance.audioevent.setVolume((float)SaveDataGame.instance.optionData.volMusic * 0.05f);
					for (int l = 0; l < 8; l++)
					{
						if (l < SaveDataGame.instance.optionData.volMusic)
						{
							this.arrBarMusic[l].SetActive(true);
						}
						else
						{
							this.arrBarMusic[l].SetActive(false);
						}
					}
				}
			}
			// In weekly challenges row 4 moves between modifier icons, and only the selected one
			// glows. Index 0 is the positive modifier, shown in txtModifierPositif; the others are
			// negative, shown in txtModifierNegatif. The text term is modifier plus the picked
			// index plus one, so idxModifierPicked[2] = 5 gives modifier6.
			if (this.selectUp == 4 && GlobalCfg.instance.isWeeklyChallenge)
			{
				if (InputGameManager.instance.action.Left.Value >= 0.9f && this.goButton != 0 && this.selectLeft > 0)
				{
					this.goButton = 0;
					for (int m = 0; m < this.iconModifier.Count; m++)
					{
						this.glowModifier[m].SetActive(false);
					}
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
					this.selectLeft--;
					this.glowModifier[this.selectLeft].SetActive(true);
					this.txtModifierPositif.gameObject.SetActive(false);
					this.txtModifierNegatif.gameObject.SetActive(false);
					if (this.selectLeft == 0)
					{
						this.txtModifierPositif.gameObject.SetActive(true);
						this.txtModifierPositif.GetComponent<I2.Loc.Localize>().SetTerm("modifier" + (ModifierCfg.instance.idxModifierPicked[this.selectLeft] + 1));
					}
					else
					{
						this.txtModifierNegatif.gameObject.SetActive(true);
						this.txtModifierNegatif.GetComponent<I2.Loc.Localize>().SetTerm("modifier" + (ModifierCfg.instance.idxModifierPicked[this.selectLeft] + 1));
					}
				}
				// Moving right always lands on index 1 or higher, so only the negative text is
				// shown.
				if (InputGameManager.instance.action.Right.Value >= 0.9f && this.goButton != 2)
				{
					this.goButton = 2;
					if (this.selectLeft < this.iconModifier.Count - 1)
					{
						for (int n = 0; n < this.iconModifier.Count; n++)
						{
							this.glowModifier[n].SetActive(false);
						}
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						this.selectLeft++;
						this.glowModifier[this.selectLeft].SetActive(true);
						this.txtModifierPositif.gameObject.SetActive(false);
						this.txtModifierNegatif.gameObject.SetActive(true);
						Debug.Log("modifier" + ModifierCfg.instance.idxModifierPicked[this.selectLeft]);
						this.txtModifierNegatif.GetComponent<I2.Loc.Localize>().SetTerm("modifier" + (ModifierCfg.instance.idxModifierPicked[this.selectLeft] + 1));
					}
				}
			}
			// Row 5 scrolls through owned talents. At most 12 of the 24 talent icons are visible
			// at once, starting at idxTalent. The selected icon is drawn white and the others grey
			// at 0.4.
			if (this.selectUp == 5)
			{
				if (InputGameManager.instance.action.Left.Value >= 0.9f && this.goButton != 0)
				{
					this.goButton = 0;
					if (this.selectLeft > 0)
					{
						this.arrBuffTalent[this.selectLeft].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
						this.selectLeft--;
						// Moving left past the window start drags the window along, so the
						// selection becomes its first slot.
						if (this.selectLeft < this.idxTalent)
						{
							this.idxTalent = this.selectLeft;
						}
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						this.txtName.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalentName[this.selectLeft]);
						this.txtDesc.GetComponent<I2.Loc.Localize>().SetTerm("Dsc" + TalentManager.instance.arrTalentName[this.selectLeft]);
						this.arrBuffTalent[this.selectLeft].GetComponent<Image>().color = new Color(1f, 1f, 1f);
						this.SelectKategori();
						// Icons inside the window are moved onto the 12 fixed arrPosTalent slots
						// by their offset from idxTalent; the rest are hidden. For example,
						// idxTalent 3 shows icons 3 to 14 on slots 0 to 11.
						for (int r = 0; r < 24; r++)
						{
							if (r >= this.idxTalent && r <= this.idxTalent + 11)
							{
								this.arrBuffTalent[r].GetComponent<Image>().enabled = true;
								this.arrBuffTalent[r].transform.position = this.arrPosTalent[r - this.idxTalent].transform.position;
							}
							else
							{
								this.arrBuffTalent[r].GetComponent<Image>().enabled = false;
							}
						}
					}
				}
				if (InputGameManager.instance.action.Right.Value >= 0.9f && this.goButton != 2)
				{
					this.goButton = 2;
					// Movement is limited to the talents actually owned, counted by
					// arrTalentComponent.
					if (this.selectLeft < TalentManager.instance.arrTalentComponent.Count - 1)
					{
						this.arrBuffTalent[this.selectLeft].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
						this.selectLeft++;
						// Moving right past the last visible slot scrolls the window by one:
						// selectLeft 12 with idxTalent 0 gives idxTalent 1.
						if (this.selectLeft > this.idxTalent + 11)
						{
							this.idxTalent++;
						}
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						this.txtName.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalentName[this.selectLeft]);
						this.txtDesc.GetComponent<I2.Loc.Localize>().SetTerm("Dsc" + TalentManager.instance.arrTalentName[this.selectLeft]);
						this.arrBuffTalent[this.selectLeft].GetComponent<Image>().color = new Color(1f, 1f, 1f);
						this.SelectKategori();
						for (int s = 0; s < 24; s++)
						{
							if (s >= this.idxTalent && s <= this.idxTalent + 11)
							{
								this.arrBuffTalent[s].GetComponent<Image>().enabled = true;
								this.arrBuffTalent[s].transform.position = this.arrPosTalent[s - this.idxTalent].transform.position;
							}
							else
							{
								this.arrBuffTalent[s].GetComponent<Image>().enabled = false;
							}
						}
					}
				}
			}
			// Row 6 moves through owned combo talents. selectLeft indexes
			// CharStatsManager.idxComboTalent, whose entries pick one of the seven arrComboTalent
			// icons. Icons are therefore addressed by that mapped category, not by selectLeft
			// itself.
			if (this.selectUp == 6)
			{
				if (InputGameManager.instance.action.Left.Value >= 0.9f && this.goButton != 0)
				{
					this.goButton = 0;
					if (this.selectLeft > 0)
					{
						this.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]].GetComponent<Animator>().Play("Default");
						this.selectLeft--;
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						this.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]].GetComponent<Animator>().Play("Select");
						this.SetSlotComboTalent();
						this.ShowUITalentCombo();
						// DOFade with zero duration sets the selected icon's alpha to 1 at once,
						// after ShowUITalentCombo has set every alpha by ownership.
						this.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]].GetComponent<Image>().DOFade(1f, 0f);
					}
				}
				if (InputGameManager.instance.action.Right.Value >= 0.9f && this.goButton != 2)
				{
					this.goButton = 2;
					if (this.selectLeft < CharStatsManager.instance.idxComboTalent.Count - 1)
					{
						this.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]].GetComponent<Animator>().Play("Default");
						this.selectLeft++;
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
						this.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]].GetComponent<Animator>().Play("Select");
						this.SetSlotComboTalent();
						this.ShowUITalentCombo();
						this.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]].GetComponent<Image>().DOFade(1f, 0f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Hides the three category labels, then looks up the selected talent by name in
	/// TalentManager.arrTalent and shows its category in txtKategori3. The method does nothing when
	/// txtKategori1 is unassigned. If several entries share the name, the last match wins.
	/// </summary>
	private void SelectKategori()
	{
		if (this.txtKategori1 != null)
		{
			this.txtKategori1.enabled = false;
			this.txtKategori2.enabled = false;
			this.txtKategori3.enabled = false;
			for (int i = 0; i < TalentManager.instance.arrTalent.Count; i++)
			{
				if (TalentManager.instance.arrTalent[i].talentName == TalentManager.instance.arrTalentName[this.selectLeft])
				{
					this.txtKategori3.enabled = true;
					this.txtKategori3.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalent[i].kategori);
					// Reads back the text that Localize produced and wraps it in square brackets
					// with spaces inside.
					this.txtKategori3.GetComponent<Text>().text = "[ " + this.txtKategori3.GetComponent<Text>().text + " ]";
				}
			}
		}
	}

	/// <summary>
	/// Removes the highlight from the current row, so it must run before selectUp changes. Rows 0
	/// to 3 and 7 return to their Default animation; in challenge mode that covers both Resume and
	/// Restart. Row 4 is greyed. Row 5 greys the selected talent and saves selectLeft in
	/// selectTalent, so the position returns on the next visit. Row 6 resets every active combo
	/// icon.
	/// </summary>
	private void DisableButton()
	{
		if (this.selectUp != 4 && this.selectUp != 5 && this.selectUp != 6)
		{
			if (this.selectUp == 0)
			{
				if (GlobalCfg.instance.isChallenge)
				{
					this.btnResume.GetComponent<Animator>().Play("Default");
					this.btnRestart.GetComponent<Animator>().Play("Default");
					return;
				}
				this.arrBtnSelect[this.selectUp].GetComponent<Animator>().Play("Default");
				return;
			}
			else
			{
				this.arrBtnSelect[this.selectUp].GetComponent<Animator>().Play("Default");
				return;
			}
		}
		else
		{
			if (this.selectUp == 4)
			{
				this.arrBtnSelect[this.selectUp].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
			}
			if (this.selectUp == 5)
			{
				this.arrBuffTalent[this.selectLeft].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
				this.selectTalent = this.selectLeft;
			}
			if (this.selectUp == 6)
			{
				for (int i = 0; i < 7; i++)
				{
					if (this.arrComboTalent[i].activeSelf)
					{
						this.arrComboTalent[i].GetComponent<Animator>().Play("Default");
					}
				}
			}
			return;
		}
	}

	/// <summary>
	/// Highlights the row now in selectUp and sets up the description area for it. Rows 0 to 3 and
	/// 7 show the separator line and hide the name, description, combo slots and weekly modifier
	/// texts. Rows 4 to 6 hide the line and fill txtName and txtDesc: row 4 with the relic or first
	/// weekly modifier, row 5 with the remembered talent, and row 6 with the first combo talent.
	/// </summary>
	private void SelectButton()
	{
		this.ShowUITalentCombo();
		if (this.txtKategori1 != null)
		{
			this.txtKategori1.enabled = false;
			this.txtKategori2.enabled = false;
			this.txtKategori3.enabled = false;
		}
		if (this.selectUp != 4 && this.selectUp != 5 && this.selectUp != 6)
		{
			if (this.selectUp == 0)
			{
				if (GlobalCfg.instance.isChallenge)
				{
					this.btnResume.GetComponent<Animator>().Play("Select");
					this.btnRestart.GetComponent<Animator>().Play("Default");
				}
				else
				{
					this.arrBtnSelect[this.selectUp].GetComponent<Animator>().Play("Select");
				}
			}
			else
			{
				this.arrBtnSelect[this.selectUp].GetComponent<Animator>().Play("Select");
			}
			this.line.SetActive(true);
			this.txtName.enabled = false;
			this.txtDesc.enabled = false;
			this.slots.SetActive(false);
			if (GlobalCfg.instance.isWeeklyChallenge)
			{
				this.txtModifierPositif.SetActive(false);
				this.txtModifierNegatif.SetActive(false);
				this.txtModifierTitle.SetActive(false);
				for (int i = 0; i < this.iconModifier.Count; i++)
				{
					this.glowModifier[i].SetActive(false);
				}
				return;
			}
		}
		else
		{
			if (this.selectUp == 4)
			{
				// Callers reset selectLeft to 0 before this, so the weekly case shows modifier 0,
				// the positive one, and lights its glow.
				if (GlobalCfg.instance.isWeeklyChallenge)
				{
					this.txtModifierPositif.SetActive(true);
					this.txtModifierPositif.GetComponent<I2.Loc.Localize>().SetTerm("modifier" + (ModifierCfg.instance.idxModifierPicked[this.selectLeft] + 1));
					this.txtModifierNegatif.SetActive(false);
					this.txtModifierTitle.SetActive(true);
					this.txtName.enabled = false;
					this.txtDesc.enabled = false;
					for (int j = 0; j < this.iconModifier.Count; j++)
					{
						this.glowModifier[j].SetActive(false);
					}
					this.glowModifier[0].SetActive(true);
				}
				else
				{
					// Relic terms use the Rlc and Dsc prefixes followed by the relic name.
					this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Rlc" + RelicManager.instance.relicName);
					this.txtDesc.GetComponent<I2.Loc.Localize>().SetTerm("Dsc" + RelicManager.instance.relicName);
					this.arrBtnSelect[this.selectUp].GetComponent<Image>().color = new Color(1f, 1f, 1f);
					this.txtName.enabled = true;
					this.txtDesc.enabled = true;
					for (int k = 0; k < this.iconModifier.Count; k++)
					{
						this.glowModifier[k].SetActive(false);
					}
				}
				this.slots.SetActive(false);
			}
			else
			{
				this.txtName.enabled = true;
				this.txtDesc.enabled = true;
				if (GlobalCfg.instance.isWeeklyChallenge)
				{
					this.txtModifierPositif.SetActive(false);
					this.txtModifierNegatif.SetActive(false);
					this.txtModifierTitle.SetActive(false);
				}
			}
			if (this.selectUp == 5)
			{
				// Restores the talent position saved by DisableButton, replacing the 0 the caller
				// set.
				this.selectLeft = this.selectTalent;
				this.txtName.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalentName[this.selectLeft]);
				this.txtDesc.GetComponent<I2.Loc.Localize>().SetTerm("Dsc" + TalentManager.instance.arrTalentName[this.selectLeft]);
				this.arrBuffTalent[this.selectLeft].GetComponent<Image>().color = new Color(1f, 1f, 1f);
				this.SelectKategori();
				this.slots.SetActive(false);
			}
			if (this.selectUp == 6)
			{
				this.SetSlotComboTalent();
				for (int l = 0; l < 7; l++)
				{
					if (this.arrComboTalent[l].activeSelf)
					{
						this.arrComboTalent[l].GetComponent<Animator>().Play("Default");
					}
				}
				// The first entry of idxComboTalent is highlighted. This matches selectLeft 0,
				// which SetSlotComboTalent just used.
				this.arrComboTalent[CharStatsManager.instance.idxComboTalent[0]].GetComponent<Animator>().Play("Select");
				this.arrComboTalent[CharStatsManager.instance.idxComboTalent[0]].GetComponent<Image>().DOFade(1f, 0f);
			}
			this.line.SetActive(false);
			return;
		}
	}

	/// <summary>
	/// Shows the slot strip for the selected combo category, idxComboTalent[selectLeft], and writes
	/// its name and description terms. Category 5 uses slotType1, 4 uses slotType2, 2 uses
	/// slotType4 and every other category uses slotType3. All children of that strip are set Off,
	/// then the first totComboTalent[category] children are set On; a total of 3 lights children 0
	/// to 2.
	/// </summary>
	private void SetSlotComboTalent()
	{
		this.slots.SetActive(true);
		this.slotType1.SetActive(false);
		this.slotType2.SetActive(false);
		this.slotType3.SetActive(false);
		this.slotType4.SetActive(false);
		if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 5)
		{
			this.slotType1.SetActive(true);
			for (int i = 0; i < this.slotType1.transform.childCount; i++)
			{
				this.slotType1.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("Off");
			}
			for (int j = 0; j < CharStatsManager.instance.totComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]]; j++)
			{
				this.slotType1.transform.GetChild(j).gameObject.GetComponent<Animator>().Play("On");
			}
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 4)
		{
			this.slotType2.SetActive(true);
			for (int k = 0; k < this.slotType2.transform.childCount; k++)
			{
				this.slotType2.transform.GetChild(k).gameObject.GetComponent<Animator>().Play("Off");
			}
			for (int l = 0; l < CharStatsManager.instance.totComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]]; l++)
			{
				this.slotType2.transform.GetChild(l).gameObject.GetComponent<Animator>().Play("On");
			}
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 2)
		{
			this.slotType4.SetActive(true);
			for (int m = 0; m < this.slotType4.transform.childCount; m++)
			{
				this.slotType4.transform.GetChild(m).gameObject.GetComponent<Animator>().Play("Off");
			}
			for (int n = 0; n < CharStatsManager.instance.totComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]]; n++)
			{
				this.slotType4.transform.GetChild(n).gameObject.GetComponent<Animator>().Play("On");
			}
		}
		else
		{
			this.slotType3.SetActive(true);
			for (int p = 0; p < this.slotType3.transform.childCount; p++)
			{
				this.slotType3.transform.GetChild(p).gameObject.GetComponent<Animator>().Play("Off");
			}
			for (int q = 0; q < CharStatsManager.instance.totComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]]; q++)
			{
				this.slotType3.transform.GetChild(q).gameObject.GetComponent<Animator>().Play("On");
			}
		}
		// Categories 0 to 6 map to fixed name terms. Any other value leaves txtName as it was.
		if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 0)
		{
			this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Vigor");
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 1)
		{
			this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Durability");
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 2)
		{
			this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Assault");
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 3)
		{
			this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Souls");
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 4)
		{
			this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Ability");
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 5)
		{
			this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Blight");
		}
		else if (CharStatsManager.instance.idxComboTalent[this.selectLeft] == 6)
		{
			this.txtName.GetComponent<I2.Loc.Localize>().SetTerm("Arsenals");
		}
		// The description term is ComboTalent, the category, a dash and the category's level from
		// arrComboTalent, with b appended when decComboTalent is set. Category 3 at level 2 gives
		// ComboTalent3-2, or ComboTalent3-2b with the flag.
		if (GameCfg.instance.decComboTalent)
		{
			this.txtDesc.GetComponent<I2.Loc.Localize>().SetTerm(string.Concat(new object[]
			{
				"ComboTalent",
				CharStatsManager.instance.idxComboTalent[this.selectLeft],
				"-",
				CharStatsManager.instance.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]],
				"b"
			}));
		}
		else
		{
			this.txtDesc.GetComponent<I2.Loc.Localize>().SetTerm(string.Concat(new object[]
			{
				"ComboTalent",
				CharStatsManager.instance.idxComboTalent[this.selectLeft],
				"-",
				CharStatsManager.instance.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]]
			}));
		}
		// A level of 0 replaces that term with the level 1 term, for example ComboTalent3-1,
		// without the b suffix.
		if (CharStatsManager.instance.arrComboTalent[CharStatsManager.instance.idxComboTalent[this.selectLeft]] == 0)
		{
			this.txtDesc.GetComponent<I2.Loc.Localize>().SetTerm("ComboTalent" + CharStatsManager.instance.idxComboTalent[this.selectLeft] + "-1");
		}
	}

	/// <summary>
	/// Opens the pause menu and rebuilds its state from scratch. That covers toggles and prompts
	/// from saved options and deviceType, the world and location labels, volume bars, the talent
	/// strip, the relic or weekly frame and combo icon alphas. Passing withoutMenu true freezes the
	/// game and prepares the widgets without showing the pause frame. Selection always restarts at
	/// row 0, slot 0.
	/// </summary>
	public void OnPauseGame(bool withoutMenu = false)
	{
		if (this.checkAutoHellbreak != null)
		{
			if (SaveDataGame.instance.optionData.manualHellbreak)
			{
				this.checkAutoHellbreak.isOn = false;
			}
			else
			{
				this.checkAutoHellbreak.isOn = true;
			}
		}
		// Only Gamepad and Keyboard are handled here. Any other deviceType leaves the prompt
		// objects as they were.
		if (InputGameManager.instance.deviceType == "Gamepad")
		{
			if (this.checkVibration != null)
			{
				if (SaveDataGame.instance.optionData.vibrationDisable)
				{
					this.checkVibration.isOn = false;
				}
				else
				{
					this.checkVibration.isOn = true;
				}
			}
			this.infoGamepad.SetActive(true);
			this.infoKeyboard.SetActive(false);
			if (this.btnAutoGamepad != null)
			{
				this.btnAutoGamepad.SetActive(true);
			}
			if (this.btnAutoKeyboard != null)
			{
				this.btnAutoKeyboard.SetActive(false);
			}
		}
		else if (InputGameManager.instance.deviceType == "Keyboard")
		{
			this.infoGamepad.SetActive(false);
			this.infoKeyboard.SetActive(true);
			if (this.btnAutoGamepad != null)
			{
				this.btnAutoGamepad.SetActive(false);
			}
			if (this.btnAutoKeyboard != null)
			{
				this.btnAutoKeyboard.SetActive(true);
			}
		}
		this.txtModifierPositif.SetActive(false);
		this.txtModifierNegatif.SetActive(false);
		this.txtModifierTitle.SetActive(false);
		this.txtWorld.gameObject.GetComponent<I2.Loc.Localize>().SetTerm("World" + GameManager.instance.world);
		// Boss stages use pathN-Boss and the M path uses pathN-M1. Other paths append a when
		// difficultyPath is 0 and b for any other value. In world 2 that gives path2-Boss,
		// path2-M1, or the stage path followed by a or b.
		if (GameManager.instance.isBossStage)
		{
			this.txtLocation.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-Boss");
		}
		else if (GameManager.instance.stagePath == "M")
		{
			this.txtLocation.GetComponent<I2.Loc.Localize>().SetTerm(string.Concat(new object[]
			{
				"path",
				GameManager.instance.world,
				"-",
				GameManager.instance.stagePath,
				"1"
			}));
		}
		else if (GameManager.instance.difficultyPath == 0)
		{
			this.txtLocation.GetComponent<I2.Loc.Localize>().SetTerm(string.Concat(new object[]
			{
				"path",
				GameManager.instance.world,
				"-",
				GameManager.instance.stagePath,
				"a"
			}));
		}
		else
		{
			this.txtLocation.GetComponent<I2.Loc.Localize>().SetTerm(string.Concat(new object[]
			{
				"path",
				GameManager.instance.world,
				"-",
				GameManager.instance.stagePath,
				"b"
			}));
		}
		if (!withoutMenu)
		{
			// framePause is preferred; framePauseExpo is shown only when framePause is missing.
			if (UIManager.instance.framePause != null)
			{
				UIManager.instance.framePause.SetActive(true);
			}
			else if (UIManager.instance.framePauseExpo != null)
			{
				UIManager.instance.framePauseExpo.SetActive(true);
			}
		}
		InGameManager.instance.isPaused = true;
		// A time scale of 0 stops scaled gameplay time, while this script's Update keeps reading
		// input.
		Time.timeScale = 0f;
		this.selectUp = 0;
		this.selectLeft = 0;
		this.arrBtnSelect[4].GetComponent<Animator>().Play(RelicManager.instance.relicName);
		if (GlobalCfg.instance.isChallenge)
		{
			this.btnResume.GetComponent<Animator>().Play("Select");
			this.btnRestart.GetComponent<Animator>().Play("Default");
		}
		else
		{
			this.arrBtnSelect[this.selectUp].GetComponent<Animator>().Play("Select");
		}
		this.line.SetActive(true);
		this.txtName.enabled = false;
		this.txtDesc.enabled = false;
		// Each control has eight bars, and bar i is lit when i is below the stored volume.
		for (int i = 0; i < 8; i++)
		{
			if (i < SaveDataGame.instance.optionData.volSFX)
			{
				this.arrBarSFX[i].SetActive(true);
			}
			else
			{
				this.arrBarSFX[i].SetActive(false);
			}
			if (i < SaveDataGame.instance.optionData.volMusic)
			{
				this.arrBarMusic[i].SetActive(true);
			}
			else
			{
				this.arrBarMusic[i].SetActive(false);
			}
		}
		// The talent window starts at the first icon: icons 0 to 11 sit on the 12 slot positions
		// and icons 12 to 23 are hidden. All icons start grey. Owned ones play Buff plus the
		// talent name, and the rest play BuffDefault.
		this.idxTalent = 0;
		for (int j = 0; j < 24; j++)
		{
			if (j < 12)
			{
				this.arrBuffTalent[j].GetComponent<Image>().enabled = true;
				this.arrBuffTalent[j].transform.position = this.arrPosTalent[j].transform.position;
			}
			else
			{
				this.arrBuffTalent[j].GetComponent<Image>().enabled = false;
			}
			this.arrBuffTalent[j].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
			if (j < TalentManager.instance.arrTalentComponent.Count)
			{
				this.arrBuffTalent[j].GetComponent<Animator>().Play("Buff" + TalentManager.instance.arrTalentName[j]);
			}
			else
			{
				this.arrBuffTalent[j].GetComponent<Animator>().Play("BuffDefault");
			}
		}
		// Rows 1 to 4 are set back to their Default animation.
		for (int k = 1; k < 7; k++)
		{
			if (k != 5 && k != 6)
			{
				this.arrBtnSelect[k].GetComponent<Animator>().Play("Default");
			}
		}
		this.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
		// Weekly challenges swap the relic frame for four modifier icons. Entry 0 plays its
		// category animation with the P suffix and entries 1 to 3 with N, and all glows start off.
		if (GlobalCfg.instance.isWeeklyChallenge)
		{
			this.frameRelic.SetActive(false);
			this.frameWeekly.SetActive(true);
			for (int l = 0; l < 4; l++)
			{
				if (l == 0)
				{
					this.iconModifier[l].Play("Modifier" + ModifierCfg.instance.kategori[ModifierCfg.instance.idxModifierPicked[l]].ToString() + "P");
				}
				else
				{
					this.iconModifier[l].Play("Modifier" + ModifierCfg.instance.kategori[ModifierCfg.instance.idxModifierPicked[l]].ToString() + "N");
				}
			}
			for (int m = 0; m < 4; m++)
			{
				this.glowModifier[m].SetActive(false);
			}
		}
		else
		{
			this.frameRelic.SetActive(true);
			this.frameWeekly.SetActive(false);
		}
		this.ShowUITalentCombo();
	}

	/// <summary>
	/// Saves the option changes made in the menu, hides the pause frame and sets the time scale
	/// back to 1. It falls back to framePauseExpo when framePause is missing, the same choice
	/// OnPauseGame makes.
	/// </summary>
	public void OnResumeGame()
	{
		SaveDataGame.instance.SaveOptionData();
		if (UIManager.instance.framePause != null)
		{
			UIManager.instance.framePause.SetActive(false);
		}
		else
		{
			UIManager.instance.framePauseExpo.SetActive(false);
		}
		InGameManager.instance.isPaused = false;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Works only while the pause frame is visible. Each active combo icon is reset to Default and
	/// its alpha set by ownership: 1 when CharStatsManager's level for that category is above 0,
	/// and 0.3 otherwise. The icon's colour channels are kept.
	/// </summary>
	public void ShowUITalentCombo()
	{
		GameObject pauseFrame = (UIManager.instance.framePause != null) ? UIManager.instance.framePause : UIManager.instance.framePauseExpo;
		if (pauseFrame != null && pauseFrame.activeSelf)
		{
			for (int i = 0; i < 7; i++)
			{
				if (this.arrComboTalent[i].activeSelf)
				{
					this.arrComboTalent[i].GetComponent<Animator>().Play("Default");
					if (CharStatsManager.instance.arrComboTalent[i] > 0)
					{
						this.arrComboTalent[i].GetComponent<Image>().color = new Color(this.arrComboTalent[i].GetComponent<Image>().color.r, this.arrComboTalent[i].GetComponent<Image>().color.g, this.arrComboTalent[i].GetComponent<Image>().color.b, 1f);
					}
					else
					{
						this.arrComboTalent[i].GetComponent<Image>().color = new Color(this.arrComboTalent[i].GetComponent<Image>().color.r, this.arrComboTalent[i].GetComponent<Image>().color.g, this.arrComboTalent[i].GetComponent<Image>().color.b, 0.3f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Set in Awake; the device handlers and other scripts read it.
	/// </summary>
	public static PauseManager instance;

	/// <summary>
	/// Current menu row, 0 to 7. Row 5 is skipped when no talents are owned.
	/// </summary>
	public int selectUp;

	/// <summary>
	/// Position inside the current row: Resume or Restart, modifier index, talent index, or index
	/// into idxComboTalent. It is reset to 0 on each row change.
	/// </summary>
	public int selectLeft;

	/// <summary>
	/// Row widgets indexed by selectUp, so entries up to index 7 are used. Entry 4 also shows the
	/// relic.
	/// </summary>
	public List<GameObject> arrBtnSelect = new List<GameObject>();

	/// <summary>
	/// Eight SFX bars; bar i is lit when i is below volSFX.
	/// </summary>
	public List<GameObject> arrBarSFX = new List<GameObject>();

	/// <summary>
	/// Eight music bars; bar i is lit when i is below volMusic.
	/// </summary>
	public List<GameObject> arrBarMusic = new List<GameObject>();

	/// <summary>
	/// The 24 talent icons, shown through a 12-slot window.
	/// </summary>
	public List<GameObject> arrBuffTalent = new List<GameObject>();

	/// <summary>
	/// The seven combo talent icons, indexed by combo category.
	/// </summary>
	public List<GameObject> arrComboTalent = new List<GameObject>();

	/// <summary>
	/// The 12 fixed positions that visible talent icons are moved onto.
	/// </summary>
	public List<GameObject> arrPosTalent = new List<GameObject>();

	/// <summary>
	/// The four weekly modifier icons, matched by index with glowModifier.
	/// </summary>
	public List<Animator> iconModifier = new List<Animator>();

	public List<GameObject> glowModifier = new List<GameObject>();

	public Text txtBlight;

	public Text txtWorld;

	public Text txtLocation;

	/// <summary>
	/// Input latch: 0 left, 1 down, 2 right, 3 up, -1 released.
	/// </summary>
	public int goButton;

	/// <summary>
	/// Named timers used here: delayPause, RollUp and RollDown.
	/// </summary>
	public DurationObj duration;

	public GameObject line;

	public Text txtName;

	public Text txtDesc;

	/// <summary>
	/// Index of the first talent icon shown in the 12-slot window.
	/// </summary>
	public int idxTalent;

	/// <summary>
	/// Talent position saved when leaving row 5 and restored on return.
	/// </summary>
	public int selectTalent;

	public Text txtKategori1;

	public Text txtKategori2;

	public Text txtKategori3;

	/// <summary>
	/// While either controls panel is active, this script ignores pause and menu input.
	/// </summary>
	public GameObject controlKeyboard;

	public GameObject controlGamepad;

	public GameObject btnAutoKeyboard;

	public GameObject btnAutoGamepad;

	public GameObject btnResume;

	public GameObject btnRestart;

	public GameObject slots;

	public GameObject slotType1;

	public GameObject slotType2;

	public GameObject slotType3;

	public GameObject slotType4;

	/// <summary>
	/// While this panel is open, Update handles only Cancel and Submit for it.
	/// </summary>
	public GameObject panelConfirm;

	public GameObject infoKeyboard;

	public GameObject infoGamepad;

	public GameObject frameWeekly;

	public GameObject txtModifierPositif;

	public GameObject txtModifierNegatif;

	public GameObject txtModifierTitle;

	public GameObject frameRelic;

	/// <summary>
	/// Both toggles show the inverse of their stored option: on means manual hellbreak is off, or
	/// vibration is enabled.
	/// </summary>
	public Toggle checkAutoHellbreak;

	public Toggle checkVibration;
}
