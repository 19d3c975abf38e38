/*
 * Runs the main-menu options panel. Start loads the saved option data into toggles, localized
 * labels and volume bars. Update reads menu input only while both the options and game panels are
 * open: it moves a row cursor (selectUpDown) with hold-to-repeat, changes the current row's value
 * with left/right, and handles Submit and the reset-confirm panel. selectLeftRight is shared
 * working state: CheckSelectUpDown loads it from the new row's stored value, and
 * CheckSelectLeftRight steps it, writes it back to SaveDataGame.instance.optionData and saves. The
 * rows are 0 language, 1 resolution, 2 fullscreen, 3 graphics, 4 music, 5 SFX, 6 shake, 7 auto
 * hellbreak, 8 vibration, 9 dynamic zoom and 10 screen effects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameOptions : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; a second GameOptions destroys its own GameObject instead
    /// of replacing it.
    /// </summary>
    public static GameOptions instance;
    /// <summary>
    /// Highlight objects indexed by row number. Update turns the old row's entry off and the new
    /// row's entry on, so it needs entries up to index 10 outside the prologue.
    /// </summary>
    public List<GameObject> arrSelector = new List<GameObject>();
    /// <summary>
    /// Eight bar objects for SFX volume; a volume of N shows bars 0..N-1, and every refresh loop
    /// indexes 0..7.
    /// </summary>
    public List<GameObject> arrBarSFX = new List<GameObject>();
    /// <summary>
    /// Eight bar objects for music volume, filled the same way as arrBarSFX.
    /// </summary>
    public List<GameObject> arrBarMusic = new List<GameObject>();
    /// <summary>
    /// Current row, from 0 to 10, or 0 to 8 while GlobalCfg.instance.prologue is set.
    /// </summary>
    public int selectUpDown;
    /// <summary>
    /// Working value of the current row; its range depends on the row: language index, resolution
    /// index, graphic 0..2, volume 0..8, shake or zoom -2..0, effects 0..4.
    /// </summary>
    public int selectLeftRight;
    /// <summary>
    /// Resolution index last shown; CheckSelectLeftRight compares against it to skip list entries
    /// with the same width and height.
    /// </summary>
    public int selectLeftRightPrev;

    public GameObject flag;
    public Toggle checkFullscreen;
    public Toggle checkAutoHellbreak;
    public Toggle checkVibration;
    public Text textLang;
    public Text textRes;
    public Text textGraphic;
    public Text textShake;
    public Text textDynamicZoom;
    public Text textScreenEffect;

    /// <summary>
    /// Index of the chosen resolution; Update applies it with Screen.SetResolution when Submit is
    /// pressed on row 1 or 2.
    /// </summary>
    public int pickRes;
    /// <summary>
    /// Copy of Screen.resolutions taken in Awake; Start and CheckSelectLeftRight bound their index
    /// searches by its length.
    /// </summary>
    public Resolution[] resolutions;

    /// <summary>
    /// Timer component; the names "RollUp" and "RollDown" drive the held-key repeat in Update.
    /// </summary>
    public DurationObj duration;
    /// <summary>
    /// Last vertical direction handled: 3 for up, 1 for down, -1 for neither. A move happens when
    /// the direction changes or when the repeat timer fires.
    /// </summary>
    public int goButton;

    /// <summary>
    /// Reset confirmation panel; while it is active, navigation and left/right input are ignored.
    /// </summary>
    public GameObject confirmReset;

    /// <summary>
    /// Caches the resolution list and the DurationObj before Start and Update rely on them.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        resolutions = Screen.resolutions;
        duration = GetComponent<DurationObj>();

    }
    // Start is called before the first frame update
    void Start()
    {
        // Language
        I2.Loc.LocalizationManager.CurrentLanguageCode = SaveDataGame.instance.optionData.lang;
        // Finds the saved language code in GlobalCfg's language list. If it matches more than
        // once, the last match wins; with no match, selectLeftRight and langIdx keep their earlier
        // values.
        for (int i = 0; i < GlobalCfg.instance.arrLang.Count; i++)
        {
            if (GlobalCfg.instance.arrLang[i] == SaveDataGame.instance.optionData.lang)
            {
                selectLeftRight = i;
                GlobalCfg.instance.langIdx = i;
            }
        }

        // Resolution
        for (int i = 0; i < resolutions.Length; i++)
        {
            // Matches on width and height only. When several entries share a size, the last one is
            // kept; if the saved size is not listed, pickRes stays unchanged (0 at first).
            if (SaveDataGame.instance.optionData.resWidth == resolutions[i].width && SaveDataGame.instance.optionData.resHeight == resolutions[i].height)
            {
                pickRes = i;
            }
        }

        // The cursor starts on row 0, so selectLeftRight is synced to the language index, the
        // value row 0 steps.
        selectUpDown = 0;
        selectLeftRight = GlobalCfg.instance.langIdx;
        selectLeftRightPrev = 0;

        // The label is built from the saved size rather than from resolutions[pickRes], so it
        // shows the saved size even when that size is not in the list.
        textRes.text = (SaveDataGame.instance.optionData.resWidth + "x" + SaveDataGame.instance.optionData.resHeight);

        checkFullscreen.isOn = SaveDataGame.instance.optionData.fullscreen;

        // The toggle shows the inverse of the stored flag: manualHellbreak true means the auto
        // toggle is off. Vibration below works the same way.
        if(SaveDataGame.instance.optionData.manualHellbreak)
        {
            checkAutoHellbreak.isOn = false;
        }
        else
        {
            checkAutoHellbreak.isOn = true;
        }

        if(SaveDataGame.instance.optionData.vibrationDisable)
        {
            checkVibration.isOn = false;
        }
        else
        {
            checkVibration.isOn = true;
        }

        // Graphic levels 0..2 map to the localization terms Low, Medium and High; any other value
        // leaves the label as it is.
        if (SaveDataGame.instance.optionData.graphic == 0)
        {
            textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("Low");
        }
        else if (SaveDataGame.instance.optionData.graphic == 1)
        {
            textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("Medium");
        }
        else if (SaveDataGame.instance.optionData.graphic == 2)
        {
            textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("High");
        }

        // Shake is stored as -2, -1 or 0 for Off, Low or High.
        if(SaveDataGame.instance.optionData.shake == -2)
        {
            textShake.GetComponent<I2.Loc.Localize>().SetTerm("Off");
        }
        else if (SaveDataGame.instance.optionData.shake == -1)
        {
            textShake.GetComponent<I2.Loc.Localize>().SetTerm("Low");
        }
        else if (SaveDataGame.instance.optionData.shake == 0)
        {
            textShake.GetComponent<I2.Loc.Localize>().SetTerm("High");
        }

        // Dynamic zoom and screen-effect labels are set only outside the prologue, where rows 9
        // and 10 can be reached.
        if (!GlobalCfg.instance.prologue)
        {
            if (SaveDataGame.instance.optionData.dynamicZoom == -2)
            {
                textDynamicZoom.GetComponent<I2.Loc.Localize>().SetTerm("Off");
            }
            else if (SaveDataGame.instance.optionData.dynamicZoom == -1)
            {
                textDynamicZoom.GetComponent<I2.Loc.Localize>().SetTerm("Low");
            }
            else if (SaveDataGame.instance.optionData.dynamicZoom == 0)
            {
                textDynamicZoom.GetComponent<I2.Loc.Localize>().SetTerm("High");
            }

            CheckScreenEffects();
        }


        // Lights the first N bars for each volume; for example, volSFX 5 turns on bars 0 to 4 and
        // turns off 5 to 7.
        for (int i = 0; i < 8; i++)
        {
            if (i < SaveDataGame.instance.optionData.volSFX)
            {
                arrBarSFX[i].SetActive(true);
            }
            else
            {
                arrBarSFX[i].SetActive(false);
            }

            if (i < SaveDataGame.instance.optionData.volMusic)
            {
                arrBarMusic[i].SetActive(true);
            }
            else
            {
                arrBarMusic[i].SetActive(false);
            }

        }

    }

    // Update is called once per frame
    void Update()
    {
        // All option input is skipped unless both the options panel and the game panel are active.
        if(MainMenuManager.instance.panelOptions.activeSelf == true && MainMenuManager.instance.panelGame.activeSelf == true)
        {
            if (!confirmReset.activeSelf)
            {
                // Opens the reset confirmation; its Submit is handled further down in this method.
                if (InputGameManager.instance.action.ResetSetting.WasPressed)
                {
                    confirmReset.SetActive(true);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                }

                // Up is tested as a held state, unlike the WasPressed checks, so this branch runs
                // on every frame the key is held.
                if (InputGameManager.instance.action.Up)
                {
                    bool clockDelay = false;
                    // As used here, holding a key starts a 0.6 s timer; after it ends, a 0.1 s
                    // timer is added and clockDelay allows one more move, so the key repeats after
                    // the first delay.
                    if (duration.OnEnded("RollUp"))
                    {
                        duration.AddDuration("RollUp", .1f);
                        clockDelay = true;
                    }

                    if (!duration.IsRunning("RollUp"))
                    {
                        duration.AddDuration("RollUp", .6f);

                    }

                    // Moves once when Up is newly held (goButton was not 3), and again only on
                    // repeat ticks. At row 0, goButton is still set but nothing moves.
                    if (goButton != 3 || clockDelay)
                    {
                        goButton = 3;
                        if (selectUpDown > 0)
                        {
                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
                            arrSelector[selectUpDown].SetActive(false);
                            selectUpDown -= 1;
                            arrSelector[selectUpDown].SetActive(true);
                            // Loads the new row's stored value into selectLeftRight so that
                            // left/right steps from the current setting.
                            CheckSelectUpDown();
                        }
                    }
                }
                else if (InputGameManager.instance.action.Down)
                {
                    bool clockDelay = false;
                    if (duration.OnEnded("RollDown"))
                    {
                        duration.AddDuration("RollDown", .1f);
                        clockDelay = true;
                    }

                    if (!duration.IsRunning("RollDown"))
                    {
                        duration.AddDuration("RollDown", .6f);

                    }

                    if (goButton != 1 || clockDelay)
                    {
                        goButton = 1;
                        // The bottom row is 10 normally and 8 in the prologue, which hides dynamic
                        // zoom and screen effects.
                        if ((selectUpDown < 10 && !GlobalCfg.instance.prologue) || selectUpDown < 8 && GlobalCfg.instance.prologue)
                        {
                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
                            arrSelector[selectUpDown].SetActive(false);
                            selectUpDown += 1;
                            arrSelector[selectUpDown].SetActive(true);
                            CheckSelectUpDown();
                        }
                    }
                }
                else
                {
                    // With no vertical input, the direction is cleared and both timers stop, so
                    // the next press moves at once.
                    goButton = -1;
                    duration.StopDuration("RollDown");
                    duration.StopDuration("RollUp");
                }

                // Rows 2 and 7 are toggles changed only with Submit, so left/right is not passed
                // to CheckSelectLeftRight for them. Row 8 is passed but has no branch there.
                if (selectUpDown != 2 && selectUpDown != 7)
                {
                    if (InputGameManager.instance.action.Left.WasPressed)
                    {
                        CheckSelectLeftRight(-1);
                    }
                    else if (InputGameManager.instance.action.Right.WasPressed)
                    {
                        CheckSelectLeftRight(1);
                    }
                }

            }

            // Cancel closes the confirmation without changing any option.
            if (confirmReset.activeSelf)
            {
                if (InputGameManager.instance.action.Cancel.WasPressed)
                {
                    confirmReset.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"), 0);
                    
                }
            }

            // Submit is handled whether or not the confirmation is open; the reset branch returns
            // early so it does not also act on the current row.
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                if (confirmReset.activeSelf)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                    // Hides the current highlight before selectUpDown is reset to 0, so only one
                    // highlight stays on.
                    arrSelector[selectUpDown].SetActive(false);
                    // Default values: music 4, SFX 5, language en-US, graphic 2 (High), size from
                    // resWidth2/resHeight2, fullscreen from the current screen, shake 0 (High),
                    // hellbreak automatic, vibration on.
                    SaveDataGame.instance.optionData.volMusic = 4;
                    SaveDataGame.instance.optionData.volSFX = 5;
                    SaveDataGame.instance.optionData.lang = "en-US";
                    SaveDataGame.instance.optionData.graphic = 2;
                    SaveDataGame.instance.optionData.resWidth = SaveDataGame.instance.optionData.resWidth2;
                    SaveDataGame.instance.optionData.resHeight = SaveDataGame.instance.optionData.resHeight2;
                    SaveDataGame.instance.optionData.fullscreen = Screen.fullScreen;
                    SaveDataGame.instance.optionData.shake = 0;
                    SaveDataGame.instance.optionData.manualHellbreak = false;
                    SaveDataGame.instance.optionData.vibrationDisable = false;

                    confirmReset.SetActive(false);


                    // Saves the defaults before the labels and bars are refreshed from them.
                    SaveDataGame.instance.SaveOptionData();

                    // Language
                    I2.Loc.LocalizationManager.CurrentLanguageCode = SaveDataGame.instance.optionData.lang;
                    // Same language and resolution lookups as in Start, run again against the new
                    // defaults.
                    for (int i = 0; i < GlobalCfg.instance.arrLang.Count; i++)
                    {
                        if (GlobalCfg.instance.arrLang[i] == SaveDataGame.instance.optionData.lang)
                        {
                            selectLeftRight = i;
                            GlobalCfg.instance.langIdx = i;
                        }
                    }

                    // Resolution
                    for (int i = 0; i < resolutions.Length; i++)
                    {
                        if (SaveDataGame.instance.optionData.resWidth == resolutions[i].width && SaveDataGame.instance.optionData.resHeight == resolutions[i].height)
                        {
                            pickRes = i;
                        }
                    }

                    selectUpDown = 0;
                    selectLeftRight = 0;
                    selectLeftRightPrev = 0;

                    textRes.text = (SaveDataGame.instance.optionData.resWidth + "x" + SaveDataGame.instance.optionData.resHeight);

                    checkFullscreen.isOn = SaveDataGame.instance.optionData.fullscreen;

                    if (SaveDataGame.instance.optionData.manualHellbreak)
                    {
                        checkAutoHellbreak.isOn = false;
                    }
                    else
                    {
                        checkAutoHellbreak.isOn = true;
                    }

                    if (SaveDataGame.instance.optionData.vibrationDisable)
                    {
                        checkVibration.isOn = false;
                    }
                    else
                    {
                        checkVibration.isOn = true;
                    }

                    if (SaveDataGame.instance.optionData.graphic == 0)
                    {
                        textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("Low");
                    }
                    else if (SaveDataGame.instance.optionData.graphic == 1)
                    {
                        textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("Medium");
                    }
                    else if (SaveDataGame.instance.optionData.graphic == 2)
                    {
                        textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("High");
                    }

                    if (SaveDataGame.instance.optionData.shake == -2)
                    {
                        textShake.GetComponent<I2.Loc.Localize>().SetTerm("Off");
                    }
                    else if (SaveDataGame.instance.optionData.shake == -1)
                    {
                        textShake.GetComponent<I2.Loc.Localize>().SetTerm("Low");
                    }
                    else if (SaveDataGame.instance.optionData.shake == 0)
                    {
                        textShake.GetComponent<I2.Loc.Localize>().SetTerm("High");
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        if (i < SaveDataGame.instance.optionData.volSFX)
                        {
                            arrBarSFX[i].SetActive(true);
                        }
                        else
                        {
                            arrBarSFX[i].SetActive(false);
                        }

                        if (i < SaveDataGame.instance.optionData.volMusic)
                        {
                            arrBarMusic[i].SetActive(true);
                        }
                        else
                        {
                            arrBarMusic[i].SetActive(false);
                        }

                    }


                    // Applies the default size at 60 Hz, using the fullscreen toggle that was just
                    // refreshed.
                    Screen.SetResolution(SaveDataGame.instance.optionData.resWidth2, SaveDataGame.instance.optionData.resHeight2, checkFullscreen.isOn, 60);

                    arrSelector[selectUpDown].SetActive(true);

                    // Music uses 0.05 per bar (4 gives 0.2, 8 gives 0.4); SFX uses 0.1 per bar (5
                    // gives 0.5).
                    FMODMusicScript.instance.audioevent.setVolume(SaveDataGame.instance.optionData.volMusic * 0.05f);
                    SoundManagerScript.instance.SetVolumeSFX(SaveDataGame.instance.optionData.volSFX * 0.1f);

                    return;
                }

                // On the resolution row, Submit only plays a sound here; the resolution itself is
                // applied at the end of this method.
                if (selectUpDown == 1)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                }
                // Flips fullscreen in the toggle and the save data. The new mode takes effect
                // through the SetResolution call below.
                if (selectUpDown == 2)
                {
                    if (checkFullscreen.isOn == true)
                    {
                        checkFullscreen.isOn = false;
                        SaveDataGame.instance.optionData.fullscreen = false;
                        SaveDataGame.instance.SaveOptionData();
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                    }
                    else
                    {
                        checkFullscreen.isOn = true;
                        SaveDataGame.instance.optionData.fullscreen = true;
                        SaveDataGame.instance.SaveOptionData();
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                    }
                }
                else if(selectUpDown == 7)
                {
                    // Flips the auto toggle and stores the inverse as manualHellbreak.
                    if (checkAutoHellbreak.isOn == true)
                    {
                        checkAutoHellbreak.isOn = false;
                        SaveDataGame.instance.optionData.manualHellbreak = true;
                        SaveDataGame.instance.SaveOptionData();
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                    }
                    else
                    {
                        checkAutoHellbreak.isOn = true;
                        SaveDataGame.instance.optionData.manualHellbreak = false;
                        SaveDataGame.instance.SaveOptionData();
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                    }
                }
                else if (selectUpDown == 8)
                {
                    // Flips vibration and stores the inverse as vibrationDisable; turning it on
                    // also runs a short gamepad vibration.
                    if (checkVibration.isOn == true)
                    {
                        checkVibration.isOn = false;
                        SaveDataGame.instance.optionData.vibrationDisable = true;
                        SaveDataGame.instance.SaveOptionData();
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
                    }
                    else
                    {
                        checkVibration.isOn = true;
                        SaveDataGame.instance.optionData.vibrationDisable = false;
                        SaveDataGame.instance.SaveOptionData();
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);

                        // test getar
                        InputGameManager.instance.VibrateGamepad(.3f, .8f, 0f, 0f, 0f);
                    }
                }



                // resolution
                if (selectUpDown == 1 || selectUpDown == 2)
                {
                    // For rows 1 and 2, applies the size at pickRes with the current fullscreen
                    // state at 60 Hz. It indexes Screen.resolutions, not the cached array.
                    Screen.SetResolution(Screen.resolutions[pickRes].width, Screen.resolutions[pickRes].height, checkFullscreen.isOn, 60);
                }
            }
        }


    }

    /// <summary>
    /// Rows 2, 7 and 8 have no stepped value, so selectLeftRight keeps whatever it held. Row 1 also
    /// sets selectLeftRightPrev to pickRes, so the duplicate-size skip compares against the size
    /// currently shown.
    /// </summary>
    public void CheckSelectUpDown()
    {
        if (selectUpDown == 0)
        {
            selectLeftRight = GlobalCfg.instance.langIdx;
        }
        if (selectUpDown == 1)
        {

            selectLeftRight = pickRes;
            selectLeftRightPrev = pickRes;
        }
        if (selectUpDown == 3)
        {
            selectLeftRight = SaveDataGame.instance.optionData.graphic;
        }
        if (selectUpDown == 4)
        {
            selectLeftRight = SaveDataGame.instance.optionData.volMusic;
        }
        if (selectUpDown == 5)
        {
            selectLeftRight = SaveDataGame.instance.optionData.volSFX;
        }
        if (selectUpDown == 6)
        {
            selectLeftRight = SaveDataGame.instance.optionData.shake;
        }
        if (selectUpDown == 9)
        {
            selectLeftRight = SaveDataGame.instance.optionData.dynamicZoom;
        }
        if (selectUpDown == 10)
        {
            selectLeftRight = SaveDataGame.instance.optionData.screnEffects;
        }
    }

    /// <summary>
    /// add is -1 for left or +1 for right. Each row branch clamps the step to that row's range,
    /// stores the result in optionData and saves. Rows 0 and 1 return early; the other branches
    /// test selectUpDown, which does not change here, so only one of them runs.
    /// </summary>
    void CheckSelectLeftRight(int add)
    {
        if (selectUpDown == 0)
        {
            // Steps within 0..arrLang.Count-1. At either end there is no step, but the language is
            // still applied and saved.
            if (selectLeftRight > 0 && add == -1)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
                selectLeftRight += add;
            }
            if (selectLeftRight < GlobalCfg.instance.arrLang.Count - 1 && add == 1)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
                selectLeftRight += add;
            }

            GlobalCfg.instance.langIdx = selectLeftRight;

            I2.Loc.LocalizationManager.CurrentLanguageCode = GlobalCfg.instance.arrLang[selectLeftRight];
            SaveDataGame.instance.optionData.lang = (GlobalCfg.instance.arrLang[selectLeftRight]);
            SaveDataGame.instance.SaveOptionData();
            return;
        }

        // Resolution row: one bounded step, then a scan that skips entries the same size as the
        // one shown.
        if (selectUpDown == 1)
        {
            if (selectLeftRight > 0 && add == -1)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
                selectLeftRight += add;
            }
            if (selectLeftRight < resolutions.Length - 1 && add == 1)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
                selectLeftRight += add;
            }

            // Keeps stepping by add until an entry's size differs from selectLeftRightPrev.
            // Example: with 1280x720 at index 0 and 1 and 1920x1080 at index 2, pressing right
            // from 0 goes to 1 (same size), then to 2, and sets pickRes to 2. If the scan leaves
            // the list, the index is clamped and the loop stops without changing pickRes or the
            // label.
            bool loop = true;
            while (loop)
            {
                //Proteção
                if (selectLeftRight >= resolutions.Length || selectLeftRight < 0)
                {
                    // Clamping also covers the first step being refused at an end. There the index
                    // still equals selectLeftRightPrev, so the scan steps once past the end and is
                    // pulled back.
                    if (selectLeftRight >= resolutions.Length)
                    {
                        selectLeftRight = resolutions.Length - 1;
                    }

                    if (selectLeftRight < 0)
                    {
                        selectLeftRight = 0;
                    }

                    loop = false;
                }

                if (loop == true)
                {
                    if (Screen.resolutions[selectLeftRight].width != Screen.resolutions[selectLeftRightPrev].width || Screen.resolutions[selectLeftRight].height != Screen.resolutions[selectLeftRightPrev].height)
                    {
                        loop = false;
                        pickRes = selectLeftRight;
                        selectLeftRightPrev = selectLeftRight;

                        textRes.text = Screen.resolutions[selectLeftRight].width.ToString() + "x" + Screen.resolutions[selectLeftRight].height.ToString();


                    }
                    else
                    {
                        selectLeftRight += add;
                    }
                }


            }

            // Saves the size at the final index. After a clamp, this is the size already shown, so
            // the saved size matches the label.
            SaveDataGame.instance.optionData.resHeight = Screen.resolutions[selectLeftRight].height;
            SaveDataGame.instance.optionData.resWidth = Screen.resolutions[selectLeftRight].width;
            SaveDataGame.instance.SaveOptionData();
            return;
        }

        if (selectUpDown == 3)
        {
            // Graphic level steps within 0..2.
            if (selectLeftRight > 0 && add == -1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }
            if (selectLeftRight < 2 && add == 1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }

            SaveDataGame.instance.optionData.graphic = selectLeftRight;

            // Each level sets its label and a quality level: 0 to 0, 1 to 2 and 2 to 5. These are
            // indexes into the project's quality list; true applies expensive changes immediately.
            if (SaveDataGame.instance.optionData.graphic == 0)
            {
                textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("Low");
                QualitySettings.SetQualityLevel(0, true);
            }
            else if (SaveDataGame.instance.optionData.graphic == 1)
            {
                textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("Medium");
                QualitySettings.SetQualityLevel(2, true);
            }
            else if (SaveDataGame.instance.optionData.graphic == 2)
            {
                textGraphic.GetComponent<I2.Loc.Localize>().SetTerm("High");
                QualitySettings.SetQualityLevel(5, true);
            }

            SaveDataGame.instance.SaveOptionData();
        }

        if (selectUpDown == 4)
        {
            // Music volume steps within 0..8; eight bars show it.
            if (selectLeftRight > 0 && add == -1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }
            if (selectLeftRight < 8 && add == 1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }
 
            // This sound plays on every press of this row, including at the limits, in addition to
            // the step sounds above.
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);

            SaveDataGame.instance.optionData.volMusic = selectLeftRight;
            SaveDataGame.instance.SaveOptionData();

            // The FMOD event volume is 0.05 per step; for example, 6 gives 0.3.
            FMODMusicScript.instance.audioevent.setVolume(SaveDataGame.instance.optionData.volMusic * 0.05f);

            for (int i = 0; i < 8; i++)
            {

                if (i < SaveDataGame.instance.optionData.volMusic)
                {
                    arrBarMusic[i].SetActive(true);
                }
                else
                {
                    arrBarMusic[i].SetActive(false);
                }

            }

        }

        if (selectUpDown == 5)
        {
            // SFX volume steps within 0..8; its level is 0.1 per step, so 8 gives 0.8.
            if (selectLeftRight > 0 && add == -1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }
            if (selectLeftRight < 8 && add == 1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }

            SaveDataGame.instance.optionData.volSFX = selectLeftRight;
            SaveDataGame.instance.SaveOptionData();

            SoundManagerScript.instance.SetVolumeSFX(SaveDataGame.instance.optionData.volSFX * 0.1f);




            for (int i = 0; i < 8; i++)
            {
                if (i < SaveDataGame.instance.optionData.volSFX)
                {
                    arrBarSFX[i].SetActive(true);
                }
                else
                {
                    arrBarSFX[i].SetActive(false);
                }

            }
        }

        if (selectUpDown == 6)
        {
            // Shake steps within -2..0, matching the Off, Low and High labels.
            if (selectLeftRight > -2 && add == -1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }
            if (selectLeftRight < 0 && add == 1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }

            SaveDataGame.instance.optionData.shake = selectLeftRight;

            // In the prologue, row 9 cannot be reached, so dynamic zoom follows the shake setting
            // here.
            if (GlobalCfg.instance.prologue)
            {
                SaveDataGame.instance.optionData.dynamicZoom = selectLeftRight;
            }

            if(SaveDataGame.instance.optionData.shake == -2)
            {
                textShake.GetComponent<I2.Loc.Localize>().SetTerm("Off");
            }
            else if (SaveDataGame.instance.optionData.shake == -1)
            {
                textShake.GetComponent<I2.Loc.Localize>().SetTerm("Low");
            }
            else if (SaveDataGame.instance.optionData.shake == 0)
            {
                textShake.GetComponent<I2.Loc.Localize>().SetTerm("High");
            }

            SaveDataGame.instance.SaveOptionData();
        }

        if (selectUpDown == 9)
        {
            // Dynamic zoom uses the same -2..0 range as shake; MainCamera is asked to apply it
            // before the data is saved.
            if (selectLeftRight > -2 && add == -1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }
            if (selectLeftRight < 0 && add == 1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }

            SaveDataGame.instance.optionData.dynamicZoom = selectLeftRight;

            if (SaveDataGame.instance.optionData.dynamicZoom == -2)
            {
                textDynamicZoom.GetComponent<I2.Loc.Localize>().SetTerm("Off");
            }
            else if (SaveDataGame.instance.optionData.dynamicZoom == -1)
            {
                textDynamicZoom.GetComponent<I2.Loc.Localize>().SetTerm("Low");
            }
            else if (SaveDataGame.instance.optionData.dynamicZoom == 0)
            {
                textDynamicZoom.GetComponent<I2.Loc.Localize>().SetTerm("High");
            }

            MainCamera.instance.SetDynamicZoom();

            SaveDataGame.instance.SaveOptionData();
        }

        if (selectUpDown == 10)
        {
            // The arrows step screen effects within 0..4, while CheckScreenEffects also has labels
            // for values 5 to 7.
            if (selectLeftRight > 0 && add == -1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }
            if (selectLeftRight < 4 && add == 1)
            {
                selectLeftRight += add;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0);
            }

            SaveDataGame.instance.optionData.screnEffects = selectLeftRight;

            // Updates the label first, then has MainCamera apply the effect from the stored value.
            CheckScreenEffects();

            MainCamera.instance.SetScrenEffects();

            SaveDataGame.instance.SaveOptionData();
        }
    }

    /// <summary>
    /// Maps the stored screen-effect number (0..7) to its localization term; any other value leaves
    /// the label unchanged.
    /// </summary>
    void CheckScreenEffects()
    {
        if (SaveDataGame.instance.optionData.screnEffects == 0)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("Off");
        }
        else if (SaveDataGame.instance.optionData.screnEffects == 1)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("Scanlines");
        }
        else if (SaveDataGame.instance.optionData.screnEffects == 2)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("ArcadeTV");
        }
        else if (SaveDataGame.instance.optionData.screnEffects == 3)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("OldMovie");
        }
        else if (SaveDataGame.instance.optionData.screnEffects == 4)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("DrawingToon");
        }
        else if (SaveDataGame.instance.optionData.screnEffects == 5)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("Protanopia");
        }
        else if (SaveDataGame.instance.optionData.screnEffects == 6)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("Deuteranopia");
        }
        else if (SaveDataGame.instance.optionData.screnEffects == 7)
        {
            textScreenEffect.GetComponent<I2.Loc.Localize>().SetTerm("Tritanopia");
        }
    }
}
