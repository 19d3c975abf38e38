/*
 * Runs the end-of-stage exit on a lift box. The player either presses the action button inside the
 * trigger or, in non-quest challenge runs and world 4, is finished automatically on touching it.
 * FinishScene awards challenge achievements, the relic heal and the HP score bonus, records the
 * chosen path, and then walks the character back toward the box's x position. Update notices when
 * the character crosses that position and starts GoUp, which raises the lift and loads the next
 * scene. The flags isInBox, isFinishing and isOnFinishPos carry this state between frames, and
 * FixedUpdate keeps the score text in step with the counting tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using FMOD.Studio;
using FMODUnity;

public class BoxSceneFinishGame1 : MonoBehaviour
{
    public GameObject gearLeftFinish;
    public GameObject gearRightFinish;
    public GameObject gearLeftPart; //Appear when the lift starts moving
    public GameObject gearRightPart; //Appear when the lift starts moving
    public bool isFinishing; //if stage already over
    /// <summary>
    /// Set by FinishScene to the side the character must walk toward; Update uses it to detect when
    /// the box centre is reached.
    /// </summary>
    public bool isGoLeft;
    /// <summary>
    /// Latches true when GoUp starts, so Update starts GoUp only once.
    /// </summary>
    public bool isOnFinishPos;
    /// <summary>
    /// When non-empty, picking this box selects this path for the next stage and removes it from
    /// the remaining path list; when empty, the path difficulty just increases.
    /// </summary>
    public string stagePath;
    public int miniBossType;
    /// <summary>
    /// 0 shows the press prompt on path1, any other value shows it on path2.
    /// </summary>
    public int idxPath;
    public bool isInBox;

    // Start is called before the first frame update
    void Start()
    {
        isInBox = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Character returns to box to finish game
        if (isFinishing == true && isOnFinishPos == false)
        {
            // Example: character at x=5 and box at x=3 means isGoLeft is true, so GoUp starts once
            // the character's x falls to 3 or less.
            if (isGoLeft == true && CharManager.instance.transform.position.x <= transform.position.x)
            {
                StartCoroutine(GoUp());
            }
            else
            {
                if (isGoLeft == false && CharManager.instance.transform.position.x >= transform.position.x)
                {
                    StartCoroutine(GoUp());
                }
            }
        }

        // isInBox comes from the trigger enter/exit handlers. The grounded, non-jumping and
        // attackEnable checks also block re-entry, because FinishScene clears attackEnable before
        // its first yield.
        if (isInBox == true && CharManager.instance.attackEnable == true && CharManager.instance.platform.isOnFloor == true
            && CharManager.instance.platform.isFalling == false && CharManager.instance.platform.isJumping == false
            && CharManager.instance.platform.isClawJump == false)
        {
            // Manual finishing covers normal play and quest mode, the cases OnTriggerStay2D does
            // not finish automatically.
            if (GlobalCfg.instance.isChallenge == false || ChallengeCfg.instance.questMode == true)
            {
                if (InputGameManager.instance.action.Action.WasPressed == true && CharManager.instance.platform.isDashing == false && InGameManager.instance.controlEnable == true
                    && InGameManager.instance.isPaused == false)
                {
                    // With this relic the character leaves the stage at full HP, before the
                    // redemption check and HP score bonus in FinishScene read the HP.
                    if (RelicManager.instance.levelIncLife == true)
                    {
                        HPManager.instance.RestoreHp(HPManager.instance.GetFullHp(), false);
                    }

                    UIManager.instance.frameHoldPortal.SetActive(false);
                    LevelManager.instance.WhiteFlash(0.5f, 1f);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                    InputGameManager.instance.VibrateGamepad(0.25f, 0.8f, 0, 0, 0);
                    StartCoroutine(FinishScene());
                }
            }
        }
    }

    //Character on top of Box, finishes automatically in challenge mode or world 4
    void OnTriggerStay2D(Collider2D other)
    {
        // This fires on every physics step while overlapping, but FinishScene sets attackEnable
        // false synchronously, so only the first call passes this check.
        if (CharManager.instance.attackEnable == true && CharManager.instance.platform.isOnFloor == true
            && CharManager.instance.platform.isFalling == false && CharManager.instance.platform.isJumping == false
            && CharManager.instance.platform.isClawJump == false && (GlobalCfg.instance.isChallenge == true || GameManager.instance.world == 4))
        {
            if (ChallengeCfg.instance.questMode == false)
            {
                StartCoroutine(FinishScene());
            }
        }
    }

    //Show the press info to move to next scene
    void OnTriggerEnter2D(Collider2D other)
    {
        if (idxPath == 0)
        {
            UIManager.instance.path1.GetComponent<PathInfo>().infoPress.SetActive(true);
            UIManager.instance.path2.GetComponent<PathInfo>().infoPress.SetActive(false);
        }
        else
        {
            UIManager.instance.path1.GetComponent<PathInfo>().infoPress.SetActive(false);
            UIManager.instance.path2.GetComponent<PathInfo>().infoPress.SetActive(true);
        }
        // Enables the manual press handling in Update.
        isInBox = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Hides every prompt and clears isInBox so a press outside the box does nothing.
        UIManager.instance.frameHoldPortal.SetActive(false);
        UIManager.instance.path1.GetComponent<PathInfo>().infoPress.SetActive(false);
        UIManager.instance.path2.GetComponent<PathInfo>().infoPress.SetActive(false);
        isInBox = false;
    }

    //Unlock achievements if challenge mode
    IEnumerator FinishScene()
    {
        // Only worlds 0 to 2 of these three challenge titles unlock an achievement; other titles
        // or worlds unlock none.
        if (GlobalCfg.instance.isChallenge == true)
        {
            if (ChallengeCfg.instance.challengeTitle == "Bloodlust")
            {
                if (ChallengeCfg.instance.worldSelected == 0)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Gladiator1");
                }
                else if (ChallengeCfg.instance.worldSelected == 1)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Gladiator2");
                }
                else if (ChallengeCfg.instance.worldSelected == 2)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Gladiator3");
                }
            }

            if (ChallengeCfg.instance.challengeTitle == "Madhell")
            {
                if (ChallengeCfg.instance.worldSelected == 0)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Madhell1");
                }
                else if (ChallengeCfg.instance.worldSelected == 1)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Madhell2");
                }
                else if (ChallengeCfg.instance.worldSelected == 2)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Madhell3");
                }
            }

            if (ChallengeCfg.instance.challengeTitle == "Hellrisen")
            {
                if (ChallengeCfg.instance.worldSelected == 0)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Hellrisen1");
                }
                else if (ChallengeCfg.instance.worldSelected == 1)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Hellrisen2");
                }
                else if (ChallengeCfg.instance.worldSelected == 2)
                {
                    AchievementCfg.instance.UnlockAchievement("ACH_Hellrisen3");
                }
            }
        }
        //Relic Redemption (Activate if HP near zero when finish stage)
        if (HPManager.instance.GetHp() <= HPManager.instance.GetFullHp() * CharStatsManager.instance.redemptionHpBelow)
        {
            HPManager.instance.RestoreHp(HPManager.instance.GetFullHp() * CharStatsManager.instance.redemptionRestore, false);
            LevelManager.instance.GreenFlashing(1f, 1f);
        }

        if (stagePath != "")
        {
            UIManager.instance.path1.SetActive(false);
            UIManager.instance.path2.SetActive(false);
            GameManager.instance.stagePath = stagePath;
            // Removes every occurrence of the chosen path text from the list string, e.g. "A"
            // taken from "AB" leaves "B".
            GameManager.instance.liststagePath = GameManager.instance.liststagePath.Replace(stagePath, "");
            GameManager.instance.difficultyPath = 0;
            GameManager.instance.minibossType = miniBossType;
        }
        else
        {
            UIManager.instance.path1.SetActive(false);
            UIManager.instance.path2.SetActive(false);
            GameManager.instance.difficultyPath += 1;
        }

        // doTotScore starts at the pre-bonus score so the later tween can count up from it to the
        // new total.
        ScoreManager.instance.doTotScore = ScoreManager.instance.initScore;
        // The bonus scales the current-to-full HP ratio up to 150, so a full-health finish adds
        // 150 to both the stage and world scores.
        ScoreManager.instance.AddScore(Mathf.RoundToInt((HPManager.instance.GetHp() / HPManager.instance.GetFullHp()) * 150));
        ScoreManager.instance.AddScoreWorld(Mathf.RoundToInt((HPManager.instance.GetHp() / HPManager.instance.GetFullHp()) * 150));
        // Target and init score both become the new total, so the next stage counts from here.
        ScoreManager.instance.targetScore = ScoreManager.instance.GetScore();
        ScoreManager.instance.initScore = ScoreManager.instance.GetScore();
        UIManager.instance.txtTotScore.GetComponent<Text>().text = ScoreManager.instance.doTotScore + " Pts";

        InGameManager.instance.outroScene = true;
        UIManager.instance.framePressSkip.SetActive(true);
        // Only the skip hint matching the active input device is shown; other device types leave
        // both hints as they were.
        if (InputGameManager.instance.deviceType == "Keyboard")
        {
            UIManager.instance.skipKeyboard.SetActive(true);
            UIManager.instance.skipGamepad.SetActive(false);
        }
        else if (InputGameManager.instance.deviceType == "Gamepad")
        {
            UIManager.instance.skipKeyboard.SetActive(false);
            UIManager.instance.skipGamepad.SetActive(true);
        }

        // Both black scene objects scale to 110 on Y over 1.5 seconds while the camera zooms over
        // the same time.
        InGameManager.instance.blackScene1.transform.DOScaleY(110, 1.5f);
        InGameManager.instance.blackScene2.transform.DOScaleY(110, 1.5f);
        MainCamera.instance.ZoomTransitionScene(0.6f, 1.5f);
        InGameManager.instance.controlEnable = false;
        MainCamera.instance.camZoomChar = false;
        CharManager.instance.attackEnable = false;
        InGameManager.instance.controlEnable = false;
        // Movement is stopped and the character is placed just above the box top, keeping its x,
        // before the walk starts.
        CharManager.instance.myRigidbody.velocity = new Vector3(0, 0, 0);
        CharManager.instance.transform.position = new Vector2(CharManager.instance.transform.position.x, transform.position.y + 0.1f);

        yield return new WaitForSeconds(0.4f);
        // From here Update watches for the character reaching the box's x and starts GoUp.
        isFinishing = true;
        // The character walks toward the box centre at its normal speed and faces that way through
        // the scale sign.
        if (CharManager.instance.transform.position.x > transform.position.x) 
        {
            isGoLeft = true;
            CharManager.instance.myRigidbody.velocity = new Vector3(-SpeedManager.instance.speedChar, CharManager.instance.myRigidbody.velocity.y, 0);
            CharManager.instance.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            isGoLeft = false;
            CharManager.instance.myRigidbody.velocity = new Vector3(SpeedManager.instance.speedChar, CharManager.instance.myRigidbody.velocity.y, 0);
            CharManager.instance.transform.localScale = new Vector3(1, 1, 1);
        }

        // The score panel appears 1.5 seconds after the walk was set up, scaling to full size in
        // 0.2 seconds.
        yield return new WaitForSeconds(1.1f);
        UIManager.instance.panelTotScore.SetActive(true);
        UIManager.instance.panelTotScore.GetComponent<RectTransform>().DOScale(1f, 0.2f);

        if (ScoreManager.instance.doTotScore != ScoreManager.instance.GetScore())
        {
            // Counts doTotScore linearly to the final score over 1 second after a 1 second delay;
            // FixedUpdate shows the rounded value as it changes.
            DOTween.To(() => ScoreManager.instance.doTotScore, x => ScoreManager.instance.doTotScore = x, ScoreManager.instance.GetScore(), 1).SetEase(Ease.Linear).SetDelay(1);
        }

        // Snapshots the stage results into the temp fields before the scene changes.
        ScoreManager.instance.tempScoreStage = ScoreManager.instance.GetScore();
        ScoreManager.instance.tempTime = ScoreManager.instance.time;
        ScoreManager.instance.tempDemonsKilled = ScoreManager.instance.demonsKilled;
        ScoreManager.instance.tempSoulsGathered = ScoreManager.instance.soulsGathered;
        SoulManager.instance.tempSoul = SoulManager.instance.GetSoul();
    }

    /// <summary>
    /// Rewrites the total score text on every physics step from doTotScore, rounded to a whole
    /// number.
    /// </summary>
    void FixedUpdate()
    {
        UIManager.instance.txtTotScore.GetComponent<Text>().text = Mathf.RoundToInt(ScoreManager.instance.doTotScore).ToString();
    }

    //Box lift to next scene
    IEnumerator GoUp()
    {
        isOnFinishPos = true;
        // Horizontal motion stops and the character is snapped to the box's x, facing right, so it
        // rides the lift centred.
        CharManager.instance.myRigidbody.velocity = new Vector3(0, CharManager.instance.myRigidbody.velocity.y, 0);
        CharManager.instance.platform.isBackIdle = true;

        // For hero 3, each non-null slot of the six-entry ball array is moved to the FrontChar
        // sorting layer.
        if (GlobalCfg.instance.heroSelected == 3)
        {
            for (int i = 0; i < 6; i++)
            {
                if (CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i] != null)
                {
                    CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].ballAnim.GetComponent<SpriteRenderer>().sortingLayerName = "FrontChar";
                }
            }
        }
        CharManager.instance.transform.localScale = new Vector2(1, 1);
        CharManager.instance.transform.position = new Vector2(transform.position.x, CharManager.instance.transform.position.y);

        // GoUp lasts 9 seconds in total: 1 s of waiting, 2 s of slow gears, then three 2 s steps
        // of rising, with the 2 s fade starting at 7 s and ending when the scene loads.
        yield return new WaitForSeconds(1);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("liftout"), 0);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("chain1"), 0);
        InputGameManager.instance.VibrateGamepad(0.25f, 0.8f, 0, 0, 0);
        // Slow opposite gear spin and visible gear parts come first; the speeds double when the
        // lift actually moves.
        gearLeftFinish.GetComponent<RotationObject>().speed = 0.5f;
        gearRightFinish.GetComponent<RotationObject>().speed = -0.5f;
        MainCamera.instance.CamShakePreset(false, "DeadShake");
        gearLeftPart.SetActive(true);
        gearRightPart.SetActive(true);

        yield return new WaitForSeconds(2f);

        gearLeftFinish.GetComponent<RotationObject>().speed = 1f;
        gearRightFinish.GetComponent<RotationObject>().speed = -1f;
        // Moves the box's parent up 20 units over 10 seconds with an exponential ease-in, so the
        // rise starts slowly and is still going when the scene changes.
        gameObject.transform.parent.DOMoveY(gameObject.transform.parent.transform.position.y + 20f, 10f, false).SetEase(Ease.InExpo);
        MainCamera.instance.CamShakePreset(false, "HitShake");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("liftimpact"), 0);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("liftimpact2"), 0);
        MainCamera.instance.CamShakePreset(false, "LiftShake");
        InputGameManager.instance.VibrateGamepad(0.35f, 0.8f, 0, 0, 0);

        yield return new WaitForSeconds(2f);

        MainCamera.instance.CamShakePreset(false, "LiftShake");

        yield return new WaitForSeconds(2f);

        MainCamera.instance.CamShakePreset(false, "LiftShake");
        LevelManager.instance.blackTransitionUI.DOFade(1f, 2f);

        yield return new WaitForSeconds(2f);

        // Advances the stage before the scene loads; world 4 overrides it below.
        GameManager.instance.stage += 1;

        // An active speed power-up is removed before leaving, turning off its time-scale pauses,
        // camera filters and invincibility so they do not carry into the next scene.
        if (PowerUpManager.instance.speedActive == true)
        {
            PowerUpManager.instance.speedActive = false;
            TimeScaleManager.instance.pauseAnimAcc = false;
            TimeScaleManager.instance.pauseEnemyTime = false;
            TimeScaleManager.instance.pauseParticleDust = false;
            MainCamera.instance.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = false;
            MainCamera.instance.GetComponent<CameraFilterPack_Vision_Aura>().enabled = false;
            PowerUpManager.instance.RemovePowerUp("Speed", "Item");
            LevelManager.instance.WhiteFlash(0.8f, 1f);
            CharManager.instance.invincible = false;
        }

        // A non-quest challenge ends here: music volume is faded and the result scene loads with
        // isWin set.
        if (GlobalCfg.instance.isChallenge == true && ChallengeCfg.instance.questMode == false)
        {
            FMODMusicScript.instance.ChangeParameter("vol", 0, 2f, 1f);
            GameManager.instance.isWin = true;
            SceneManager.LoadScene("Scene_ResultChallenge");
        }
        else if (GameManager.instance.world == 4)
        {
            // World 4 always goes straight to stage 5 as a boss stage, whatever the incremented
            // stage was.
            GameManager.instance.stage = 5;
            GameManager.instance.isBossStage = true;
            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
        else
        {
            // Other cases reload the in-game scene for the current world, with the incremented
            // stage and path data set earlier.
            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
    }
}
