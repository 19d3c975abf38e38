/*
 * Runs the experience and rewards track shown after a run. Start clones one reward icon, frame and
 * number label for each level and sizes the bar in level units. In Scene_LevelResult it also
 * awards LevelCfg.addLevel experience, saves it and animates the bar. Three lists indexed by level
 * number are shared with SetTextReward, which shows only the columns near select and fills in the
 * reward texts. Update starts the ShockwaveShowed flash once the tweened experience passes the old
 * threshold, moves select with left/right after the bar finishes, and on Submit tears down the run
 * managers and loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Playables;
using InControl;
using TMPro;

public class LevelResultScene : MonoBehaviour {
	/// <summary>
	/// Blocks all input handling in Update while true.
	/// </summary>
	public bool onChangeScene;

	public GameObject keyboard;
	public GameObject gamepad;
	public GameObject barFront;
	public GameObject barBack;
	public GameObject bar;
	public GameObject bar2;

	private int maxLevel;
	private int mylevel;
	/// <summary>
	/// Level whose reward column is under the cursor; after a level-up in Start it is moved to the
	/// new level.
	/// </summary>
	public int select;
	public bool controlEnabled;

	/// <summary>
	/// All three lists are indexed by level number: slots 0 and 1 are null, slot 2 of arrRewards is
	/// the iconRewards template itself while the other two lists hold null there, and slots 3 to
	/// maxLevel hold clones.
	/// </summary>
	public List<GameObject> arrRewards = new List<GameObject>();
	public List<GameObject> arrFrameNoLevel = new List<GameObject>();
	public List<GameObject> arrNoLevel = new List<GameObject>();

	public GameObject noLevel;
	public GameObject frameNoLevel;
	public GameObject iconRewards;
	public GameObject scroll;
	public GameObject press;

	public DurationObj duration;

	public Text txtNameReward;
	public Text txtDscReward;
	public Text txtAvailable;

	/// <summary>
	/// Target X scale of bar after the award: levels reached minus one, plus the fraction of the
	/// current level's experience.
	/// </summary>
	public float barScaleX;
	/// <summary>
	/// Experience value tweened from the old total to the new one over 1.5 s; Update compares it
	/// with the level threshold to time the level-up flash.
	/// </summary>
	public float rewardExpTween;

	public int posX;
	public int widthBar;

	public bool levelUp;
	public bool shockwaveShowed;
	/// <summary>
	/// Last direction that moved the cursor: 3 for left, 1 for right, -1 when neither is held.
	/// </summary>
	public int goButton;
	public bool initialized;

	public GameObject dustPart1;
	public GameObject dustPart2;
	public GameObject cloud;

	public  Image whiteFlashUI;
	public GameObject cursor;
	public GameObject shocwave;

	void Start () {
		duration = GetComponent<DurationObj> ();
		levelUp = false;
		shockwaveShowed = false;
		if (!GlobalCfg.instance.dustParticle) {
			dustPart1.SetActive (false);
			dustPart2.SetActive (false);
			cloud.SetActive (false);
		}
		// In Scene_LevelResult input waits until the bar tween calls FinishBar; in any other scene
		// the track can be browsed at once.
		if (SceneManager.GetActiveScene ().name == "Scene_LevelResult") {
			controlEnabled = false;
		} else {
			controlEnabled = true;
		}
		maxLevel = LevelCfg.instance.maxLevel;
		mylevel = SaveDataGame.instance.GetLevelExp ();
		// The cursor starts on the next reward to earn, e.g. saved level 4 selects level 5; at
		// maxLevel it stays on maxLevel.
		select = mylevel + 1;
		if (select > maxLevel) {
			select = maxLevel;
		}
		bar2.GetComponent<RectTransform> ().localPosition = new Vector2 (posX, bar2.GetComponent<RectTransform> ().localPosition.y);
		// bar2 spans the whole track at one scale unit per level step (maxLevel-1 steps), and
		// barBack is placed (maxLevel-1)*widthBar along, at its far end.
		bar2.GetComponent<RectTransform> ().localScale = new Vector2 (maxLevel-1, 1f);
		barFront.GetComponent<RectTransform> ().localPosition = new Vector2 (posX, barFront.GetComponent<RectTransform> ().localPosition.y);
		barBack.GetComponent<RectTransform> ().localPosition = new Vector2 (posX+(maxLevel-1)*widthBar, barBack.GetComponent<RectTransform> ().localPosition.y);
		// The track scrolls left one widthBar per level past 2, e.g. select 6 with widthBar 100
		// gives X = -400; level 1 keeps the authored position.
		if (select != 1) {
			scroll.GetComponent<RectTransform> ().localPosition = new Vector2((select-2)*-widthBar, scroll.GetComponent<RectTransform> ().localPosition.y);
		}
		for (int i = 0; i < 2; i++) {
			arrRewards.Add (null);
			arrFrameNoLevel.Add (null);
			arrNoLevel.Add (null);
		}
		// Level 2 uses the scene's template objects: its icon is stored, while its frame and
		// number slots stay null.
		arrFrameNoLevel.Add (null);
		arrNoLevel.Add (null);
		arrRewards.Add (iconRewards);
		if (SaveDataGame.instance.GetLevelExp () == 1) {
			arrRewards [2].GetComponent<Image> ().color = new Color (0.4f, 0.4f, 0.4f);
		}
		// Each clone is offset (i-2)*widthBar from its template, because the templates sit in
		// level 2's column.
		for (int i = 3; i<=maxLevel; i++) {
			GameObject newRewards = Instantiate (iconRewards, iconRewards.transform.parent) as GameObject;
			arrRewards.Add (newRewards);
			newRewards.transform.localPosition = new Vector2(iconRewards.transform.localPosition.x+((i-2)*widthBar), iconRewards.transform.localPosition.y+0.1f);
			newRewards.GetComponent<Animator> ().Play ("IconRewards" + i.ToString ());
			if (LevelCfg.instance.typeReward [i] == "Talent") {
				newRewards.transform.localScale = new Vector2 (0.5f, 0.5f);
			} else {
				newRewards.transform.localScale = new Vector2 (0.9f, 0.9f);
			}
			GameObject newFrameNoLevel = Instantiate (frameNoLevel, frameNoLevel.transform.parent) as GameObject;
			arrFrameNoLevel.Add (newFrameNoLevel);
			// The last level's frame plays a different animation, is nudged by a fixed offset and
			// is tweened toward scale 1.138.
			if (i == maxLevel) {
				newFrameNoLevel.GetComponent<Animator> ().Play ("FrameNoLevel2");
				newFrameNoLevel.transform.localPosition = new Vector2 (frameNoLevel.transform.localPosition.x + ((i - 2) * widthBar)-0.4f, frameNoLevel.transform.localPosition.y-0.43f);
				newFrameNoLevel.transform.DOScale (1.138f, 1.138f);
			} else {
				newFrameNoLevel.transform.localPosition = new Vector2 (frameNoLevel.transform.localPosition.x + ((i - 2) * widthBar), frameNoLevel.transform.localPosition.y);
			}
			GameObject newNoLevel = Instantiate (noLevel, noLevel.transform.parent) as GameObject;
			arrNoLevel.Add (newNoLevel);
			newNoLevel.transform.localPosition = new Vector2(noLevel.transform.localPosition.x+((i-2)*widthBar), noLevel.transform.localPosition.y);
			newNoLevel.GetComponent<TextMeshProUGUI> ().text = ("" + i.ToString ());
			if (i > SaveDataGame.instance.GetLevelExp ()) {
				newRewards.GetComponent<Image> ().color = new Color (0.4f, 0.4f, 0.4f);
			}
			// Only columns within three levels of select stay active, e.g. select 10 shows levels
			// 7 to 13.
			if (i <= select-4 || i >= select+4) {
				arrRewards [i].SetActive (false);
				arrFrameNoLevel [i].SetActive (false);
				arrNoLevel [i].SetActive (false);
			}
		}

		// Bar scale counts levels: levels reached minus one, plus exp over the threshold
		// totNextExp + incExpNextLevel*level. Level 3 with exp 50, totNextExp 100 and
		// incExpNextLevel 50 gives 2 + 50/250 = 2.2. At maxLevel no fraction is added.
		if (SaveDataGame.instance.GetLevelExp () == LevelCfg.instance.maxLevel) {
			bar.GetComponent<RectTransform> ().localScale = new Vector2 (mylevel-1, 1f);
		} else {
			bar.GetComponent<RectTransform> ().localScale = new Vector2 (mylevel-1 + (1f*(SaveDataGame.instance.gameData.exp))/(SaveDataGame.instance.gameData.totNextExp + LevelCfg.instance.incExpNextLevel*SaveDataGame.instance.GetLevelExp ()), 1f);
		}

		// Runs while select is still one past the saved level, before any experience is awarded.
		SetTextReward ();
		if (SceneManager.GetActiveScene ().name == "Scene_LevelResult") {
			if (SaveDataGame.instance.GetLevelExp () < LevelCfg.instance.maxLevel) {
				rewardExpTween = SaveDataGame.instance.gameData.exp;
				// rewardExpTween moves separately from the saved value, so Update can see when the
				// displayed experience crosses the old threshold.
				DOTween.To (() => rewardExpTween, x => rewardExpTween = x, (SaveDataGame.instance.gameData.exp + LevelCfg.instance.addLevel), 1.5f).SetEase (Ease.Linear);
				SaveDataGame.instance.gameData.exp += LevelCfg.instance.addLevel;
				// At most one level is gained per award: the threshold is subtracted once and the
				// remainder carries over, e.g. exp 230 against a threshold of 200 leaves 30 at the
				// next level.
				if (SaveDataGame.instance.gameData.exp >= SaveDataGame.instance.gameData.totNextExp + LevelCfg.instance.incExpNextLevel * SaveDataGame.instance.GetLevelExp ()) {
					SaveDataGame.instance.gameData.exp = (SaveDataGame.instance.gameData.exp - (SaveDataGame.instance.gameData.totNextExp + LevelCfg.instance.incExpNextLevel * SaveDataGame.instance.GetLevelExp ()));
					SaveDataGame.instance.AddLevelExp (1);
					mylevel = SaveDataGame.instance.GetLevelExp ();
					select = mylevel;
					// A Blight reward is granted here by passing its price to AddBlight; other
					// reward types are not granted here.
					if (LevelCfg.instance.typeReward [select] == "Blight") {
						LevelCfg.instance.AddBlight (LevelCfg.instance.priceReward [select]);
					}
					mylevel = SaveDataGame.instance.GetLevelExp ();
					levelUp = true;
				}
				SaveDataGame.instance.SaveGameData ();
			}
			// Recomputed with the possibly new level and remainder, so after a level-up the bar
			// grows past the old level boundary.
			if (SaveDataGame.instance.GetLevelExp () == LevelCfg.instance.maxLevel) {
				barScaleX = (mylevel-1);
			} else {
				barScaleX = (mylevel - 1) + (1f * (SaveDataGame.instance.gameData.exp)) / (SaveDataGame.instance.gameData.totNextExp + LevelCfg.instance.incExpNextLevel * SaveDataGame.instance.GetLevelExp ());
			}
			// Input is enabled only when this 1 s tween completes.
			bar.GetComponent<RectTransform> ().DOScaleX (barScaleX, 1f).SetEase (Ease.Linear).OnComplete(() => FinishBar());
			SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("bar_charge"), 0f);
		}
		initialized = true;
	}

	/// <summary>
	/// Replays the per-level animation on every active cloned icon, levels 3 and up.
	/// </summary>
	public void SetIconRewards () {
		for (int i = 3; i <= maxLevel; i++) {
			if (arrRewards [i].activeSelf) {
				arrRewards [i].GetComponent<Animator> ().Play ("IconRewards" + i.ToString ());
			}
		}
	}

	void SetTextReward() {
		// Uses the same ±3 window as Start, but also re-enables columns that come back into range
		// and restarts their animation.
		for (int i = 3; i <= maxLevel; i++) {
			if (i <= select-4 || i >= select+4) {
				arrRewards [i].SetActive (false);
				arrFrameNoLevel [i].SetActive (false);
				arrNoLevel [i].SetActive (false);
			} else {
				arrRewards [i].SetActive (true);
				arrRewards [i].GetComponent<Animator> ().Play ("IconRewards" + i.ToString ());
				arrFrameNoLevel [i].SetActive (true);
				arrNoLevel [i].SetActive (true);
			}
		}
		// Level 1 has no reward entry, so only the hidden description is shown.
		if (select != 1) {
			if (LevelCfg.instance.typeReward [select] == "Weapon") {
				txtNameReward.GetComponent<I2.Loc.Localize>().SetTerm("PUArok" + LevelCfg.instance.nameReward [select]);
				txtDscReward.GetComponent<I2.Loc.Localize>().SetTerm("DscPUArok" + LevelCfg.instance.nameReward [select]);
				if (select <= SaveDataGame.instance.GetLevelExp ()) {
					txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("WeaponAvailable");
				} else {
					txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("Weapon");
				}
				txtAvailable.text = "[" + txtAvailable.text + "]";
			} else if (LevelCfg.instance.typeReward [select] == "Relic") {
				for (int i = 0; i < RelicCfg.instance.totRelic; i++) {
					if (RelicCfg.instance.nameRelic [i] == LevelCfg.instance.nameReward [select]) {
						txtNameReward.GetComponent<I2.Loc.Localize>().SetTerm("Rlc" + RelicCfg.instance.nameRelic [i]);
						txtDscReward.GetComponent<I2.Loc.Localize>().SetTerm("Dsc" + RelicCfg.instance.nameRelic [i]);
						if (select <= SaveDataGame.instance.GetLevelExp ()) {
							txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("RelicAvailable");
						} else {
							txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("Relic");
						}
						txtAvailable.text = "[" + txtAvailable.text + "]";
					}
				}
			} else if (LevelCfg.instance.typeReward [select] == "Talent") {
				txtNameReward.GetComponent<I2.Loc.Localize>().SetTerm(LevelCfg.instance.nameReward [select]);
				txtDscReward.GetComponent<I2.Loc.Localize>().SetTerm("Dsc" + LevelCfg.instance.nameReward [select]);
				if (select <= SaveDataGame.instance.GetLevelExp ()) {
					txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("TalentAvailable");
				} else {
					txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("Talent");
				}
				txtAvailable.text = "[" + txtAvailable.text + "]";
			} else if (LevelCfg.instance.typeReward [select] == "Blight") {
				txtNameReward.GetComponent<I2.Loc.Localize>().SetTerm(LevelCfg.instance.nameReward [select]);
				txtDscReward.GetComponent<I2.Loc.Localize>().SetTerm("DscReward" + LevelCfg.instance.nameReward [select]);
				// The Blight description's "[]" placeholder is replaced by the reward's category.
				txtDscReward.text = txtDscReward.text.Replace ("[]", LevelCfg.instance.categoryReward [select]);
				if (select <= SaveDataGame.instance.GetLevelExp ()) {
					txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("BonusBlight");
				} else {
					txtAvailable.GetComponent<I2.Loc.Localize>().SetTerm("Blight");
				}
				txtAvailable.text = "[" + txtAvailable.text + "]";
			}

			// Rewards above the saved level keep their locked type label but show ??? as
			// description.
			if (select > SaveDataGame.instance.GetLevelExp ()) {
				txtDscReward.text = "???";
			}
		} else {
			txtDscReward.text = "???";
		}
	}

	void FinishBar() { // When the experience bar has finished filling, enable control
		controlEnabled = true;
	}

	/// <summary>
	/// Pauses the scroll and bar tweens and bounces the cursor. It then lights the new reward icon,
	/// flashes whiteFlashUI and refreshes the texts, which now show the reward as available.
	/// </summary>
	public IEnumerator ShockwaveShowed() {
		scroll.transform.DOPause ();
		bar.GetComponent<RectTransform> ().DOPause ();


		// DOKill(true) completes any pending cursor bounce before a new one starts.
		cursor.transform.DOKill (true);

		cursor.transform.DOScaleY (1.2f, 0.1f);
		cursor.transform.DOScaleY (1f, 0.1f).SetDelay(0.1f);

		arrRewards[select].GetComponent<Image> ().DOColor (new Color(1f, 1f, 1f), 0.3f);
		whiteFlashUI.DOKill(false);
		whiteFlashUI.enabled = true;
		whiteFlashUI.color = new Color (1f, 1f, 1f, 0.5f);
		whiteFlashUI.DOFade (0f, 0.2f).SetAutoKill();
		SetTextReward ();
		// After the 1 s hold, a Talent reward is counted in the achievement stat, the scroll
		// tweens are dropped and the bar tween paused above resumes.
		yield return new WaitForSeconds (1f);

		if (LevelCfg.instance.typeReward [select] == "Talent") {
			AchievementCfg.instance.SubmitStats ("STA_TalentsOwned", 1);
		}
		scroll.transform.DOKill (false);
		bar.GetComponent<RectTransform> ().DOTogglePause ();
	}

	void Update () {
		if (keyboard != null && gamepad != null) {
			if (InputGameManager.instance.deviceType == "Keyboard") {
				keyboard.SetActive (true);
				gamepad.SetActive (false);
			} else if (InputGameManager.instance.deviceType == "Gamepad") {
				keyboard.SetActive (false);
				gamepad.SetActive (true);
			}
		}

		// After a level-up GetLevelExp() is already the new level, so subtracting 1 gives the
		// threshold of the level just left; shockwaveShowed limits the coroutine to one start.
		if (levelUp && !shockwaveShowed && rewardExpTween >= SaveDataGame.instance.gameData.totNextExp + LevelCfg.instance.incExpNextLevel * (SaveDataGame.instance.GetLevelExp ()-1)) {
			shockwaveShowed = true;
			StartCoroutine (ShockwaveShowed ());
		}

		if (controlEnabled && !onChangeScene) {
			// Hold-to-repeat: the first frame of a press moves once and arms a 0.6 s timer. While
			// held, goButton blocks further steps unless OnEnded reports the timer ended, which
			// rearms it for 0.1 s and forces a step.
			if (InputGameManager.instance.action.Left) {

				bool islock = false;
				if (duration.OnEnded ("RollLeft")) {
					duration.AddDuration ("RollLeft", 0.1f);
					islock = true;
				}
				if (!duration.IsRunning ("RollLeft")) {
					duration.AddDuration ("RollLeft", 0.6f);
				}
				if (goButton != 3 || islock) {
					goButton = 3;
					// Left stops at level 2, the first reward column.
					if (select > 2) {
						cursor.transform.DOKill (true);
						cursor.transform.DOScaleY (1.2f, 0.1f).SetDelay (0.4f);
						cursor.transform.DOScaleY (1f, 0.1f).SetDelay (0.5f);
						
						SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("buttonList"), 0f);

						select -= 1;
						// Kills the running scroll tween without completing it, so the new move
						// starts from the current position.
						scroll.transform.DOKill (false);
						scroll.transform.DOLocalMoveX ((select-2)*-widthBar, 0.5f);
						SetTextReward ();
					}
				}
			} else if (InputGameManager.instance.action.Right) {
				bool islock = false;
				if (duration.OnEnded ("RollRight")) {
					duration.AddDuration ("RollRight", 0.1f);
					islock = true;
				}
				if (!duration.IsRunning ("RollRight")) {
					duration.AddDuration ("RollRight", 0.6f);
				}
				if (goButton != 1 || islock) {
					goButton = 1;
					// Right stops at maxLevel.
					if (select < maxLevel) {
						cursor.transform.DOKill (true);
						cursor.transform.DOScaleY (1.2f, 0.1f).SetDelay (0.4f);
						cursor.transform.DOScaleY (1f, 0.1f).SetDelay (0.5f);

						SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("buttonList"), 0f);
						select += 1;

						scroll.transform.DOKill (false);
						scroll.transform.DOLocalMoveX ((select-2)*-widthBar, 0.5f);
						SetTextReward ();
					}
				}

			} else {
				// Releasing both directions clears goButton and stops the timers, so the next
				// press steps at once.
				goButton = -1;
				duration.StopDuration ("RollLeft");
				duration.StopDuration ("RollRight");

			}
			// Submit only leaves this screen in Scene_LevelResult; elsewhere the track is
			// view-only.
			if (SceneManager.GetActiveScene ().name == "Scene_LevelResult") {
				if (InputGameManager.instance.action.Submit) {
					if (GameManager.instance.isWin) {
						// The run ends after world 4, or after world 3 when isEarlyAccess is set.
						if (!GlobalCfg.instance.isEarlyAccess && GameManager.instance.world >= 4 || GlobalCfg.instance.isEarlyAccess && GameManager.instance.world >= 3) { // End of the game
							// SceneManager.LoadScene takes effect on a later frame, so the
							// destroys below still run after this request.
							if (GlobalCfg.instance.isChallenge) {
								SoundManagerScript.instance.StopAllCoroutines ();
								SoundManagerScript.instance.PlayMainMenuMusic ();
								SceneManager.LoadScene ("Scene_Challenge", LoadSceneMode.Single);
							}
							if (GameManager.instance != null) {
								Destroy (GameManager.instance.gameObject);
							}

							if (PowerUpManager.instance != null) {
								Destroy (PowerUpManager.instance.gameObject);
							}

							if (TalentManager.instance != null) {
								Destroy (TalentManager.instance.gameObject);
							}
							// Outside challenge mode, the ending scene depends on isEarlyAccess
							// and the selected hero.
							if (!GlobalCfg.instance.isChallenge) {
								if (GlobalCfg.instance.isEarlyAccess) {
									SceneManager.LoadScene ("Scene_EndingEarly", LoadSceneMode.Single);
								} else {
									SceneManager.LoadScene ("Scene_Ending" + GlobalCfg.instance.heroSelected, LoadSceneMode.Single);
								}
							}
						} else {
							// After a mid-run win, a challenge run tears down all four managers;
							// otherwise they are kept and the next world's scene is loaded by
							// number.
							if (GlobalCfg.instance.isChallenge) {
								if (GameManager.instance != null) {
									Destroy (GameManager.instance.gameObject);
								}

								if (PowerUpManager.instance != null) {
									Destroy (PowerUpManager.instance.gameObject);
								}

								if (TalentManager.instance != null) {
									Destroy (TalentManager.instance.gameObject);
								}
								if (GlobalGameManager.instance != null) {
									Destroy (GlobalGameManager.instance.gameObject);
								}
								SoundManagerScript.instance.StopAllCoroutines ();
								SoundManagerScript.instance.PlayMainMenuMusic ();
								SceneManager.LoadScene ("Scene_Challenge", LoadSceneMode.Single);
							} else {
								SceneManager.LoadScene ("Scene_InGame" + GameManager.instance.world, LoadSceneMode.Single);
							}
						}
					} else {
						// A loss always tears down the run managers, then returns to the
						// challenge, weekly challenge or home menu.
						if (GameManager.instance != null) {
							Destroy (GameManager.instance.gameObject);
						}

						if (PowerUpManager.instance != null) {
							Destroy (PowerUpManager.instance.gameObject);
						}

						if (TalentManager.instance != null) {
							Destroy (TalentManager.instance.gameObject);
						}
						if (GlobalGameManager.instance != null) {
							Destroy (GlobalGameManager.instance.gameObject);
						}
						if (GlobalCfg.instance.isChallenge) {
							SoundManagerScript.instance.StopAllCoroutines ();
							SoundManagerScript.instance.PlayMainMenuMusic ();
							SceneManager.LoadScene ("Scene_Challenge", LoadSceneMode.Single);
						} else if (GlobalCfg.instance.isWeeklyChallenge) {
							SoundManagerScript.instance.StopAllCoroutines ();
							SoundManagerScript.instance.PlayMainMenuMusic ();
							SceneManager.LoadScene ("Scene_WeeklyChallenge", LoadSceneMode.Single);
						} else {
							SoundManagerScript.instance.StopAllCoroutines ();
							SoundManagerScript.instance.PlayMainMenuMusic ();
							SceneManager.LoadScene ("Scene_Home", LoadSceneMode.Single);
						}
					}
				}
			}
		}
	}
}
