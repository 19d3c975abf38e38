/*
 * Loads, repairs and saves the game's progress and option records through the SaveGame library
 * under the keys "GameData" and "OptionData". It also applies the loaded options to the screen,
 * audio, visuals and input bindings. Awake makes the first instance a persistent singleton, builds
 * default records, then loads both. Start later turns the options into control bindings, so the
 * GlobalCfg and InputGameManager singletons must already exist. Blight and levelExp live in
 * protected counters during play and are copied to and from gameData only in CheckSaveGame and
 * SaveGameData.
 */
using System.Collections.Generic;
using UnityEngine;

using OPS.AntiCheat.Field;
using OPS.AntiCheat.Checksum;
using OPS.AntiCheat.Validation;
using OPS.AntiCheat.Detector;
using BayatGames.SaveGameFree;

using OPS.AntiCheat;

using UnityEngine.Analytics;
using TMPro;
using InControl;

using AmplifyBloom;

public class SaveDataGame : MonoBehaviour
{
    /// <summary>
    /// Live blight total, kept as a protected integer; gameData.blight only mirrors it when
    /// CheckSaveGame or SaveGameData copies between the two.
    /// </summary>
    ProtectedInt32 blight;
    /// <summary>
    /// Live level, set to 1 in Awake before loading, so a build that loads nothing still starts at
    /// level 1.
    /// </summary>
    ProtectedInt32 levelExp;

    /// <summary>
    /// Singleton set by the first Awake; CheckSaveOption and SaveOptionData read options through
    /// it, so it must be assigned before they run.
    /// </summary>
    public static SaveDataGame instance;

    /// <summary>
    /// Progress record, replaced by the loaded copy in CheckSaveGame.
    /// </summary>
    public GameData gameData;
    public OptionData optionData;



