/*
 * Runs the title screen: a camera-drop intro, a scrolling main-menu column, and the mode, rewards,
 * grimoire, options, credits, patch-notes and quit panels reached from it. Start launches the
 * intro coroutine, whose tween ends in FinishDownCam; that call enables input and shows either the
 * patch notes or the main menu. Update routes input by which panels are active, and an open quit
 * confirmation overrides all of it. FixedUpdate keeps badges, device prompts and two leaderboard
 * slots in step with shared singletons. Each change to selectButtonUp is followed by SetPosButton,
 * and a chosen mode runs a coroutine that fades out, discards the GameManager and loads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using InControl;
using UnityEngine.SceneManagement;
using FMODUnity;

/// <summary>
/// Single MonoBehaviour that owns all title-screen input and panel switching; the static instance
/// assigned in Awake exposes it.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first copy to wake. Update reads instance.panelCredits and instance.panelOptions,
    /// which are this object's own fields once any duplicates are destroyed.
    /// </summary>
    public static MainMenuManager instance;
    /// <summary>
    /// Disabled in Start and enabled only while the rewards panel is open, so its own per-frame
    /// logic runs just then. Submit from the patch notes and Cancel disable it again.
    /// </summary>
    public LevelResultScene rewardsScene;
    /// <summary>
    /// Handled like rewardsScene. It is enabled, with selectGrim reset to 0, only when the grimoire
    /// entry is chosen.
    /// </summary>
    public GrimmoireManager grimScene;
    /// <summary>
    /// Holds the Scrollbar for the patch notes. Opening the notes sets its value to 1, the top, and
    /// holding Up or Down shifts it by 0.004 per frame.
    /// </summary>
    public GameObject scrollText;
    public GameObject canvasUIScreen;
    public GameObject panelMainMenu, title, centerButton;
    /// <summary>
    /// Main-menu column entries, indexed by selectButtonUp. SetPosButton reads arrTxtSelect at the
    /// same index, so that list needs at least as many entries as this one. Entry 2 is the grimoire
    /// item, greyed out and jumped over while the saved grimoire equals the default.
    /// </summary>
    public List<GameObject> arrBtnSelect = new List<GameObject>();
    /// <summary>
    /// Mode buttons on the start panel, indexed by selectButtonLeft: 0 loads Scene_Home, 1 loads
    /// Scene_Challenge, 2 loads Scene_WeeklyChallenge. The left/right loops touch indices 0 to 2,
    /// so three entries and three matching arrTxtSelect2 labels are needed. Start may hide entry 2.
    /// </summary>
    public List<GameObject> arrBtnSelect2 = new List<GameObject>();
    public List<GameObject> arrTxtSelect = new List<GameObject>();
    public List<GameObject> arrTxtSelect2 = new List<GameObject>();
    public List<GameObject> arrBtnSelect3 = new List<GameObject>();
    public List<GameObject> arrTxtSelect3 = new List<GameObject>();
    /// <summary>
    /// Badge objects. Index 0 mirrors the first character of the saved notification string and sits
    /// on main entry 0. Index 1 mirrors the second character and sits on main entry 2.
    /// </summary>
    public List<GameObject> notifikasi = new List<GameObject>();
    public Animator btnStart;
    /// <summary>
    /// selectButtonUp is the main-menu entry, selectButtonLeft the mode, and selectTab the options
    /// tab (0 game, 1 controls). goButton holds the direction that last moved a selection (3 up, 1
    /// down, 2 left, 0 right, -1 none), so a held input does not step every frame.
    /// </summary>
    public int selectButtonUp, selectButtonUp2, selectButtonLeft, goButton, selectTab;
    /// <summary>
    /// controlEnable gates menu input. It is false until the intro camera lands and is cleared
    /// again once a mode's scene change starts. downIntroScene is true only while the intro camera
    /// tween is running.
    /// </summary>
    public bool controlEnable, downIntroScene;
    public Image whiteFlashUI, blackTransitionUI;
    /// <summary>
    /// Timers keyed by name: IdleToVideo (set to 25 on any activity), RollUp and RollDown
    /// (hold-to-repeat), and delaySubmit (0.3 after the patch notes close through Submit).
    /// </summary>
    public DurationObj duration;
    public GameObject panelUpdatePatch;
    public GameObject panelStart, panelStart2, panelOptions, panelOptions2, panelGrimmoire, panelGrimmoire2, panelGrimmoire3, panelRewards, panelGame, panelCredits;
    public GameObject panelControlGamepad, panelControlKeyboard, panelControl, tabSelector1, tabSelector2, lineGamepad, lineKeyboard;
    public GameObject infoGamepad, infoKeyboard, infoGamepad2, infoKeyboard2, infoGamepadCredits, infoKeyboardCredits, infoGamepadReset, infoKeyboardReset;
    public GameObject keyPC, dustPart1, dustPart2, cloud;
    /// <summary>
    /// centerPos is the vertical anchor that the selected main entry moves to. Both transforms get
    /// an endless yoyo pulse on their X scale.
    /// </summary>
    public Transform centerPos, centerPos2;
    public GameObject panelConsole;
    public GameObject infoGamepadPatch, infoKeyboardPatch, infoGamepadConfirm, infoKeyboardConfirm, btnPatch, btnGamepadPatch, btnKeyboardPatch ,panelConfirm, panelLeaderboad;
    /// <summary>
    /// FinishDownCam compares version's label text with the saved version to decide whether the
    /// patch notes open on arrival.
    /// </summary>
    public Text version, txtPlayerWeek, txtKingHell;
    public RawImage imgPlayerWeek, imgKingHell;
    /// <summary>
    /// Step counter for the two leaderboard slots, advanced in FixedUpdate. 0 waits for the global
    /// board, 1 waits for modifier data, 2 waits for the weekly board, and 3 means both slots are
    /// filled.
    /// </summary>
    private int showingRank;
    public Text txtTimeEnds;
    /// <summary>
    /// Scrolled credits content. Tweens move its local Y from 0 or -350 up to 2840. Manual nudges
    /// only apply while Y is above 10 (upward) or below 2500 (downward).
    /// </summary>
    public GameObject creditsScroll;

    private void Awake()
    {
        // Keeps the first instance and destroys the GameObject of any later copy, so instance
        // refers to a single live menu.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The quit confirmation starts closed; while it is open, Update handles no other menu
        // input.
        panelConfirm.SetActive(false);

        Cursor.visible = false;

        // Both sub-screens stay inert until their menu entries enable them.
        rewardsScene.enabled = false;
        grimScene.enabled = false;

        // DurationObj must sit on the same GameObject, because every timer check in Update goes
        // through this reference.
        duration = GetComponent<DurationObj>();

        if (GlobalCfg.instance.expoBuildRelease)
        {
            // In expo builds the idle timer starts at once. When Update sees it end,
            // GlobalCfg.trailer flips, and any Submit, Skip or navigation input sets it back to
            // 25.
            duration.AddDuration("IdleToVideo", 25);
        }

        // Instantly gives centerButton the 1.76 scale that SetPosButton grows it back to after
        // each selection change.
        centerButton.transform.DOScale(new Vector3(1.76f, 1.76f, 1.76f), 0);
        SoundManagerScript.instance.StopAllCoroutines();
        SoundManagerScript.instance.PlayMainMenuMusic();

        // The coroutine waits 0.1 seconds before moving the camera, so the layout below is in
        // place first.
        StartCoroutine(IntroMainMenuScene());

        // Lays out the column around selectButtonUp, which is still 0 here.
        SetPosButton();
        // Snaps centerPos2 to X scale 1; after 0.5 seconds it starts an endless InOutQuad yoyo
        // between 1 and 1.6.
        centerPos2.DOScaleX(1, 0);
        centerPos2.DOScaleX(1, 0.5f);
        centerPos2.DOScaleX(1.6f, 0.5f).SetDelay(0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        // Draws the first mode button over the second, matching the first-mode selection made when
        // the start panel opens.
        arrBtnSelect2[0].GetComponent<SpriteRenderer>().sortingOrder = 1;
        arrBtnSelect2[1].GetComponent<SpriteRenderer>().sortingOrder = -1;

        // Requests the global board for the first leaderboard slot. FixedUpdate waits for IsShowed
        // before reading rank 0 from it.
        LeaderboardCfg.instance.Init("Quest Mode", "Global", false, 1);

        if (GlobalCfg.instance.consoleRelease || !GlobalCfg.instance.steamEnable)
        {
            // With the third mode button hidden, the other two shift 5 world units right to stay
            // centred. Right navigation then stops at index 1.
            arrBtnSelect2[2].SetActive(false);
            arrBtnSelect2[0].transform.position = new Vector2(arrBtnSelect2[0].transform.position.x + 5.0f, arrBtnSelect2[0].transform.position.y);
            arrBtnSelect2[1].transform.position = new Vector2(arrBtnSelect2[1].transform.position.x + 5.0f, arrBtnSelect2[1].transform.position.y);
        }

        // Clears the challenge title, quest flag and timer flag each time the menu starts.
        ChallengeCfg.instance.challengeTitle = "";
        ChallengeCfg.instance.questMode = false;
        ChallengeCfg.instance.timerOn = false;
    }

    /// <summary>
    /// Intro camera drop. After 0.1 seconds it marks the intro as running and tweens the camera
    /// down to Y -10.5269 over 4 seconds, calling FinishDownCam at the end. Submit or Skip in
    /// Update kill this tween and replay the same move over 0.5 seconds, and a killed tween does
    /// not fire OnComplete, so FinishDownCam runs once either way.
    /// </summary>
    private IEnumerator IntroMainMenuScene()
    {
        yield return new WaitForSeconds(0.1f);
        downIntroScene = true;
        CamObject.instance.transform.DOMove(new Vector2(CamObject.instance.transform.position.x, -10.5269f), 4, false).OnComplete(() => {
            FinishDownCam();
        });
    }

    /// <summary>
    /// Polls shared state every physics step: badge visibility, grimoire greying, device-specific
    /// prompts and the leaderboard slots. It reads no input, so it keeps running while any panel is
    /// open.
    /// </summary>
    void FixedUpdate()
    {

        //NOTIFICATION
        if (SaveDataGame.instance.gameData.notifikasi[0] == '1')
        {
            // Characters 0 and 1 of the saved notification string act as flags: '1' shows the
            // badge, and any other character hides it. The string must be at least two characters
            // long.
            notifikasi[0].SetActive(true);
        }
        else
        {
            notifikasi[0].SetActive(false);
        }

        if (SaveDataGame.instance.gameData.notifikasi[1] == '1')
        {
            notifikasi[1].SetActive(true);
        }
        else
        {
            notifikasi[1].SetActive(false);
        }
        //=========================

        //GRIMMOIRE VISIBILITY (HIDE ON EXPO)
        if (SaveDataGame.instance.gameData.grimmoire == SaveDataGame.instance.gameData.defaultGrimmoire && !GlobalCfg.instance.expoBuildRelease)
        {
            // Greys the grimoire entry while the saved grimoire equals the default, outside expo
            // builds. The blue-channel test stops the colour being rewritten once it is grey, and
            // alpha is taken from entry 3's current colour instead of being reset.
            if(arrBtnSelect[2].GetComponent<SpriteRenderer>().color.b != 0.3f)
            {
                arrBtnSelect[2].GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f, arrBtnSelect[3].GetComponent<SpriteRenderer>().color.a);
                arrTxtSelect[2].GetComponent<Text>().color = new Color(0.3f, 0.3f, 0.3f, arrTxtSelect[3].GetComponent<Text>().color.a);
            }
        }
        //=================================

        //CONTROL SCHEME
        if (InputGameManager.instance.deviceType == "Keyboard")
        {
            // Each keyboard/gamepad pair of prompts follows the device InputGameManager reports. A
            // deviceType other than these two strings leaves every prompt as it was.
            lineKeyboard.SetActive(true);
            lineGamepad.SetActive(false);
            infoKeyboard.SetActive(true);
            infoGamepad.SetActive(false);
            infoKeyboard2.SetActive(true);
            infoGamepad2.SetActive(false);
            infoKeyboardCredits.SetActive(true);
            infoGamepadCredits.SetActive(false);
            keyPC.SetActive(true);
            infoKeyboardPatch.SetActive(true);
            infoGamepadPatch.SetActive(false);
            infoKeyboardConfirm.SetActive(true);
            infoGamepadConfirm.SetActive(false);
            btnGamepadPatch.SetActive(false);
            btnKeyboardPatch.SetActive(true);
            infoKeyboardReset.SetActive(true);
            infoGamepadReset.SetActive(false);
        }
        else if (InputGameManager.instance.deviceType == "Gamepad")
        {
            lineGamepad.SetActive(true);
            lineKeyboard.SetActive(false);
            infoGamepad.SetActive(true);
            infoKeyboard.SetActive(false);
            infoGamepad2.SetActive(true);
            infoKeyboard2.SetActive(false);
            infoKeyboardCredits.SetActive(false);
            infoGamepadCredits.SetActive(true);
            keyPC.SetActive(false);
            infoKeyboardPatch.SetActive(false);
            infoGamepadPatch.SetActive(true);
            infoKeyboardConfirm.SetActive(false);
            infoGamepadConfirm.SetActive(true);
            btnGamepadPatch.SetActive(true);
            btnKeyboardPatch.SetActive(false);
            infoKeyboardReset.SetActive(false);
            infoGamepadReset.SetActive(true);
        }
        //===================

        //CHECK LEADERBOARD
        if (showingRank == 1 && ModifierCfg.instance.isGetModifier)
        {
            // Runs once, after the global slot is filled and modifier data has arrived. It
            // requests a weekly board named with the current weekly date as ddMMyy, two digits
            // each for day, month and year, and moves to step 2.
            LeaderboardCfg.instance.showingMode = "Weekly " + ModifierCfg.instance.GetCurrentWeekly().ToString("ddMMyy");
            LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, "Global", false, 1);
            showingRank += 1;
        }

        if (LeaderboardCfg.instance.IsShowed())
        {
            // Step 0 fills the all-time slot from rank 0 of the global board. An empty name means
            // no entry, so the default avatar is shown at scale (1, 1). Otherwise the fetched
            // profile texture is shown with Y scale -1, flipped vertically.
            if (showingRank == 0)
            {
                showingRank += 1;
                txtKingHell.text = LeaderboardCfg.instance.GetUserAccountName(0);
                if (txtKingHell.text != "")
                {
                    imgKingHell.GetComponent<RectTransform>().localScale = new Vector2(1, -1);
                    imgKingHell.GetComponent<RawImage>().texture = LeaderboardCfg.instance.GetUserProfile(0);
                }
                else
                {
                    imgKingHell.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                    imgKingHell.GetComponent<RawImage>().texture = LeaderboardCfg.instance.avatar;
                }
            }
            else if (showingRank == 2)
            {
                // Step 2 fills the weekly slot the same way from the weekly board, then moves to 3
                // so neither slot is written again.
                showingRank += 1;
                txtPlayerWeek.text = LeaderboardCfg.instance.GetUserAccountName(0);
                if (txtPlayerWeek.text != "")
                {
                    imgPlayerWeek.GetComponent<RectTransform>().localScale = new Vector2(1, -1);
                    imgPlayerWeek.GetComponent<RawImage>().texture = LeaderboardCfg.instance.GetUserProfile(0);
                }
                else
                {
                    imgPlayerWeek.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                    imgPlayerWeek.GetComponent<RawImage>().texture = LeaderboardCfg.instance.avatar;
                }
            }
        }
        //==========================
    }

    /// <summary>
    /// Reads input once per frame and routes it by panel, in this order: the quit confirmation,
    /// then the main-menu column, then whichever sub-panel is open. Each branch tests panel
    /// activeSelf flags, so the set of visible panels is the menu's state.
    /// </summary>
    void Update()
    {
        //DEBUG ONLY
        if (GlobalCfg.instance.debugConsoleEnable && InputGameManager.instance.action.debugConsole.WasPressed && InputGameManager.instance.action.debugConsole.WasPressed)
        {
            // Toggles the debug console. Opening it shows the cursor and focuses an emptied input
            // field; closing it hides the cursor, clears the field and deactivates it.
            if (panelConsole.activeSelf)
            {
                Cursor.visible = false;
                panelConsole.SetActive(false);
                ConsoleInGame.instance.textInput.text = "";
                ConsoleInGame.instance.textInput.DeactivateInputField();
            }
            else
            {
                Cursor.visible = true;
                panelConsole.SetActive(true);
                ConsoleInGame.instance.textInput.text = "";
                ConsoleInGame.instance.textInput.Select();
                ConsoleInGame.instance.textInput.ActivateInputField();
            }
        }    
        //================

        if (GlobalCfg.instance.expoBuildRelease)
        {
            if (duration.OnEnded("IdleToVideo"))
            {
                // When the idle timer ends in expo builds, trailer alternates: 0 becomes 1, and 1
                // becomes 2, which wraps to 0.
                GlobalCfg.instance.trailer += 1;
                if (GlobalCfg.instance.trailer > 1)
                {
                    GlobalCfg.instance.trailer = 0;
                }
            }
        }

        if (InputGameManager.instance.action.Submit.WasPressed || InputGameManager.instance.action.Skip.WasPressed)
        {
            // Any Submit or Skip counts as activity and sets the idle timer back to 25.
            duration.AddDuration("IdleToVideo", 25);

            if (downIntroScene)
            {
                // Skips the intro. The running 4-second drop is killed and replaced by a
                // 0.5-second move to the same target, so FinishDownCam still ends the intro.
                downIntroScene = false;
                CamObject.instance.transform.DOKill();
                CamObject.instance.transform.DOMove(new Vector2(CamObject.instance.transform.position.x, -10.5269f), 0.5f, false).OnComplete(() => {
                    FinishDownCam();
                });
            }
        }

        // While the quit confirmation is open, this whole block is bypassed and only the popup
        // branch at the end reads input.
        if (!panelConfirm.activeSelf)//CONTROL IN GAME
        {
            if (panelMainMenu.activeSelf)
            {
                if (controlEnable)
                {
                    // Hold-to-repeat. On the first frame of Up, goButton is not 3, so the
                    // selection steps and RollUp is armed at 0.6. While Up is held, goButton
                    // blocks further steps until RollUp reports it has ended; it is then re-armed
                    // at 0.1 and firstPress forces a step. Holding Up thus steps once, pauses for
                    // 0.6, then steps every 0.1 until index 0.
                    if (InputGameManager.instance.action.Up)
                    {
                        duration.AddDuration("IdleToVideo", 25);

                        bool firstPress = false;

                        if (duration.OnEnded("RollUp"))
                        {
                            duration.AddDuration("RollUp", 0.1f);
                            firstPress = true;
                        }

                        if (!duration.IsRunning("RollUp"))
                        {
                            duration.AddDuration("RollUp", 0.6f);
                        }

                        if (goButton != 3 || firstPress == true)
                        {
                            goButton = 3;

                            // Stops at index 0. Each step plays the list sound, swaps the Default
                            // and Select animations, and re-lays the column.
                            if (selectButtonUp > 0)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));

                                arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Default");
                                selectButtonUp -= 1;
                                arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Select");
                                SetPosButton();

                                // The greyed grimoire entry is jumped over: landing on 2 with the
                                // default grimoire moves on to 1 in the same press, so 3 goes to 2
                                // and then to 1.
                                if (SaveDataGame.instance.gameData.grimmoire == SaveDataGame.instance.gameData.defaultGrimmoire)
                                {
                                    if(selectButtonUp == 2)
                                    {
                                        arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Default");
                                        selectButtonUp -= 1;
                                        arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Select");
                                        SetPosButton();
                                    }
                                }
                            }
                        }
                    }
                    else if (InputGameManager.instance.action.Down)
                    {
                        // Mirrors the Up handling, using RollDown and goButton 1.
                        duration.AddDuration("IdleToVideo", 25);

                        bool firstPress = false;

                        if (duration.OnEnded("RollDown"))
                        {
                            duration.AddDuration("RollDown", 0.1f);
                            firstPress = true;
                        }

                        if (!duration.IsRunning("RollDown"))
                        {
                            duration.AddDuration("RollDown", 0.6f);
                        }

                        if (goButton != 1 || firstPress == true)
                        {
                            goButton = 1;

                            // Stops at the last entry, Count - 1.
                            if (selectButtonUp < arrBtnSelect.Count - 1)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));

                                arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Default");
                                selectButtonUp += 1;
                                arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Select");
                                SetPosButton();

                                // Jumps over index 2 going down (1 to 2 to 3) under the same
                                // default-grimoire condition, except in expo builds, where entry 2
                                // is the quit item.
                                if (SaveDataGame.instance.gameData.grimmoire == SaveDataGame.instance.gameData.defaultGrimmoire
                                    && selectButtonUp == 2 && !GlobalCfg.instance.expoBuildRelease)
                                {
                                    arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Default");
                                    selectButtonUp += 1;
                                    arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Select");
                                    SetPosButton();
                                }
                            }
                        }
                    }
                    else
                    {
                        // With neither direction held, goButton and both repeat timers are
                        // cleared, so the next press steps at once and the 0.6 pause restarts.
                        goButton = -1;
                        duration.StopDuration("RollDown");
                        duration.StopDuration("RollUp");
                    }

                    // The patch key opens the patch notes from the main menu, scrolled to the top
                    // and with the cursor shown. It does nothing in expo or console builds or
                    // while the notes are already open.
                    if (InputGameManager.instance.action.Patch.WasPressed && !panelUpdatePatch.activeSelf && !GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.consoleRelease)
                    {
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));
                        panelMainMenu.SetActive(false);
                        panelLeaderboad.SetActive(false);
                        panelUpdatePatch.SetActive(true);
                        scrollText.GetComponent<Scrollbar>().value = 1;
                        Cursor.visible = true;
                    }
                }

                //MAIN MENU

                if (InputGameManager.instance.action.Submit.WasPressed
                && !duration.IsRunning("delaySubmit"))
                {
                    // delaySubmit blocks this choice for 0.3 after the patch notes close through
                    // Submit. A Submit here also counts as activity for the idle timer.
                    duration.AddDuration("IdleToVideo", 25);

                    if (downIntroScene)
                    {
                        downIntroScene = false;
                        CamObject.instance.transform.DOKill();
                        CamObject.instance.transform.DOMove(new Vector2(CamObject.instance.transform.position.x, -10.5269f), 0.5f, false).OnComplete(() => {
                            FinishDownCam();
                        });
                    }
                    else
                    {
                        if (controlEnable)
                        {
                            // Entries by selectButtonUp: 0 start, 1 rewards, 2 grimoire, 3
                            // options, 4 credits, 5 quit confirmation. In expo builds, 0 starts
                            // Quest Mode directly, 1 opens options and 2 opens the quit
                            // confirmation.
                            if (selectButtonUp == 0)
                            {
                                if (GlobalCfg.instance.expoBuildRelease)
                                {
                                    // Expo builds skip the mode panel. controlEnable is cleared
                                    // right after the coroutine starts, so no menu input is taken
                                    // during the fade.
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    StartCoroutine(ChangeSceneToGame("en-US"));
                                    controlEnable = false;
                                }
                                else
                                {
                                    // Opens the mode panel with the first mode selected. Each
                                    // button is set instantly (duration 0) to the selected look
                                    // (Select, scale 2.2, alpha 1) or the unselected one (Default,
                                    // 2, 0.6); the third is restyled only if Start left it active.
                                    title.SetActive(false);
                                    panelStart.SetActive(true);
                                    panelMainMenu.SetActive(false);
                                    panelLeaderboad.SetActive(false);
                                    btnPatch.SetActive(false);
                                    selectButtonLeft = 0;
                                    goButton = -1;

                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));

                                    arrBtnSelect2[1].GetComponent<Animator>().Play("Default");
                                    arrBtnSelect2[1].transform.DOScale(2f, 0);
                                    arrBtnSelect2[1].GetComponent<SpriteRenderer>().DOFade(0.6f, 0);
                                    arrTxtSelect2[1].GetComponent<Text>().DOFade(0.75f, 0);

                                    arrBtnSelect2[0].GetComponent<Animator>().Play("Select");
                                    arrBtnSelect2[0].transform.DOScale(2.2f, 0);
                                    arrBtnSelect2[0].GetComponent<SpriteRenderer>().DOFade(1f, 0);
                                    arrTxtSelect2[0].GetComponent<Text>().DOFade(1.15f, 0);

                                    if (arrBtnSelect2[2].activeSelf)
                                    {
                                        arrBtnSelect2[2].GetComponent<Animator>().Play("Default");
                                        arrBtnSelect2[2].transform.DOScale(2f, 0);
                                        arrBtnSelect2[2].GetComponent<SpriteRenderer>().DOFade(0.6f, 0);
                                        arrTxtSelect2[2].GetComponent<Text>().DOFade(0.75f, 0);
                                    }
                                    
                                    selectButtonUp2 = 0;
                                }
                            }
                            else if (selectButtonUp == 1 && !GlobalCfg.instance.expoBuildRelease)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                panelMainMenu.SetActive(false);
                                panelLeaderboad.SetActive(false);
                                btnPatch.SetActive(false);
                                // rewardsScene is enabled first, then SetIconRewards is called on
                                // it.
                                panelRewards.SetActive(true);
                                rewardsScene.enabled = true;
                                rewardsScene.SetIconRewards();
                            }
                            else if (selectButtonUp == 2 && !GlobalCfg.instance.expoBuildRelease)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                panelMainMenu.SetActive(false);
                                panelLeaderboad.SetActive(false);
                                btnPatch.SetActive(false);
                                panelGrimmoire.SetActive(true);
                                panelGrimmoire2.SetActive(true);
                                panelGrimmoire3.SetActive(true);
                                // The grimoire screen always opens on its first entry, because
                                // selectGrim is reset before InitScreen.
                                grimScene.selectGrim = 0;
                                grimScene.enabled = true;
                                grimScene.InitScreen();

                                //REMOVE NOTIF GRIMOIRE
                                SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
                                // Together with the Remove above, this replaces character 1 of the
                                // notification string with '0', so "11" becomes "1" and then "10".
                                // It is then saved, and the next FixedUpdate hides the badge on
                                // entry 2.
                                SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "0");
                                SaveDataGame.instance.SaveGameData();
                                //===========================
                            }
                            else if (selectButtonUp == 3 || (selectButtonUp == 1 && GlobalCfg.instance.expoBuildRelease))
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                // Opens options on the game tab with the control pages hidden.
                                // GameOptions' current selector is hidden before its index resets
                                // to 0 and the first selector is shown, so only one selector stays
                                // visible.
                                panelOptions.SetActive(true);
                                panelOptions2.SetActive(true);
                                panelGame.SetActive(true);
                                panelControlGamepad.SetActive(false);
                                panelControlKeyboard.SetActive(false);
                                panelControl.SetActive(false);
                                tabSelector1.SetActive(true);
                                tabSelector2.SetActive(false);
                                panelMainMenu.SetActive(false);
                                panelLeaderboad.SetActive(false);
                                btnPatch.SetActive(false);

                                GameOptions.instance.arrSelector[GameOptions.instance.selectUpDown].SetActive(false);
                                GameOptions.instance.selectUpDown = 0;
                                GameOptions.instance.arrSelector[GameOptions.instance.selectUpDown].SetActive(true);
                                GameOptions.instance.CheckSelectUpDown();
                            }
                            else if (selectButtonUp == 4)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                panelMainMenu.SetActive(false);
                                panelLeaderboad.SetActive(false);
                                btnPatch.SetActive(false);
                                panelCredits.SetActive(true);

                                // Credits restart from local position 0. After a 1-second delay
                                // they scroll linearly up to Y 2840; SetSpeedBased makes 70 a
                                // speed in units per second, so the pass takes about 40.6 seconds.
                                // FinishCredits then loops them.
                                creditsScroll.transform.DOKill();
                                creditsScroll.transform.localPosition = new Vector2(0, 0);
                                creditsScroll.transform.DOLocalMoveY(2840, 70, false).SetSpeedBased(true).SetDelay(1).SetEase(Ease.Linear).OnComplete(() => {
                                    FinishCredits();
                                });
                            }
                            else if (selectButtonUp == 5 || (selectButtonUp == 2 && GlobalCfg.instance.expoBuildRelease))
                            {
                                // Quit only opens the confirmation; Application.Quit is called
                                // from the popup branch.
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));
                                panelConfirm.SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            {
                if (panelStart.activeSelf)
                {
                    if (controlEnable)
                    {
                        // Left and Right do not repeat while held. goButton 2 or 0 blocks further
                        // steps until the input returns to neutral and goButton is set back to -1.
                        if ((InputGameManager.instance.action.Left))
                        {
                            duration.AddDuration("IdleToVideo", 25);

                            if (goButton != 2)
                            {
                                goButton = 2;

                                // Left stops at 0. The loop restyles every visible mode button
                                // over 0.5 seconds: the chosen one gets Select, scale 2.2, alpha 1
                                // and sorting order 1 so it draws on top; the others get Default,
                                // 2, 0.6 and -1.
                                if (selectButtonLeft > 0)
                                {
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));

                                    selectButtonLeft -= 1;
                                    selectButtonUp2 = 0;

                                    for (int x = 0; x < 3; x++)
                                    {
                                        if (arrBtnSelect2[x].activeSelf)
                                        {
                                            if (x == selectButtonLeft)
                                            {
                                                arrBtnSelect2[x].GetComponent<Animator>().Play("Select");
                                                arrBtnSelect2[x].transform.DOScale(2.2f, 0.5f);
                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
                                                arrTxtSelect2[x].GetComponent<Text>().DOFade(1.15f, 0.5f);

                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().sortingOrder = 1;
                                            }
                                            else
                                            {
                                                arrBtnSelect2[x].GetComponent<Animator>().Play("Default");
                                                arrBtnSelect2[x].transform.DOScale(2f, 0.5f);
                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().DOFade(0.6f, 0.5f);
                                                arrTxtSelect2[x].GetComponent<Text>().DOFade(0.75f, 0.5f);

                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().sortingOrder = -1;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if ((InputGameManager.instance.action.Right))
                        {
                            duration.AddDuration("IdleToVideo", 25);

                            if (goButton != 0)
                            {
                                goButton = 0;

                                // Right stops at index 2 when the third button is shown and at 1
                                // when it is hidden. With it hidden, 0 goes to 1 and no further.
                                if ((selectButtonLeft < 2 && arrBtnSelect2[2].activeSelf) || (selectButtonLeft < 1 && !arrBtnSelect2[2].activeSelf))
                                {
                                    selectButtonUp2 = 0;

                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));

                                    selectButtonLeft += 1;

                                    for (int x = 0; x < 3; x++)
                                    {
                                        if (arrBtnSelect2[x].activeSelf)
                                        {
                                            if (x == selectButtonLeft)
                                            {
                                                arrBtnSelect2[x].GetComponent<Animator>().Play("Select");
                                                arrBtnSelect2[x].transform.DOScale(2.2f, 0.5f);
                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
                                                arrTxtSelect2[x].GetComponent<Text>().DOFade(1.15f, 0.5f);

                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().sortingOrder = 1;
                                            }
                                            else
                                            {
                                                arrBtnSelect2[x].GetComponent<Animator>().Play("Default");
                                                arrBtnSelect2[x].transform.DOScale(2f, 0.5f);
                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().DOFade(0.6f, 0.5f);
                                                arrTxtSelect2[x].GetComponent<Text>().DOFade(0.75f, 0.5f);

                                                arrBtnSelect2[x].GetComponent<SpriteRenderer>().sortingOrder = -1;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            goButton = -1;
                        }

                        // The patch key on the mode panel closes that panel and opens the patch
                        // notes with the title shown. Closing the notes returns to the main menu,
                        // not to this panel.
                        if (InputGameManager.instance.action.Patch.WasPressed && !panelUpdatePatch.activeSelf && !GlobalCfg.instance.expoBuildRelease)
                        {
                            scrollText.GetComponent<Scrollbar>().value = 1;
                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));
                            panelMainMenu.SetActive(false);
                            panelLeaderboad.SetActive(false);
                            panelStart.SetActive(false);
                            title.SetActive(true);
                            if (!GlobalCfg.instance.consoleRelease) btnPatch.SetActive(true);
                            panelUpdatePatch.SetActive(true);
                            Cursor.visible = true;
                        }

                        if (InputGameManager.instance.action.Submit.WasPressed
                        && !duration.IsRunning("delaySubmit"))
                        {
                            // Submit starts the chosen mode's transition and clears controlEnable.
                            // selectButtonLeft 1 or any value above it also writes '0' into
                            // notification character 0 and saves, which hides the badge on main
                            // entry 0.
                            if (selectButtonUp2 == 0)
                            {
                                if (selectButtonLeft == 0)
                                {
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    StartCoroutine(ChangeSceneToGame("en-US"));
                                    controlEnable = false;
                                }
                                else if (selectButtonLeft == 1)
                                {
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    StartCoroutine(ChangeSceneToChallenge("en-US"));
                                    controlEnable = false;

                                    //REMOVE NOTIF GAUNTET
                                    SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(0, 1);
                                    SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(0, "0");
                                    SaveDataGame.instance.SaveGameData();
                                    //===========================------
                                }
                                else
                                {
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    StartCoroutine(ChangeSceneToDailyChallenge("en-US"));
                                    controlEnable = false;

                                    //REMOVE NOTIF GAUNTET
                                    SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(0, 1);
                                    SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(0, "0");
                                    SaveDataGame.instance.SaveGameData();
                                    //===========================------
                                }
                            }
                        }
                    }
                }

                if (instance.panelCredits.activeSelf)
                {
                    // Holding Up or Down kills the auto-scroll; the killed tween never reaches
                    // FinishCredits, so it stays stopped until the credits reopen. Each frame, Up
                    // lowers Y by 10 while Y is above 10, and Down raises it by 10 while Y is
                    // below 2500.
                    if ((InputGameManager.instance.action.Up))
                    {
                        creditsScroll.transform.DOKill();

                        if (creditsScroll.transform.localPosition.y > 10)
                        {
                            creditsScroll.transform.localPosition = new Vector2(creditsScroll.transform.localPosition.x, creditsScroll.transform.localPosition.y - 10);
                        }
                    }
                    else if ((InputGameManager.instance.action.Down))
                    {
                        creditsScroll.transform.DOKill();

                        if (creditsScroll.transform.localPosition.y < 2500)
                        {
                            creditsScroll.transform.localPosition = new Vector2(creditsScroll.transform.localPosition.x, creditsScroll.transform.localPosition.y + 10);
                        }
                    }
                }

                // The tab keys pick the options tab. CheckTab runs even when that tab is already
                // selected, which replays the sound and re-initialises the control page. The keys
                // are ignored while GameOptions' reset confirmation is open.
                if (instance.panelOptions.activeSelf && !GameOptions.instance.confirmReset.activeSelf)
                {
                    if (InputGameManager.instance.action.Tab1.WasPressed)
                    {
                        selectTab = 0;
                        CheckTab();
                    }
                    else if (InputGameManager.instance.action.Tab2.WasPressed)
                    {
                        selectTab = 1;
                        CheckTab();
                    }

                    if (InputGameManager.instance.action.LeftTab.WasPressed)
                    {
                        selectTab = 0;
                        CheckTab();
                    }

                    if (InputGameManager.instance.action.RightTab.WasPressed)
                    {
                        selectTab = 1;
                        CheckTab();
                    }
                }

                if (panelUpdatePatch.activeSelf)
                {
                    // Patch notes scroll by 0.004 of the Scrollbar range per frame, where value 1
                    // is the top. Input is ignored while the intro camera is still running.
                    if (InputGameManager.instance.action.Down && !downIntroScene)
                    {
                        scrollText.GetComponent<Scrollbar>().value -= 0.004f;
                    }
                    else if (InputGameManager.instance.action.Up && !downIntroScene)
                    {
                        scrollText.GetComponent<Scrollbar>().value += 0.004f;
                    }
                    
                    if (InputGameManager.instance.action.Submit.WasPressed && !downIntroScene)
                    {
                        // Arms the 0.3 delay that the main-menu Submit check waits out.
                        duration.AddDuration("delaySubmit", 0.3f);
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));

                        // Closes every sub-panel and disables both sub-screens, so the main menu
                        // returns in one step whichever panel was open underneath.
                        panelGrimmoire.SetActive(false);
                        panelGrimmoire2.SetActive(false);
                        panelGrimmoire3.SetActive(false);
                        grimScene.enabled = false;

                        panelRewards.SetActive(false);
                        rewardsScene.enabled = false;

                        panelOptions.SetActive(false);
                        panelOptions2.SetActive(false);
                        panelGame.SetActive(false);
                        panelControlGamepad.SetActive(false);
                        panelControlKeyboard.SetActive(false);
                        panelControl.SetActive(false);
                        panelCredits.SetActive(false);

                        panelUpdatePatch.SetActive(false);
                        Cursor.visible = false;

                        title.SetActive(true);

                        panelStart.SetActive(false);
                        panelMainMenu.SetActive(true);
                        if (GlobalCfg.instance.steamEnable) panelLeaderboad.SetActive(true);
                        else panelLeaderboad.SetActive(false);
                        if (!GlobalCfg.instance.consoleRelease) btnPatch.SetActive(true);
                        rewardsScene.keyboard.SetActive(false);
                        rewardsScene.gamepad.SetActive(false);

                        // Every column entry is set to Default and Select plays on the kept
                        // selectButtonUp, which restores the earlier highlight.
                        for (int x = 0; x < arrBtnSelect.Count; x++)
                        {
                            arrBtnSelect[x].GetComponent<Animator>().Play("Default");
                        }
                        arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Select");
                    }
                }

                // Cancel backs out of any sub-panel to the main menu, saving option data first if
                // options were open. It is ignored during the intro, while controlEnable is false
                // (for example after a mode is chosen), and while the reset confirmation is open.
                if (InputGameManager.instance.action.Cancel.WasPressed && !downIntroScene && controlEnable && !GameOptions.instance.confirmReset.activeSelf)
                {
                    if (panelOptions.activeSelf)
                    {
                        SaveDataGame.instance.SaveOptionData();
                    }

                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"));

                    panelGrimmoire.SetActive(false);
                    panelGrimmoire2.SetActive(false);
                    panelGrimmoire3.SetActive(false);
                    grimScene.enabled = false;

                    panelRewards.SetActive(false);
                    rewardsScene.enabled = false;

                    panelOptions.SetActive(false);
                    panelOptions2.SetActive(false);
                    panelGame.SetActive(false);
                    panelControlGamepad.SetActive(false);
                    panelControlKeyboard.SetActive(false);
                    panelControl.SetActive(false);
                    panelCredits.SetActive(false);
                    // Stops the credits tween, so its OnComplete cannot restart the loop behind
                    // the main menu.
                    creditsScroll.transform.DOKill();

                    panelUpdatePatch.SetActive(false);
                    Cursor.visible = false;

                    title.SetActive(true);

                    panelStart.SetActive(false);
                    panelMainMenu.SetActive(true);
                    if (GlobalCfg.instance.steamEnable) panelLeaderboad.SetActive(true);
                    else panelLeaderboad.SetActive(false);
                    if (!GlobalCfg.instance.consoleRelease) btnPatch.SetActive(true);
                    rewardsScene.keyboard.SetActive(false);
                    rewardsScene.gamepad.SetActive(false);

                    for (int x = 0; x < arrBtnSelect.Count; x++)
                    {
                        arrBtnSelect[x].GetComponent<Animator>().Play("Default");
                    }
                    arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Select");
                }
            }
        }
        else//CONTROL IN POPUP WINDOW
        {
            // Popup input: Cancel closes the confirmation and Submit quits the application. Both
            // require controlEnable.
            if (InputGameManager.instance.action.Cancel.WasPressed && controlEnable)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"));
                panelConfirm.SetActive(false);
            }
            if (InputGameManager.instance.action.Submit.WasPressed && controlEnable)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Re-lays the main-menu column around selectButtonUp over 0.5 seconds. Each entry's running
    /// tweens are killed first, so a quick second press replaces the previous layout instead of
    /// competing with it. Entry x moves to Y = centerPos.y + (selectButtonUp - x) * 1.7, so earlier
    /// entries sit above the selection.
    /// </summary>
    public void SetPosButton()
    {
        // Restarts the centre marker's pulse: X scale snaps to 1, grows to 1.8 over 0.5 seconds,
        // then yoyos between 1.8 and 2.4 forever.
        centerPos.DOScaleX(1, 0);
        centerPos.DOScaleX(1.8f, 0.5f);
        centerPos.DOScaleX(2.4f, 0.5f).SetDelay(0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);

        // centerButton shrinks to 0 over 0.1 seconds and, after a 0.5-second delay, grows back to
        // 1.76, so it pops on every selection change.
        centerButton.transform.DOScale(new Vector3(0, 0, 0), 0.1f);
        centerButton.transform.DOScale(new Vector3(1.76f, 1.76f, 1.76f), 0.5f).SetDelay(0.5f).SetEase(Ease.InOutQuad);

        for (int x = 0; x < arrBtnSelect.Count; x++)
        {
            arrBtnSelect[x].GetComponent<SpriteRenderer>().DOKill();
            arrTxtSelect[x].GetComponent<Text>().DOKill();
            arrBtnSelect[x].transform.DOKill();
            arrTxtSelect[x].GetComponent<RectTransform>().DOKill();

            if (x == selectButtonUp)
            {
                // Selected entry: full alpha, moved onto centerPos, button scale 1.84 and label
                // scale 0.5.
                arrBtnSelect[x].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
                arrTxtSelect[x].GetComponent<Text>().DOFade(1f, 0.5f);

                arrBtnSelect[x].transform.DOMoveY(centerPos.position.y, 0.5f);
                arrBtnSelect[x].transform.DOScale(1.84f, 0.5f);
                arrTxtSelect[x].GetComponent<RectTransform>().DOScale(0.5f, 0.5f);

                // Badges ride on entries 0 and 2 and get the same alpha as their button in each
                // case.
                if (x == 0)
                {
                    notifikasi[0].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
                }
                else if (x == 2)
                {
                    notifikasi[1].GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
                }
            }
            else if (x == selectButtonUp - 1 || x == selectButtonUp + 1)
            {
                // Direct neighbours: alpha 0.8, button 1.68, label 0.45, one 1.7 step above or
                // below.
                arrBtnSelect[x].GetComponent<SpriteRenderer>().DOFade(0.8f, 0.5f);
                arrTxtSelect[x].GetComponent<Text>().DOFade(0.8f, 0.5f);

                arrBtnSelect[x].transform.DOMoveY(centerPos.position.y + ((selectButtonUp - x) * 1.7f), 0.5f);
                arrBtnSelect[x].transform.DOScale(1.68f, 0.5f);
                arrTxtSelect[x].GetComponent<RectTransform>().DOScale(0.45f, 0.5f);

                if (x == 0)
                {
                    notifikasi[0].GetComponent<SpriteRenderer>().DOFade(0.8f, 0.5f);
                }
                else if (x == 2)
                {
                    notifikasi[1].GetComponent<SpriteRenderer>().DOFade(0.8f, 0.5f);
                }
            }
            else if (x == selectButtonUp + 2)
            {
                // Only the entry two below the selection stays visible, at alpha 0.5; the one two
                // above falls into the hidden case. For selectButtonUp 2, entry 4 moves to
                // centerPos.y - 3.4 at alpha 0.5, while entry 0 moves to centerPos.y + 3.4 and
                // fades out.
                arrBtnSelect[x].GetComponent<SpriteRenderer>().DOFade(0.5f, 0.5f);
                arrTxtSelect[x].GetComponent<Text>().DOFade(0.5f, 0.5f);

                arrBtnSelect[x].transform.DOMoveY(centerPos.position.y + ((selectButtonUp - x) * 1.7f), 0.5f);
                arrBtnSelect[x].transform.DOScale(1.36f, 0.5f);
                arrTxtSelect[x].GetComponent<RectTransform>().DOScale(0.35f, 0.5f);

                if (x == 0)
                {
                    notifikasi[0].GetComponent<SpriteRenderer>().DOFade(0.5f, 0.5f);
                }
                else if (x == 2)
                {
                    notifikasi[1].GetComponent<SpriteRenderer>().DOFade(0.5f, 0.5f);
                }
            }
            else 
            {
                // All remaining entries fade out over 0.2 seconds but still move to their slots,
                // so they slide in from the right place when the selection reaches them.
                arrBtnSelect[x].GetComponent<SpriteRenderer>().DOFade(0f, 0.2f);
                arrTxtSelect[x].GetComponent<Text>().DOFade(0f, 0.2f);
                arrBtnSelect[x].transform.DOMoveY(centerPos.position.y + ((selectButtonUp - x) * 1.7f), 0.5f);
                arrBtnSelect[x].transform.DOScale(1.4399999f, 0.5f);
                arrTxtSelect[x].GetComponent<RectTransform>().DOScale(0.375f, 0.5f);

                if (x == 0)
                {
                    notifikasi[0].GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
                }
                else if (x == 2)
                {
                    notifikasi[1].GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
                }
            }

            if (x >= arrBtnSelect.Count && GlobalCfg.instance.expoBuildRelease)
            {
                arrBtnSelect[x].GetComponent<SpriteRenderer>().DOKill();
                arrBtnSelect[x].GetComponent<SpriteRenderer>().DOFade(0f, 0);
                arrTxtSelect[x].GetComponent<Text>().DOKill();
                arrTxtSelect[x].GetComponent<Text>().DOFade(0f, 0);
            }
        }
    }

    /// <summary>
    /// Plays the list sound and shows the page for selectTab: 0 shows game settings, 1 shows the
    /// control page for the current device. Any other value only plays the sound.
    /// </summary>
    public void CheckTab()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));

        if (selectTab == 0)
        {
            panelGame.SetActive(true);
            panelControlGamepad.SetActive(false);
            panelControlKeyboard.SetActive(false);
            panelControl.SetActive(false);
            tabSelector1.SetActive(true);
            tabSelector2.SetActive(false);
        }
        else if (selectTab == 1)
        {
            panelGame.SetActive(false);
            if (InputGameManager.instance.deviceType == "Keyboard")
            {
                // Keyboard page: both selection indices reset to 0 before InitKeyboard, and the
                // selector moves onto the first entry of arrAction2.
                panelControlKeyboard.SetActive(true);
                panelControlGamepad.SetActive(false);
                panelControl.SetActive(true);

                ControlOptions.instance.selectUp = 0;
                ControlOptions.instance.selectLeftRight = 0;
                ControlOptions.instance.InitKeyboard();

                ControlOptions.instance.selector.gameObject.transform.position = new Vector2(ControlOptions.instance.arrAction2[0].transform.position.x, ControlOptions.instance.arrAction2[0].transform.position.y);
            }
            else if (InputGameManager.instance.deviceType == "Gamepad")
            {
                // Gamepad page: the current type tab returns to its default animation using the
                // old selectLeftRight. Only after InitKey and the selector move is selectLeftRight
                // replaced by the saved gamepad control type. For any other deviceType, no control
                // page appears but the tab selectors still switch.
                panelControlKeyboard.SetActive(false);
                panelControlGamepad.SetActive(true);
                panelControl.SetActive(true);

                ControlOptions.instance.arrType[ControlOptions.instance.selectLeftRight].GetComponent<Animator>().Play("TabDefault2");
                ControlOptions.instance.InitKey();
                ControlOptions.instance.selectUp = 0;

                ControlOptions.instance.selector.gameObject.transform.position = new Vector2(ControlOptions.instance.selector.gameObject.transform.position.x, ControlOptions.instance.arrAction[0].transform.position.y);
                ControlOptions.instance.selectLeftRight = SaveDataGame.instance.optionData.controlTypeGamepad;
            }

            tabSelector1.SetActive(false);
            tabSelector2.SetActive(true);
        }
    }

    public void FinishDownCam()
    {
        // Ends the intro, reached from the camera tween's OnComplete. It enables input, flashes
        // white at alpha 0.8 fading over 1 second, and shows the UI canvas.
        controlEnable = true;
        downIntroScene = false;
        whiteFlashUI.enabled = true;
        whiteFlashUI.color = new Color(1f, 1f, 1f, 0.8f);
        whiteFlashUI.DOFade(0f, 1f);
        canvasUIScreen.SetActive(true);
        // The patch notes open instead of the main menu only when the saved version differs from
        // the version label, outside expo and console builds. The label is saved at once, so the
        // notes appear once per new version.
        if (SaveDataGame.instance.gameData.version != version.text && !GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.consoleRelease)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));
            panelUpdatePatch.SetActive(true);
            Cursor.visible = true;

            SaveDataGame.instance.gameData.version = version.text;
            SaveDataGame.instance.SaveGameData();
        }
        else
        {
            // The leaderboard panel shows only with steamEnable, and the patch button on all but
            // console builds; the same rules apply wherever the main menu is shown again.
            panelMainMenu.SetActive(true);
            if (GlobalCfg.instance.steamEnable) panelLeaderboad.SetActive(true);
            else panelLeaderboad.SetActive(false);
            if (!GlobalCfg.instance.consoleRelease) btnPatch.SetActive(true);
        }
        title.SetActive(true);

        // Selection restarts at the top entry; Select plays only if that entry's object is active.
        selectButtonUp = 0;
        if (arrBtnSelect[selectButtonUp].activeSelf)
        {
            arrBtnSelect[selectButtonUp].GetComponent<Animator>().Play("Select");
        }
    }

    /// <summary>
    /// Quest Mode transition: a white flash, the title sound 0.6 seconds later, a 3-second fade to
    /// black 2 seconds after that, then GameManager's object is destroyed and Scene_Home loads,
    /// about 5.6 seconds in all. Callers clear controlEnable right after starting it.
    /// </summary>
    public IEnumerator ChangeSceneToGame(string languageCode)//STORY MODE
    {
        Debug.Log("Quest Mode");

        // Kills any flash fade still running from FinishDownCam, so the new 0.8 alpha is not
        // overwritten by it.
        whiteFlashUI.DOKill();
        whiteFlashUI.color = new Color(1f, 1f, 1f, 0.8f);
        whiteFlashUI.enabled = true;
        whiteFlashUI.DOFade(0, 1);
        yield return new WaitForSeconds(0.6f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("risingHellTitle"));
        yield return new WaitForSeconds(2f);
        blackTransitionUI.enabled = true;
        blackTransitionUI.DOFade(1, 3);
        yield return new WaitForSeconds(3f);
        // Destroy only takes effect at the end of the frame, so the static reference is cleared as
        // well, leaving GameManager.instance null before the next scene loads.
        Destroy(GameManager.instance.gameObject);
        GameManager.instance = null;
        SceneManager.LoadScene("Scene_Home");

        yield break;
    }
    /// <summary>
    /// Same timeline as ChangeSceneToGame, ending in Scene_Challenge; mode index 1 starts it.
    /// </summary>
    public IEnumerator ChangeSceneToChallenge(string languageCode)//CHALLENGES
    {
        Debug.Log("Gauntlet Mode");

        whiteFlashUI.DOKill();
        whiteFlashUI.color = new Color(1f, 1f, 1f, 0.8f);
        whiteFlashUI.enabled = true;
        whiteFlashUI.DOFade(0, 1);
        yield return new WaitForSeconds(0.6f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("risingHellTitle"));
        yield return new WaitForSeconds(2f);
        blackTransitionUI.enabled = true;
        blackTransitionUI.DOFade(1, 3);
        yield return new WaitForSeconds(3f);
        Destroy(GameManager.instance.gameObject);
        GameManager.instance = null;
        SceneManager.LoadScene("Scene_Challenge");

        yield break;
    }
    /// <summary>
    /// Same timeline again, ending in Scene_WeeklyChallenge; mode index 2 starts it.
    /// </summary>
    public IEnumerator ChangeSceneToDailyChallenge(string languageCode)//CHALLENGES
    {
        Debug.Log("Daily Challenge");

        whiteFlashUI.DOKill();
        whiteFlashUI.color = new Color(1f, 1f, 1f, 0.8f);
        whiteFlashUI.enabled = true;
        whiteFlashUI.DOFade(0, 1);
        yield return new WaitForSeconds(0.6f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("risingHellTitle"));
        yield return new WaitForSeconds(2f);
        blackTransitionUI.enabled = true;
        blackTransitionUI.DOFade(1, 3);
        yield return new WaitForSeconds(3f);
        Destroy(GameManager.instance.gameObject);
        GameManager.instance = null;
        SceneManager.LoadScene("Scene_WeeklyChallenge");

        yield break;
    }

    /// <summary>
    /// Credits loop. After each pass this restarts from Y -350, waits 2 seconds and scrolls to 2840
    /// at 65 units per second (3190 units, about 49 seconds), then calls itself again. Cancel or a
    /// manual scroll kills the tween, which ends the loop.
    /// </summary>
    public void FinishCredits()
    {
        creditsScroll.transform.DOKill();
        creditsScroll.transform.localPosition = new Vector2(0, -350);
        creditsScroll.transform.DOLocalMoveY(2840, 65, false).SetSpeedBased(true).SetDelay(2).SetEase(Ease.Linear).OnComplete(() => {
            FinishCredits();
        });
    }
}
