/*
 * Runs the home screen between the main menu and a run. It switches between the rewards, warriors
 * and grimmoire tabs, opens and closes the leaderboard, handles back navigation and starts the
 * game. Awake sets the singleton and fades in from black, and Start resets the GameCfg run
 * modifiers and shows the warriors tab. Update routes Cancel and Submit depending on whether the
 * leaderboard or the console is open, and BackHome steps back one page or leaves the scene.
 * ChangeSceneToGame, run as a coroutine, blocks input, sets the mode and leaderboard for the run,
 * fades out and loads the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using I2.Loc;

public class HomeManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake. Any later copy destroys its own GameObject.
    /// </summary>
    public static HomeManager instance;
    
    public RelicSceneManager relicScene;
    public LevelResultScene levelScene;
    public ChallengeSceneManager challengeScene;

    public Animator btnWarriors;
    public GameObject panelReward, panelWarriors;
    public GameObject panelLeaderboard, panelLeaderboardMain, panelLeaderboardDetail, panelLeaderboardStats;
    public GameObject panelForNonExpo1, panelForNonExpo2;
    public GameObject pos1, pos2;
    public GameObject lineTab;
    public GameObject scrollPage;

    /// <summary>
    /// Set on the first Update in which levelScene is assigned, so the rewards panel is hidden at
    /// most once.
    /// </summary>
    public bool initReward;
    /// <summary>
    /// 0 is rewards, 1 is warriors and 2 is grimmoire; CheckTab applies the value.
    /// </summary>
    public int selectTab;
    /// <summary>
    /// 0 is the first warriors page and 1 is the second, with scrollPage at pos2. BackHome leaves
    /// the scene only from page 0.
    /// </summary>
    public int warriorPage;

    public UnityEngine.UI.Image whiteFlashUI;
    public UnityEngine.UI.Image blackTransitionUI;

    public GameObject txtTitle;

    public GameObject infoKeyboard, infoGamepad;

    // for status UI
    public GameObject dustPart1, dustPart2, cloud;
    public UnityEngine.UI.Text txtLevel;
    public UnityEngine.UI.Text txtBlight;
    public GameObject barExp;

    public GameObject txtConfirm, txtConfirm2;

    public GameObject tab;
    public GameObject leaderboardKeyboardInfo, leaderboardKeyboardChange, leaderboardGamepadInfo, leaderboardGamepadChange;

    public GameObject panelConsole;
    public GameObject lineLR;

    /// <summary>
    /// Cleared by ChangeSceneToGame, so BackHome and the leaderboard key stop reacting during the
    /// transition.
    /// </summary>
    public bool controlEnabled = true;
    public bool charSelection = true; // false = relicSelection

    public DurationObj duration;

    public GameObject frameLevel, frameBlight;

    void Awake()
    {
        if (instance == null) instance = this;
        else if (instance != this)
            Destroy(gameObject);

        duration = this.GetComponent<DurationObj>();

        blackTransitionUI.enabled = true;
        // The black overlay starts opaque and fades out over 0.5 s to reveal the screen.
        blackTransitionUI.DOFade(0f, 0.5f);

        controlEnabled = true;

        // These panels are shown only in a build that is neither expo nor console and has Steam
        // enabled.
        if (GlobalCfg.instance.expoBuildRelease || GlobalCfg.instance.consoleRelease || !GlobalCfg.instance.steamEnable)
        {
            panelForNonExpo1.SetActive(false);
            panelForNonExpo2.SetActive(false);
        }
        else
        {
            panelForNonExpo1.SetActive(true);
            panelForNonExpo2.SetActive(true);
        }

        // Prologue builds start on the relic step instead of character selection.
        if (GlobalCfg.instance.prologueRelease) { charSelection = false; }
        else { charSelection = true; }
    }
    void Start()
    {
        // Fetched again here, so duration is set even if Awake's lookup came first on a different
        // setup.
        duration = this.GetComponent<DurationObj>();

        // Only frameLevel is null-checked, and frameBlight is hidden along with it.
        if (GlobalCfg.instance.expoBuildRelease && frameLevel != null)
        {
            frameLevel.SetActive(false);
            frameBlight.SetActive(false);
        }

        if (!GlobalCfg.instance.dustParticle)
        {
            dustPart1.SetActive(false);
            dustPart2.SetActive(false);
            cloud.SetActive(false);
        }

        // activated at start of game
        GameCfg.instance.addMinionDmg = 0f;
        GameCfg.instance.addTalentCost = 0f;
        GameCfg.instance.addBossDmg = 0f;
        GameCfg.instance.totChunkPerLevel = 8;
        GameCfg.instance.addMinionHp = 0f;
        GameCfg.instance.subDurPowUp = 0f;
        GameCfg.instance.subEnergyWeapon = 0f;
        GameCfg.instance.subPlayerHp = 0f;

        // activated in middle of game 
        GameCfg.instance.addBossHp = 0f;
        GameCfg.instance.addTrapsDmg = 0f;
        GameCfg.instance.percentHealingValue = 0f;
        GameCfg.instance.decMaxHp = 0;
        GameCfg.instance.decComboTalent = false;
        GameCfg.instance.assistLife = 0;
        GameCfg.instance.assistMode = false;

        warriorPage = 0;
        if (btnWarriors.isActiveAndEnabled) btnWarriors.Play("MainTab2");
        panelWarriors.SetActive(true);

        selectTab = 1;

        // The prologue skips straight to the second page. The selected hero's image tweens are
        // completed so they show their end state, and heroSelected is used as a 1-based index.
        if (GlobalCfg.instance.prologueRelease)
        {
            txtConfirm.GetComponent<Localize>().SetTerm("Confirm");
            txtConfirm2.GetComponent<Localize>().SetTerm("Confirm");

            scrollPage.transform.position = new Vector2(pos2.transform.position.x, scrollPage.transform.position.y);
            warriorPage = 1;

            GetComponent<CharSelection>().arrCharImage[GlobalCfg.instance.heroSelected-1].GetComponent<UnityEngine.UI.Image>().DOComplete(false);
            GetComponent<CharSelection>().arrCharImage[GlobalCfg.instance.heroSelected-1].transform.DOComplete(false);

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("selectRelic"));
        }
        else
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("selectWarrior"));
        }

        txtLevel.text = ((int)SaveDataGame.instance.GetLevelExp()).ToString();
        txtBlight.text = ((int)SaveDataGame.instance.GetBlight()).ToString();
        // Bar width is exp / (totNextExp + incExpNextLevel × level); 1.0f forces float division.
        // For example, exp 50, totNextExp 100, increment 20 and level 5 give 50 / 200 = 0.25.
        barExp.transform.localScale = new Vector2(1.0f * SaveDataGame.instance.gameData.exp / (SaveDataGame.instance.gameData.totNextExp + LevelCfg.instance.incExpNextLevel*SaveDataGame.instance.GetLevelExp()), 1);

        leaderboardKeyboardInfo.SetActive(true); leaderboardKeyboardChange.SetActive(false);
        leaderboardGamepadInfo.SetActive(true); leaderboardGamepadChange.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        // The console key toggles the panel and the mouse cursor together, and the input field is
        // emptied both when opening and when closing.
        if (GlobalCfg.instance.debugConsoleEnable && InputGameManager.instance.action.debugConsole.WasPressed)
        {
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

        // A level scene that was already initialized is switched off and its panel hidden, so the
        // home screen does not open on rewards.
        if (!initReward && levelScene != null)
        {
            initReward = true;
            if (levelScene.initialized)
            {
                levelScene.enabled = false;
                panelReward.SetActive(false);
            }
        }

        if (panelLeaderboard.activeSelf && !panelConsole.activeSelf)
        {
            if (InputGameManager.instance.action.Cancel.WasPressed )
            {
                // Cancel first steps from the detail or stats view back to the leaderboard main
                // view. Only a Cancel on the main view closes the leaderboard.
                if (panelLeaderboardDetail.activeSelf || panelLeaderboardStats.activeSelf)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));

                    panelLeaderboardMain.SetActive(true);
                    LeaderboardDetailScene.instance.txtLeaderboardMode.GetComponent<Localize>().SetTerm("ChangeLeaderboard");
                    LeaderboardDetailScene.instance.txtLeaderboardMode2.GetComponent<Localize>().SetTerm("ChangeLeaderboard");
                    panelLeaderboardDetail.SetActive(false);
                    panelLeaderboardStats.SetActive(false);

                    LeaderboardScene.instance.arrowLeft.SetActive(true);
                    LeaderboardScene.instance.arrowRight.SetActive(true);
                    if (InputGameManager.instance.deviceType == "Keyboard") {
                        leaderboardKeyboardInfo.SetActive(false); leaderboardKeyboardChange.SetActive(true);
                    }
                    else if (InputGameManager.instance.deviceType == "Gamepad") 
                    {
                        leaderboardGamepadInfo.SetActive(false); leaderboardGamepadChange.SetActive(true);
                    }
                }
                else
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));

                    // Closing restores the page, tab and divider that opening hid, and swaps the
                    // hint pair back to "info".
                    panelLeaderboard.SetActive(false);
                    scrollPage.SetActive(true);
                    tab.SetActive(true);
                    lineLR.SetActive(true);

                    if (InputGameManager.instance.deviceType == "Keyboard")
                    {
                        leaderboardKeyboardInfo.SetActive(true); leaderboardKeyboardChange.SetActive(false);
                    }
                    else if (InputGameManager.instance.deviceType == "Gamepad")
                    {
                        leaderboardGamepadInfo.SetActive(true); leaderboardGamepadChange.SetActive(false);
                    }

                    // Each character view that exists restarts the selected hero's animation,
                    // since it may have been interrupted while the leaderboard was shown.
                    if (CharSelection.instance != null) CharSelection.instance.animChar.Play("Char" + GlobalCfg.instance.heroSelected.ToString());
                    if (WeeklyChallengeScene.instance != null) WeeklyChallengeScene.instance.animChar.Play("Char" + GlobalCfg.instance.heroSelected.ToString());
                }
            }
                
        }
        else if (!panelLeaderboard.activeSelf && !panelConsole.activeSelf)
        {
            // Submit returns to the warriors tab from any other tab.
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                if (!panelWarriors.activeSelf) { 
                    selectTab = 1;
                    CheckTab();
                }
            }

            // While the "delayBack" timer runs, Cancel is ignored here.
            if (InputGameManager.instance.action.Cancel.WasPressed && !instance.duration.IsRunning("delayBack"))
            {
                // In the prologue, Cancel always counts as being on the first page, so BackHome
                // leaves the scene.
                if (GlobalCfg.instance.prologueRelease) instance.warriorPage = 0;

                BackHome();
            }
        }

        // Works from any tab, but is blocked while the console is open or after ChangeSceneToGame
        // has disabled control.
        if (InputGameManager.instance.action.Leaderboard.WasPressed && !panelConsole.activeSelf && controlEnabled)
        {
            if (!GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.consoleRelease)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));

                // A press while the leaderboard is already open only plays the sound; closing is
                // done with Cancel.
                if (!panelLeaderboard.activeSelf)
                {
                    panelLeaderboard.SetActive(true);
                    LeaderboardScene.instance.Init();
                    scrollPage.SetActive(false);
                    tab.SetActive(false);
                    lineLR.SetActive(false);

                    if (InputGameManager.instance.deviceType == "Keyboard")
                    {
                        leaderboardKeyboardInfo.SetActive(false); leaderboardKeyboardChange.SetActive(true);
                    }
                    else if (InputGameManager.instance.deviceType == "Gamepad")
                    {
                        leaderboardGamepadInfo.SetActive(false); leaderboardGamepadChange.SetActive(true);
                    }
                }
            }
        }
    }

    public void BackHome()
    {
        // The 0.5 s "delay" timer limits back actions to one per half second.
        if (this.duration != null && controlEnabled)
        {
            if (!duration.IsRunning("delay"))
            {
                duration.AddDuration("delay", 0.5f);

                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"));

                if (panelWarriors.activeSelf)
                {
                    if (warriorPage == 0)
                    {
                        if (ModifierCfg.instance.isGetModifier)
                        {
                            // When a weekly modifier was applied, the saved random state is
                            // restored before leaving, so the main menu does not continue from the
                            // modifier's seed.
                            UnityEngine.Random.state = ModifierCfg.instance.oldState;
                        }

                        if (GlobalCfg.instance.expoBuildRelease) SceneManager.LoadScene("Scene_DemoMainMenu", LoadSceneMode.Single);
                        else SceneManager.LoadScene("Scene_MainMenu", LoadSceneMode.Single);
                    }
                    else
                    {
                        // On the second page, back slides the scroll to pos1 over 0.5 s and
                        // switches off the challenge scene instead of leaving.
                        scrollPage.transform.DOMoveX(pos1.transform.position.x, 0.5f);
                        warriorPage = 0;
                        if (GlobalCfg.instance.prologueRelease == false) SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("selectWarrior"));

                        if (challengeScene != null) challengeScene.enabled = false;
                    }
                }
                else
                {
                    // From the rewards or grimmoire tab, back returns to the warriors tab.
                    selectTab = 1;
                    CheckTab();
                }
            }
        }
    }

    /// <summary>
    /// Switches the general hint objects to the current device each physics step; any other device
    /// type leaves them unchanged.
    /// </summary>
    void FixedUpdate()
    {
        if (InputGameManager.instance.deviceType == "Keyboard")
        {
            infoKeyboard.SetActive(true);
            infoGamepad.SetActive(false);
        }
        else if (InputGameManager.instance.deviceType == "Gamepad")
        {
            infoGamepad.SetActive(true);
            infoKeyboard.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the panel for selectTab and enables the matching scene script, and always plays the
    /// button sound. Only tab 0 disables challengeScene; any value other than 0, 1 or 2 just plays
    /// the sound.
    /// </summary>
    public void CheckTab()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("button"));

        if (selectTab == 0)
        {

            btnWarriors.Play("MainTab2");
            panelReward.SetActive(true);
            panelWarriors.SetActive(false);
            levelScene.enabled = true;
            relicScene.enabled = false;
            challengeScene.enabled = false;
            levelScene.SetIconRewards();

            txtTitle.GetComponent<Localize>().SetTerm("Rewards");
        }
        else if (selectTab == 1)
        {
            btnWarriors.Play("MainTab2");
            panelWarriors.SetActive(true);
            panelReward.SetActive(false);
            levelScene.enabled = false;
            relicScene.enabled = true;
            relicScene.SetIconRelic();

            txtTitle.GetComponent<Localize>().SetTerm("Warriors");
        }
        else if(selectTab == 2)
        {
            btnWarriors.Play("MainTab2");
            panelWarriors.SetActive(false);
            panelReward.SetActive(false);
            levelScene.enabled = false;
            relicScene.enabled = false;

            txtTitle.GetComponent<Localize>().SetTerm("Grimmoire");
        }
    }

    /// <summary>
    /// Coroutine that disables control at once, sets the mode for the run, plays a white flash,
    /// waits delay seconds, fades the music and screen over 1 s, then loads the game scene.
    /// </summary>
    public IEnumerator ChangeSceneToGame(float delay = 1)
    {
        controlEnabled = false;

        if (levelScene != null) levelScene.onChangeScene = true;

        GlobalCfg.instance.gameCycle = 1;
        if (SceneManager.GetActiveScene().name == "Scene_Challenge")
        {
            challengeScene.onChangeScene = true;
            GlobalCfg.instance.isChallenge = true;

            // A world index other than 0, 1 or 2 leaves showingMode as it was before this call.
            if (ChallengeCfg.instance.worldSelected == 0)
                LeaderboardCfg.instance.showingMode = ChallengeCfg.instance.challengeTitle + " I";
            else if (ChallengeCfg.instance.worldSelected == 1)
                LeaderboardCfg.instance.showingMode = ChallengeCfg.instance.challengeTitle + " II";
            else if (ChallengeCfg.instance.worldSelected == 2)
                LeaderboardCfg.instance.showingMode = ChallengeCfg.instance.challengeTitle + " III";


            LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, "Global");
            GlobalCfg.instance.isWeeklyChallenge = false;
        }
        else if (SceneManager.GetActiveScene().name == "Scene_WeeklyChallenge")
        {
            // Without a fetched modifier nothing is set for the weekly run, and the flags from
            // earlier runs remain.
            if (ModifierCfg.instance.isGetModifier)
            {
                ChallengeCfg.instance.challengeTitle = "";
                GlobalCfg.instance.isChallenge = false;
                GlobalCfg.instance.isWeeklyChallenge = true;

                // The weekly leaderboard name carries the week's date as day, month and two-digit
                // year.
                LeaderboardCfg.instance.showingMode = "Weekly " + ModifierCfg.instance.GetCurrentWeekly().ToString("ddMMyy");
                LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, "Global");

                WeeklyChallengeScene.instance.ChangeStatsByModifier();
            }
        }
        else
        {
            relicScene.onChangeScene = true;
            // Quest mode grants the chosen relic and applies the difficulty before the scene
            // changes.
            RelicManager.instance.AddRelic("Relic" + RelicManager.instance.relicName);
            GlobalCfg.instance.isChallenge = false;
            GlobalCfg.instance.isWeeklyChallenge = false;

            LeaderboardCfg.instance.showingMode = "Quest Mode";
            LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, "Global");
            GameCfg.instance.SetDifficulty();
        }

        // Killing earlier tweens before forcing 0.8 alpha keeps an earlier fade from fighting this
        // flash.
        whiteFlashUI.DOKill();
        whiteFlashUI.color = new Color(1, 1, 1, 0.8f);
        whiteFlashUI.enabled = true;
        whiteFlashUI.DOFade(0f, 1f);
        yield return new WaitForSeconds(delay);

        if(FMODMusicScript.instance != null)
        {
            // Fades the music volume to 0 over 1 s, alongside the black fade below.
            FMODMusicScript.instance.ChangeParameter("vol", 0f, 1f);
        }


        blackTransitionUI.enabled = true;
        blackTransitionUI.DOFade(1f, 1f);
        yield return new WaitForSeconds(1f);

        // The active scene is still the home scene at this point, because nothing has loaded yet,
        // so the name checks match those made at the start.
        if (GlobalCfg.instance.expoBuildRelease == true)
            SceneManager.LoadScene("Scene_Instruction", LoadSceneMode.Single);
        else if (SceneManager.GetActiveScene().name == "Scene_Challenge")
        {
            // Worlds 0 and 1 load the first and second game scenes, and any other value loads the
            // third.
            if (ChallengeCfg.instance.worldSelected == 0)
                SceneManager.LoadScene("Scene_InGame1", LoadSceneMode.Single);
            else if (ChallengeCfg.instance.worldSelected == 1)
                SceneManager.LoadScene("Scene_InGame2", LoadSceneMode.Single);
            else
                SceneManager.LoadScene("Scene_InGame3", LoadSceneMode.Single);
        }
        else
            SceneManager.LoadScene("Scene_InGame1", LoadSceneMode.Single);
    }
}