    void Awake()
    {
        if (instance == null)
        {
            levelExp = 1;
            instance = this;

            // instance is assigned above because CheckSaveOption reads instance.optionData. The
            // defaults built here stay in use whenever loading is skipped or no save exists.
            gameData = new GameData(true);
            optionData = new OptionData(true);

            // Set before the loads below so reads and writes use the library's encoded format.
            SaveGame.Encode = true;


            CheckSaveGame();
            CheckSaveOption();

            // Expo builds overwrite whatever was loaded: the unlock strings get fixed patterns,
            // the first ten difficulty and rank entries are reset, relics are granted, and the
            // first gamepad layout is reset.
            if (GlobalCfg.instance.expoBuildRelease)
            {
                gameData.unlockHero = "1100000000";
                gameData.unlockChallenge = "111111111111111111111111111111";
                for (int i = 0; i < 10; i++)
                {
                    gameData.difficultyChallenge[i] = "00000000000000000000";
                    gameData.rankWorld1[i] = "00000000000000000000";
                    gameData.rankWorld2[i] = "00000000000000000000";
                    gameData.rankWorld3[i] = "00000000000000000000";
                }
                // Inside the expo branch the expoBuildRelease test is always true, so a full expo
                // build owns relics 0–49 while a prologue expo build owns only relics 0–6.
                if(GlobalCfg.instance.prologueRelease == false && GlobalCfg.instance.expoBuildRelease == true)
                {
                    for (int i = 0; i < 50; i++)
                    {
                        gameData.boughtRelic[i] = true;
                    }
                }
                if(GlobalCfg.instance.prologueRelease == true)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        gameData.boughtRelic[i] = true;
                    }
                }

                optionData.controlGamepad0[1] = 19;
                optionData.controlGamepad0[2] = 21;
                optionData.controlGamepad0[3] = 22;
                optionData.controlGamepad0[4] = 18;
                optionData.controlGamepad0[5] = 101;
             }
            // Keeps this object across scene loads; a copy in a later scene finds instance already
            // set and destroys its own GameObject.
            DontDestroyOnLoad(this);

        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Runs after every Awake, so the loaded optionData is ready. It picks the control scheme,
    /// restores saved bindings, then appends default bindings.
    /// </summary>
    void Start()
    {
        if (GlobalCfg.instance.expoBuildRelease)
        {
            InputGameManager.instance.action.SetControlType1();
        }
        else
        {
            // Saved control settings apply only when an option record exists. A controlTypeGamepad
            // outside 0–2 selects no scheme and leaves the current one.
            if (SaveGame.Exists("OptionData"))
            {
                if (optionData.controlTypeGamepad == 0)
                {
                    InputGameManager.instance.action.SetControlType1();
                }
                else if (optionData.controlTypeGamepad == 1)
                {
                    InputGameManager.instance.action.SetControlType2();
                }
                else if (optionData.controlTypeGamepad == 2)
                {
                    InputGameManager.instance.action.SetControlType3();
                }

                // saveControl holds the string that SaveOptionData got from action.Save(); once it
                // is loaded, the default gamepad bindings are added back.
                if (optionData.saveControl != "")
                {
                    InputGameManager.instance.action.Load(optionData.saveControl);
                    InputGameManager.instance.action.AddDefaultGamepad();
                }

            }
        }

        // On console builds or with Steam off, Submit and Cancel lose all their bindings,
        // including any just loaded, then get Return/Space and Escape/Backspace.
        if (GlobalCfg.instance.consoleRelease == true || GlobalCfg.instance.steamEnable == false)
        {
            InputGameManager.instance.action.Submit.ClearBindings();
            InputGameManager.instance.action.Cancel.ClearBindings();

            InputGameManager.instance.action.Submit.AddDefaultBinding(InControl.Key.Return);
            InputGameManager.instance.action.Submit.AddDefaultBinding(InControl.Key.Space);
            InputGameManager.instance.action.Cancel.AddDefaultBinding(InControl.Key.Escape);
            InputGameManager.instance.action.Cancel.AddDefaultBinding(InControl.Key.Backspace);
        }

        // Action1 confirms and Action2 cancels, except on a console release with a non-empty
        // consoleInitial, where the two swap. Both checks use the same condition, so the pair
        // always stays opposite.
        if(GlobalCfg.instance.consoleInitial == "" || GlobalCfg.instance.consoleRelease == false)
        {
            InputGameManager.instance.action.Submit.AddDefaultBinding(InControl.InputControlType.Action1);
        }
        else
        {
            InputGameManager.instance.action.Submit.AddDefaultBinding(InControl.InputControlType.Action2);
        }

        if (GlobalCfg.instance.consoleInitial == "" || GlobalCfg.instance.consoleRelease == false)
        {
            InputGameManager.instance.action.Cancel.AddDefaultBinding(InControl.InputControlType.Action2);
        }
        else
        {
            InputGameManager.instance.action.Cancel.AddDefaultBinding(InControl.InputControlType.Action1);
        }

        // Select always cancels, alongside the face button chosen above.
        InputGameManager.instance.action.Cancel.AddDefaultBinding(InControl.InputControlType.Select);



        // These defaults are appended on every start. Several inputs serve more than one action:
        // Key1 for Tab1 and key1, LeftBumper for LeftTab and key1, and LeftTrigger for Leaderboard
        // and Vibration.
        InputGameManager.instance.action.Tab1.AddDefaultBinding(InControl.Key.Key1);
        InputGameManager.instance.action.Tab2.AddDefaultBinding(InControl.Key.Key2);
        InputGameManager.instance.action.Tab3.AddDefaultBinding(InControl.Key.Key3);

        InputGameManager.instance.action.Pause.AddDefaultBinding(InControl.InputControlType.Start);
        InputGameManager.instance.action.Pause.AddDefaultBinding(InControl.InputControlType.Options);
        InputGameManager.instance.action.Pause.AddDefaultBinding(InControl.InputControlType.Menu);

        InputGameManager.instance.action.Skip.AddDefaultBinding(InControl.Key.Return);
        InputGameManager.instance.action.Skip.AddDefaultBinding(InControl.InputControlType.Start);
        InputGameManager.instance.action.Skip.AddDefaultBinding(InControl.InputControlType.Options);
        InputGameManager.instance.action.Skip.AddDefaultBinding(InControl.InputControlType.Menu);

        InputGameManager.instance.action.LeftTab.AddDefaultBinding(InControl.InputControlType.LeftBumper);
        InputGameManager.instance.action.RightTab.AddDefaultBinding(InControl.InputControlType.RightBumper);

        InputGameManager.instance.action.Leaderboard.AddDefaultBinding(InControl.Key.L);
        InputGameManager.instance.action.Leaderboard.AddDefaultBinding(InControl.InputControlType.LeftTrigger);

        InputGameManager.instance.action.AutoHellbreak.AddDefaultBinding(InControl.Key.Tab);
        InputGameManager.instance.action.AutoHellbreak.AddDefaultBinding(InControl.InputControlType.RightTrigger);

        InputGameManager.instance.action.Vibration.AddDefaultBinding(InControl.InputControlType.LeftTrigger);


        InputGameManager.instance.action.key1.AddDefaultBinding(InControl.Key.Key1);
        InputGameManager.instance.action.key1.AddDefaultBinding(InControl.InputControlType.LeftBumper);           

        InputGameManager.instance.action.key2.AddDefaultBinding(InControl.Key.Key2);
        InputGameManager.instance.action.key2.AddDefaultBinding(InControl.InputControlType.RightBumper);

        InputGameManager.instance.action.Patch.AddDefaultBinding(InControl.Key.P);
        InputGameManager.instance.action.Patch.AddDefaultBinding(InControl.InputControlType.Action4);
    }


    /// <summary>
    /// Progress record. Its string fields are runs of digit characters whose lengths CheckSaveGame
    /// pads back to after a load.
    /// </summary>
    [System.Serializable]
    public class GameData
    {
        public int blight = 0;


        public string grimmoire = "0000000000000000000000000000000000000000";
        public string defaultGrimmoire = "0000000000000000000000000000000000000000";

        public int levelExp = 1;
        public int exp = 0;
        public int totNextExp = 100;

        public int maxDifficulty = 1;
        public int maxDifficulty2 = 1;
        public int maxDifficulty3 = 1;
        public int maxDifficulty4 = 1;
        public int maxDifficulty5 = 1;
        public int maxDifficulty6 = 1;
        public int maxDifficulty7 = 1;

        public string unlockHero = "1000000000";
        /// <summary>
        /// The default has ten characters, but CheckSaveGame pads every loaded copy to forty.
        /// </summary>
        public string notifikasi = "0000000000";

        public string unlockChallenge = "100000000000000000000000000000";
        /// <summary>
        /// Thirty slots, but the constructor and CheckSaveGame fill and check only the first ten;
        /// the others stay null.
        /// </summary>
        public string[] difficultyChallenge = new string[30];

        public string[] rankWorld1 = new string[10];
        public string[] rankWorld2 = new string[10];
        public string[] rankWorld3 = new string[10];

        public bool[] boughtRelic = new bool[99];

        public int ctrHellbreak = 0;

        public string version = "";

        public int stats_Thunder = 0;
        public int stats_Scorcher = 0;
        public int stats_Slaughter = 0;

        /// <summary>
        /// Marks relic 0 as bought and fills the first ten challenge and rank entries with
        /// twenty-zero strings.
        /// </summary>
        public GameData(bool completed = true)
        {
            boughtRelic[0] = true;
            for (int i = 0; i < 10; i++)
            {
                difficultyChallenge[i] = "00000000000000000000";
                rankWorld1[i] = "00000000000000000000";
                rankWorld2[i] = "00000000000000000000";
                rankWorld3[i] = "00000000000000000000";
            }
        }

    }

    /// <summary>
    /// Option record. Resolution and fullscreen defaults are read from the current screen each time
    /// an instance is created, so a fresh record matches the display.
    /// </summary>
    [System.Serializable]
    public class OptionData
    {
        public int volMusic = 4;
        public int volSFX = 5;
        public string lang = "en-US";

        public int graphic = 2;
        public int resHeight = Screen.currentResolution.height;
        public int resWidth = Screen.currentResolution.width;

        public int controlTypeGamepad = 0;
        public bool fullscreen = Screen.fullScreen;

        public string saveControl = "";

        /// <summary>
        /// Preset gamepad layouts; index 0 stays 0 in each and the constructor fills indices 1–5.
        /// </summary>
        public int[] controlGamepad0 = new int[6];
        public int[] controlGamepad1 = new int[6];
        public int[] controlGamepad2 = new int[6];
        public int[] controlKeyboard = new int[6];



        public int shake = 0;
        public bool manualHellbreak = false;
        /// <summary>
        /// Second resolution pair; CheckSaveOption keeps these from the fresh instance rather than
        /// from the loaded file.
        /// </summary>
        public int resHeight2 = Screen.currentResolution.height;
        public int resWidth2 = Screen.currentResolution.width;

        public bool vibrationDisable = false;

        public int dynamicZoom = 0;

        public int screnEffects = 0;

        public OptionData(bool completed = true)
        {
            controlGamepad0[1] = 19;
            controlGamepad0[2] = 21;
            controlGamepad0[3] = 22;
            controlGamepad0[4] = 18;
            controlGamepad0[5] = 101;

            controlGamepad1[1] = 20;
            controlGamepad1[2] = 19;
            controlGamepad1[3] = 22;
            controlGamepad1[4] = 18;
            controlGamepad1[5] = 101;

            controlGamepad2[1] = 21;
            controlGamepad2[2] = 19;
            controlGamepad2[3] = 22;
            controlGamepad2[4] = 18;
            controlGamepad2[5] = 101;
        }
    }





    /// <summary>
    /// Deletes all saved data through SaveGame.Clear; gameData and optionData in memory keep their
    /// values until the next load or save.
    /// </summary>
    public void ClearData()
    {
        SaveGame.Clear();
    }

    /// <summary>
    /// Loads options when saving is allowed (not an expo build, or a prologue build) and otherwise
    /// writes the defaults. It then applies graphics, volume and language from instance.optionData
    /// in every build.
    /// </summary>
    public void CheckSaveOption()
    {

        if (GlobalCfg.instance.expoBuildRelease == false || GlobalCfg.instance.prologueRelease == true)
        {
            if (SaveGame.Exists("OptionData"))
            {
                // Both values are read from the current object and written back after the load, so
                // the file never changes them. The temporary names are crossed, but each value
                // returns to its own field.
                int tmpRHeight = optionData.resWidth2;
                int tmpRWidth = optionData.resHeight2;
                optionData = SaveGame.Load<OptionData>("OptionData");
                optionData.resWidth2 = tmpRHeight;
                optionData.resHeight2 = tmpRWidth;

                // Applies the loaded resolution and fullscreen flag at a 60 Hz refresh rate.
                Screen.SetResolution(instance.optionData.resWidth, instance.optionData.resHeight, instance.optionData.fullscreen, 60);

                // A loaded record with no controlGamepad0 gets all three gamepad layouts rebuilt
                // with the constructor's presets.
                if (optionData.controlGamepad0 == null)
                {
                    optionData.controlGamepad0 = new int[6];
                    optionData.controlGamepad1 = new int[6];
                    optionData.controlGamepad2 = new int[6];

                    optionData.controlGamepad0[1] = 19;
                    optionData.controlGamepad0[2] = 21;
                    optionData.controlGamepad0[3] = 22;
                    optionData.controlGamepad0[4] = 18;
                    optionData.controlGamepad0[5] = 101;

                    optionData.controlGamepad1[1] = 20;
                    optionData.controlGamepad1[2] = 19;
                    optionData.controlGamepad1[3] = 22;
                    optionData.controlGamepad1[4] = 18;
                    optionData.controlGamepad1[5] = 101;

                    optionData.controlGamepad2[1] = 21;
                    optionData.controlGamepad2[2] = 19;
                    optionData.controlGamepad2[3] = 22;
                    optionData.controlGamepad2[4] = 18;
                    optionData.controlGamepad2[5] = 101;
                }

                // MainCamera may not exist yet when this runs from Awake, so camera effects are
                // refreshed only when it does.
                if (MainCamera.instance != null)
                {
                    MainCamera.instance.SetScrenEffects();
                }

                if (MainCamera.instance != null)
                {
                    MainCamera.instance.SetDynamicZoom();
                }

            }
            else
            {
                // With no option record yet, the defaults are written, which also stores the
                // current bindings and toggles the menu dust.
                SaveOptionData();
            }
        }



        // graphic 0 turns dust off and hides the menu particles, 1 turns dust on, 2 changes
        // nothing here, and any other value disables bloom on the object named "Main Camera".
        if (instance.optionData.graphic == 0)
        {
            GlobalCfg.instance.dustParticle = false;
            if (MainMenuManager.instance != null && MainMenuManager.instance.dustPart1 != null)
            {
                MainMenuManager.instance.dustPart1.SetActive(false);
                MainMenuManager.instance.dustPart2.SetActive(false);
                MainMenuManager.instance.cloud.SetActive(false);
            }
        }
        else if (instance.optionData.graphic == 1)
        {
            GlobalCfg.instance.dustParticle = true;
        }
        else if (instance.optionData.graphic == 2)
        {

        }
        else
        {
            GameObject.Find("Main Camera").GetComponent<AmplifyBloomEffect>().enabled = false;
        }

        if (FMODMusicScript.instance != null)
        {
            // Music volume is volMusic × 0.05, so the default 4 gives 0.2; SFX is volSFX × 0.1, so
            // the default 5 gives 0.5. SoundManagerScript.instance has no null check and must
            // exist.
            FMODMusicScript.instance.audioevent.setVolume((instance.optionData.volMusic * 0.05f));
        }
        SoundManagerScript.instance.SetVolumeSFX(instance.optionData.volSFX * 0.1f);

        // A non-empty defaultLanguage from GlobalCfg overrides the saved language in memory only;
        // nothing is saved here.
        if (GlobalCfg.instance.defaultLanguage != "")
        {
            instance.optionData.lang = GlobalCfg.instance.defaultLanguage;
        }
    }

    /// <summary>
    /// Writes options only when saving is allowed, first capturing the current bindings as a string
    /// so Start can restore them. It then sets the dust visuals for the graphic level. Bloom is
    /// disabled whenever graphic is not 2, even in builds that skip saving.
    /// </summary>
    public void SaveOptionData()
    {
        if (GlobalCfg.instance.expoBuildRelease == false || GlobalCfg.instance.prologueRelease == true)
        {
            if (InputGameManager.instance != null)
            {
                optionData.saveControl = InputGameManager.instance.action.Save();
            }

            SaveGame.Save<OptionData>("OptionData", optionData);

            if (instance.optionData.graphic == 0)
            {
                if (GlobalCfg.instance != null)
                {
                    GlobalCfg.instance.dustParticle = false;
                }
                // Only the manager itself is null-checked, so its dust and cloud objects must be
                // assigned whenever it exists.
                if (MainMenuManager.instance != null)
                {
                    MainMenuManager.instance.dustPart1.SetActive(false);
                    MainMenuManager.instance.dustPart2.SetActive(false);
                    MainMenuManager.instance.cloud.SetActive(false);
                }
            }
            else
            {

                if (GlobalCfg.instance != null)
                {
                    GlobalCfg.instance.dustParticle = true;
                }

                if (MainMenuManager.instance != null)
                {
                    MainMenuManager.instance.dustPart1.SetActive(true);
                    MainMenuManager.instance.dustPart2.SetActive(true);
                    MainMenuManager.instance.cloud.SetActive(true);
                }
            }
        }

        if (instance.optionData.graphic != 2)
        {
            GameObject.Find("Main Camera").GetComponent<AmplifyBloomEffect>().enabled = false;
        }
    }



    /// <summary>
    /// Expo builds neither load nor create a save and keep the defaults from Awake. Otherwise the
    /// loaded record is repaired, so zero or short values become usable, before the counters are
    /// filled from it.
    /// </summary>
    public void CheckSaveGame()
    {

        if (GlobalCfg.instance.expoBuildRelease == false)
        {
            if (SaveGame.Exists("GameData"))
            {
                gameData = SaveGame.Load<GameData>("GameData");

                //	Inisiasi jika data uninitiable
                if (gameData.totNextExp == 0)
                {
                    gameData.totNextExp = 100;
                }

                // Short strings are padded with '0' up to full length. A seven-character
                // unlockHero gets "0000000000".Remove(3), which is "000", and ends at ten
                // characters.
                if (gameData.unlockHero.Length != 10)
                {
                    gameData.unlockHero += "0000000000".Remove(10 - gameData.unlockHero.Length);
                }

                // notifikasi is padded to forty, so the ten-character default gets thirty zeros
                // appended.
                if (gameData.notifikasi.Length != 40)
                {
                    gameData.notifikasi += "0000000000000000000000000000000000000000".Remove(40 - gameData.notifikasi.Length);
                }

                if (gameData.unlockChallenge.Length != 30)
                {
                    gameData.unlockChallenge += "000000000000000000000000000000".Remove(30 - gameData.unlockChallenge.Length);
                }

                // Only the first ten entries of each array are padded to twenty characters.
                for (int i = 0; i < 10; i++)
                {
                    if (gameData.difficultyChallenge[i].Length != 20)
                    {
                        gameData.difficultyChallenge[i] += "00000000000000000000".Remove(20 - gameData.difficultyChallenge[i].Length);
                    }

                    if (gameData.rankWorld1[i].Length != 20)
                    {
                        gameData.rankWorld1[i] += "00000000000000000000".Remove(20 - gameData.rankWorld1[i].Length);
                    }

                    if (gameData.rankWorld2[i].Length != 20)
                    {
                        gameData.rankWorld2[i] += "00000000000000000000".Remove(20 - gameData.rankWorld2[i].Length);
                    }

                    if (gameData.rankWorld3[i].Length != 20)
                    {
                        gameData.rankWorld3[i] += "00000000000000000000".Remove(20 - gameData.rankWorld3[i].Length);
                    }
                }

                // A zero max difficulty is raised to 1, the same floor the field defaults use.
                if (gameData.maxDifficulty == 0)
                {
                    gameData.maxDifficulty = 1;
                }
                if (gameData.maxDifficulty2 == 0)
                {
                    gameData.maxDifficulty2 = 1;
                }
                if (gameData.maxDifficulty3 == 0)
                {
                    gameData.maxDifficulty3 = 1;
                }
                if (gameData.maxDifficulty4 == 0)
                {
                    gameData.maxDifficulty4 = 1;
                }
                if (gameData.maxDifficulty5 == 0)
                {
                    gameData.maxDifficulty5 = 1;
                }
                if (gameData.maxDifficulty6 == 0)
                {
                    gameData.maxDifficulty6 = 1;
                }
                if (gameData.maxDifficulty7 == 0)
                {
                    gameData.maxDifficulty7 = 1;
                }



                // The protected counters take the loaded values; from here on they, not gameData,
                // hold the live totals.
                blight = gameData.blight;
                levelExp = gameData.levelExp;
            }
            else
            {
                // With no save yet, the defaults are written at once, which creates the record.
                SaveGameData();
            }
        }
    }

    /// <summary>
    /// Copies the live blight and level into gameData first, so the record reflects play even in
    /// expo builds, where the file write is skipped.
    /// </summary>
    public void SaveGameData()
    {
        gameData.blight = blight;
        gameData.levelExp = GetLevelExp();

        if (GlobalCfg.instance.expoBuildRelease == false)
        {
            SaveGame.Save<GameData>("GameData", gameData);
        }
    }


    public int GetBlight()
    {
        return blight;
    }

    /// <summary>
    /// Changes only the protected counter; the new total is stored at the next SaveGameData.
    /// </summary>
    public void AddBLight(int value)
    {
        blight += value;
    }

    public int GetLevelExp()
    {
        return levelExp;
    }

    public void AddLevelExp(int value)
    {
        levelExp += value;
    }

    public void SetLevelExp(int value)
    {
        levelExp = value;
    }
}
