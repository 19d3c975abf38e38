/*
 * Runs the character selection screen: a scrolling hero picker with stat bars, a skin picker, a
 * quest difficulty stepper and an assist mode toggle. Start builds the screen from the shared
 * GlobalCfg and SaveDataGame state. Update reads the InControl actions each frame and moves a
 * focus row, held in selectUp, between character, skin, difficulty and assist. Left and right act
 * on the focused row through ChangeChar, ChangeSkin or the difficulty counter, and Submit
 * confirms, buys or toggles. DOTween handles every slide, fade and scale, and the I2 Localize
 * terms are rebuilt from the hero number after each change.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using System;
using System.Collections.Generic;
using InControl;
using DG.Tweening;

public class CharSelection : MonoBehaviour
{
    /// <summary>
    /// Single live copy of this component, set in Awake so other scripts can reach the selector
    /// without a reference.
    /// </summary>
    public static CharSelection instance;

    /// <summary>
    /// Hero portraits in hero order: index heroSelected - 1 is the visible one, and locked heroes
    /// are greyed by Start and ChangeChar.
    /// </summary>
    public List<GameObject> arrCharImage = new List<GameObject>();
    /// <summary>
    /// Alternate portraits, at the same index as arrCharImage, shown in place of the base portrait
    /// whenever the skin number is above 1.
    /// </summary>
    public List<GameObject> arrCharSkin = new List<GameObject>();

    /// <summary>
    /// Each stat bar is scaled on X to the hero's stat divided by 10, so a stat of 7 gives a width
    /// scale of 0.7.
    /// </summary>
    public Transform barDurability;
    public Transform barPower;
    public Transform barAgility;
    public Transform barSpeed;
    /// <summary>
    /// Resting spot of the shown portrait. ChangeChar slides the old portrait toward leftPos or
    /// rightPos and brings the new one back here.
    /// </summary>
    public Transform initPos;
    public Animator animChar;
    public Transform leftPos;
    public Transform rightPos;
    public Text charName, charTitle;

    public Text lblDifficulty, txtDifficulty, txtSkin;
    public GameObject glowDifficulty, glowAssist, glowSkin,skinSelection;

    public GameObject activeSelection;

    public Toggle assistMode;

    public GameObject leftArrow, rightArrow, leftArrow2, rightArrow2, leftArrow3, rightArrow3;
    /// <summary>
    /// Original X scale of the left arrow, captured in Start so the press punch in Update can
    /// shrink back to it.
    /// </summary>
    public float leftRightScale;

    public GameObject lockChar;
    public Text priceHero;

    public GameObject txtMoreBlight;
    public Text txtDiffTitle, txtDiffDsc;

    /// <summary>
    /// Focused row: 0 is the character picker, 1 the skin picker, 2 the difficulty stepper and 3
    /// the assist toggle. Left, Right and Submit act on this row.
    /// </summary>
    public int selectUp;

    /// <summary>
    /// Per-hero stats, indexed by heroSelected - 1, each read as a value out of 10 for the bar
    /// scale.
    /// </summary>
    public List<int> durability = new List<int>();
    public List<int> power = new List<int>();
    public List<int> agility = new List<int>();
    public List<int> speed = new List<int>();

    public GameObject leftDiff, rightDiff;
    /// <summary>
    /// Keeps the first instance and destroys any later duplicate's whole GameObject, so only one
    /// selector handles input.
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
    }
    // Use this for initialization
    void Start()
    {
        // With skin selection turned off in GlobalCfg the skin row is hidden. Update's Down also
        // skips row 1 in that case, because it checks the same flag.
        if (GlobalCfg.instance.enableSkinSelection == false)
        {
            activeSelection.SetActive(false);
        }
        // The difficulty arrows are shown only outside an expo build. In an expo build Update also
        // ignores Down, which keeps focus on the character row.
        if (GlobalCfg.instance.expoBuildRelease == false)
        {
            if (leftDiff != null)
            {
                leftDiff.SetActive(true);
                rightDiff.SetActive(true);
            }
        }
        else
        {
            leftDiff.SetActive(false);
            rightDiff.SetActive(false);
        }
        // Read before any punch tween runs, so it holds the arrow's resting scale.
        leftRightScale = leftArrow.GetComponent<RectTransform>().localScale.x;

        // Challenge scene always starts at difficulty 1. Other scenes start at the highest
        // difficulty stored for the current hero, from maxDifficulty for hero 1 up to
        // maxDifficulty7 for hero 7.
        if (SceneManager.GetActiveScene().name == "Scene_Challenge")
        {
            GlobalCfg.instance.questDifficulty = 1;
        }
        else
        {
            // A hero number outside 1 to 7 matches no branch and leaves questDifficulty as it was.
            if (GlobalCfg.instance.heroSelected == 1) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty;
            else if (GlobalCfg.instance.heroSelected == 2) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty2;
            else if (GlobalCfg.instance.heroSelected == 3) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty3;
            else if (GlobalCfg.instance.heroSelected == 4) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty4;
            else if (GlobalCfg.instance.heroSelected == 5) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty5;
            else if (GlobalCfg.instance.heroSelected == 6) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty6;
            else if (GlobalCfg.instance.heroSelected == 7) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty7;
            // After the term is set, the label's text is read back and a colon separator is
            // appended to it.
            lblDifficulty.GetComponent<I2.Loc.Localize>().SetTerm("Difficulty");
            lblDifficulty.text = lblDifficulty.text + " : ";
            txtDifficulty.GetComponent<I2.Loc.Localize>().SetTerm("DifficultyQuest");
            // Any "[]" placeholder in the localized text is replaced with the difficulty, so with
            // difficulty 3 the text "[]" becomes "3".
            txtDifficulty.text = txtDifficulty.text.Replace("[]", GlobalCfg.instance.questDifficulty.ToString());
            glowDifficulty.SetActive(false);
            if (glowAssist != null) glowAssist.SetActive(false);
        }
        // Focus starts on the character row, so its arrows are at full alpha and the other rows'
        // arrows are dimmed to 0.25.
        selectUp = 0;
        leftArrow.GetComponent<Image>().DOFade(1, 0f);
        rightArrow.GetComponent<Image>().DOFade(1, 0f);

        if (leftArrow2 != null)
        {
            leftArrow2.GetComponent<Image>().DOFade(.25f, 0f);
            rightArrow2.GetComponent<Image>().DOFade(.25f, 0f);
            // The title and description terms carry the difficulty number as a suffix, for example
            // DiffQuestTitle3 at difficulty 3.
            txtDiffTitle.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestTitle" + GlobalCfg.instance.questDifficulty);
            txtDiffDsc.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestDsc" + GlobalCfg.instance.questDifficulty);
        }
        if (leftArrow3 != null)
        {
            leftArrow3.GetComponent<Image>().DOFade(.25f, 0f);
            rightArrow3.GetComponent<Image>().DOFade(.25f, 0f);
        }

        // unlockHero is a string with one character per hero, where '1' means owned and '0' means
        // locked. A locked saved selection falls back to hero 1 before any list is indexed by it.
        if (SaveDataGame.instance.gameData.unlockHero[GlobalCfg.instance.heroSelected - 1] == '0')
        {
            GlobalCfg.instance.heroSelected = 1;
        }

        // Only the selected portrait is placed at initPos and made opaque. Every other portrait is
        // faded to alpha 0 at once, a zero-duration fade.
        for (int i = 0; i < arrCharImage.Count; i++)
        {
            if ((GlobalCfg.instance.heroSelected - 1) == i)
            {
                arrCharImage[i].transform.position = initPos.position;
                arrCharImage[i].GetComponent<Image>().DOFade(1, 0);
            }
            else
            {
                arrCharImage[i].GetComponent<Image>().DOFade(0, 0);
            }
            // Locked heroes play the Lock animation and are tinted to 60 percent grey.
            if (SaveDataGame.instance.gameData.unlockHero[i] == '0')
            {
                arrCharImage[i].GetComponent<Animator>().Play("Lock");

                arrCharImage[i].GetComponent<Image>().color = new Color(.6f, .6f, .6f);
            }
        }

        charName.gameObject.GetComponent<I2.Loc.Localize>().SetTerm("NameChar" + GlobalCfg.instance.heroSelected);
        // Skin 1 uses the hero's base animation and portrait. Any other skin swaps to the skin
        // portrait and adds a letter suffix to the animation name.
        if (GlobalCfg.instance.skin == 1)
        {
            animChar.Play("Char" + GlobalCfg.instance.heroSelected);
            charName.gameObject.GetComponent<I2.Loc.Localize>().SetTerm("NameChar" + GlobalCfg.instance.heroSelected);
        }
        else
        {
            arrCharImage[GlobalCfg.instance.heroSelected - 1].SetActive(false);
            arrCharSkin[GlobalCfg.instance.heroSelected - 1].SetActive(true);
            // The suffix is the character of this string at index skin, so skin 2 picks "a" and
            // hero 1 plays "Char1a". Skin 1 never reaches this branch.
            string strC = "00abcdef";
            animChar.Play("Char" + GlobalCfg.instance.heroSelected + "" + strC.Substring(GlobalCfg.instance.skin, 1));
            if (txtSkin != null)
                txtSkin.GetComponent<I2.Loc.Localize>().SetTerm("NameChar" + GlobalCfg.instance.heroSelected + "" + strC.Substring(GlobalCfg.instance.skin, 1));
        }
        // The skin row is shown only for hero 1. ChangeSkin applies the same rule when the hero
        // changes.
        if (GlobalCfg.instance.heroSelected == 1)
        {
            skinSelection.SetActive(true);
        }
        else
        {
            skinSelection.SetActive(false);
        }

        // Running bar tweens are killed first, so a new scale does not compete with a
        // half-finished one.
        barDurability.DOKill();
        barPower.DOKill();
        barAgility.DOKill();
        barSpeed.DOKill();

        barDurability.DOScaleX(1f * durability[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);
        barPower.DOScaleX(1f * power[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);
        barAgility.DOScaleX(1f * agility[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);
        barSpeed.DOScaleX(1f * speed[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);

        charTitle.gameObject.GetComponent<I2.Loc.Localize>().SetTerm("TitleChar" + GlobalCfg.instance.heroSelected);
        // The shown price comes from GlobalCfg.priceHero at the hero's index. The same value is
        // compared against Blight when buying.
        priceHero.text = GlobalCfg.instance.priceHero[GlobalCfg.instance.heroSelected - 1].ToString();

        // When HomeManager says character selection is off, the hero arrows are hidden. Update
        // also ignores all row input in that state.
        if (HomeManager.instance.charSelection == false)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
        }

        if (assistMode != null)
        {
            assistMode.isOn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Input is handled only when no "delay" timer is running, warriorPage is 0 and neither the
        // leaderboard nor the console panel is open. Submit starts that delay and sets warriorPage
        // to 1, which stops input on this screen.
        if (HomeManager.instance.duration.IsRunning("delay") == false && HomeManager.instance.warriorPage == 0 &&
            HomeManager.instance.panelLeaderboard.activeSelf == false && HomeManager.instance.panelConsole.activeSelf == false)
        {
                    // Row navigation and left/right changes need charSelection. Submit is read
                    // outside this check, but still inside the outer gate.
                    if (HomeManager.instance.charSelection == true)
                    {
                        // On the character row Left and Right cycle heroes through ChangeChar and
                        // punch the matching arrow.
                        if (selectUp == 0)
                        {
                            if (InputGameManager.instance.action.Left.WasPressed)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                ChangeChar(true);
                                // Grows the arrow by 0.05 over 0.1 s, then a second tween delayed
                                // by 0.1 s returns it to leftRightScale.
                                leftArrow.GetComponent<RectTransform>().DOScaleX(leftRightScale+0.05f, .1f);
                                leftArrow.GetComponent<RectTransform>().DOScaleX(leftRightScale, .1f).SetDelay(.1f);
                            }
                            else if (InputGameManager.instance.action.Right.WasPressed)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                ChangeChar(false);
                                rightArrow.GetComponent<RectTransform>().DOScaleX(leftRightScale + 0.05f, .1f);
                                rightArrow.GetComponent<RectTransform>().DOScaleX(leftRightScale, .1f).SetDelay(.1f);
                            }
                        }
                        else if (selectUp == 1)
                        {
                            // ChangeSkin takes 1 to step back and 0 to step forward. Each call
                            // stays within skins 1 and 2.
                            if (InputGameManager.instance.action.Left.WasPressed)
                            {
                                ChangeSkin(1);
                            }
                            else if (InputGameManager.instance.action.Right.WasPressed)
                            {
                                ChangeSkin(0);
                            }
                        }
                        else if (selectUp == 2)
                        {
                            if (InputGameManager.instance.action.Left.WasPressed)
                            {
                                // Lower bound is 1. Each step rewrites the difficulty text and the
                                // title and description terms, in the same way as Start.
                                if (GlobalCfg.instance.questDifficulty > 1)
                                {
                                    GlobalCfg.instance.questDifficulty--;
                                    txtDifficulty.GetComponent<I2.Loc.Localize>().SetTerm("DifficultyQuest");
                                    txtDifficulty.text = txtDifficulty.text.Replace("[]", GlobalCfg.instance.questDifficulty.ToString());
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    txtDiffTitle.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestTitle" + GlobalCfg.instance.questDifficulty);
                                    txtDiffDsc.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestDsc" + GlobalCfg.instance.questDifficulty);
                                }
                            }
                            else if (InputGameManager.instance.action.Right.WasPressed)
                            {
                                // Upper bound is the stored maximum for the selected hero. For
                                // example, hero 2 with maxDifficulty2 of 4 can step up only while
                                // questDifficulty is below 4.
                                if ((GlobalCfg.instance.questDifficulty < SaveDataGame.instance.gameData.maxDifficulty && GlobalCfg.instance.heroSelected == 1) ||
                                    (GlobalCfg.instance.questDifficulty < SaveDataGame.instance.gameData.maxDifficulty2 && GlobalCfg.instance.heroSelected == 2) ||
                                      (GlobalCfg.instance.questDifficulty < SaveDataGame.instance.gameData.maxDifficulty3 && GlobalCfg.instance.heroSelected == 3) ||
                                    (GlobalCfg.instance.questDifficulty < SaveDataGame.instance.gameData.maxDifficulty4 && GlobalCfg.instance.heroSelected == 4) ||
                                      (GlobalCfg.instance.questDifficulty < SaveDataGame.instance.gameData.maxDifficulty5 && GlobalCfg.instance.heroSelected == 5) ||
                                    (GlobalCfg.instance.questDifficulty < SaveDataGame.instance.gameData.maxDifficulty6 && GlobalCfg.instance.heroSelected == 6) ||
                                      (GlobalCfg.instance.questDifficulty < SaveDataGame.instance.gameData.maxDifficulty7 && GlobalCfg.instance.heroSelected == 7))
                                {
                                    GlobalCfg.instance.questDifficulty++;
                                    txtDifficulty.GetComponent<I2.Loc.Localize>().SetTerm("DifficultyQuest");
                                    txtDifficulty.text = txtDifficulty.text.Replace("[]", GlobalCfg.instance.questDifficulty.ToString());
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    txtDiffTitle.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestTitle" + GlobalCfg.instance.questDifficulty);
                                    txtDiffDsc.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestDsc" + GlobalCfg.instance.questDifficulty);
                                }
                            }
                        }
                        // Up is checked before Down, so Up wins if both register on the same
                        // frame.
                        if (InputGameManager.instance.action.Up.WasPressed)
                        {
                            // Leaving the skin row works in any scene and always returns focus to
                            // the character row.
                            if (selectUp == 1)
                            {
                                leftArrow.GetComponent<Image>().DOFade(1, 0f);
                                rightArrow.GetComponent<Image>().DOFade(1, 0f);

                                leftArrow3.GetComponent<Image>().DOFade(.25f, 0f);
                                rightArrow3.GetComponent<Image>().DOFade(.25f, 0f);
                                glowSkin.SetActive(false);
                                selectUp = 0;
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                            }
                            else if (SceneManager.GetActiveScene().name != "Scene_Challenge")
                            {
                                // From difficulty, Up goes to the skin row only for hero 1 with
                                // skins enabled. Otherwise it goes straight to the character row.
                                if (selectUp==2)
                                {
                                    leftArrow2.GetComponent<Image>().DOFade(.25f, 0f);
                                    rightArrow2.GetComponent<Image>().DOFade(.25f, 0f);

                                    if (GlobalCfg.instance.heroSelected == 1 && GlobalCfg.instance.enableSkinSelection==true)
                                    {
                                        selectUp = 1;
                                        glowSkin.SetActive(true);
                                        leftArrow3.GetComponent<Image>().DOFade(1, 0f);
                                        rightArrow3.GetComponent<Image>().DOFade(1, 0f);

                                    }
                                    else{
                                        selectUp = 0;
                                        leftArrow.GetComponent<Image>().DOFade(1, 0f);
                                        rightArrow.GetComponent<Image>().DOFade(1, 0f);
                                    }
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    if (glowDifficulty!=null)
                                    glowDifficulty.SetActive(false);
                                }
                                else if (selectUp ==3)
                                {
                                    // From assist back to difficulty: the difficulty glow comes
                                    // back, the assist glow goes off and the title and description
                                    // return to the difficulty terms.
                                    leftArrow.GetComponent<Image>().DOFade(.25f, 0f);
                                    rightArrow.GetComponent<Image>().DOFade(.25f, 0f);

                                    leftArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    rightArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    glowDifficulty.SetActive(true);
                                    selectUp = 2;
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    if (glowAssist != null)
                                        glowAssist.SetActive(false);
                                    txtDiffTitle.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestTitle" + GlobalCfg.instance.questDifficulty);
                                    txtDiffDsc.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestDsc" + GlobalCfg.instance.questDifficulty);
                                }
                                
                            }
                        }
                        else if (InputGameManager.instance.action.Down.WasPressed && GlobalCfg.instance.expoBuildRelease == false)
                        {
                            // From the character row, Down goes to skins for hero 1 with skins
                            // enabled, even in the challenge scene. Otherwise it goes to
                            // difficulty, but only outside the challenge scene.
                            if (selectUp == 0)
                            {
                                if (GlobalCfg.instance.heroSelected == 1 && GlobalCfg.instance.enableSkinSelection == true)
                                {
                                    // This check only decides whether the hero arrows dim and the
                                    // sound plays. The focus still moves to row 1 either way.
                                    if (SceneManager.GetActiveScene().name != "Scene_Challenge" || (SceneManager.GetActiveScene().name == "Scene_Challenge" && GlobalCfg.instance.enableSkinSelection == true))
                                    {
                                        leftArrow.GetComponent<Image>().DOFade(.25f, 0f);
                                        rightArrow.GetComponent<Image>().DOFade(.25f, 0f);
                                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    }
                                    leftArrow3.GetComponent<Image>().DOFade(1, 0f);
                                    rightArrow3.GetComponent<Image>().DOFade(1, 0f);
                                    glowSkin.SetActive(true);
                                    selectUp = 1;
                                }
                                else if(SceneManager.GetActiveScene().name != "Scene_Challenge")
                                {
                                    leftArrow.GetComponent<Image>().DOFade(.25f, 0f);
                                    rightArrow.GetComponent<Image>().DOFade(.25f, 0f);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    leftArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    rightArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    selectUp = 2;
                                    glowDifficulty.SetActive(true);
                                }
                            }
                            else if (SceneManager.GetActiveScene().name != "Scene_Challenge")
                            {
                                // Below the skin row Down moves to difficulty, and below
                                // difficulty it moves to assist. Neither move happens in the
                                // challenge scene, which keeps those rows out of reach there.
                                if (selectUp == 1)
                                {
                                    leftArrow3.GetComponent<Image>().DOFade(.25f, 0f);
                                    rightArrow3.GetComponent<Image>().DOFade(.25f, 0f);
                                    leftArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    rightArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    glowSkin.SetActive(false);
                                    selectUp=2;
                                    glowDifficulty.SetActive(true);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    txtDiffTitle.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestTitle" + GlobalCfg.instance.questDifficulty);
                                    txtDiffDsc.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestDsc" + GlobalCfg.instance.questDifficulty);
                                }
                                else if (selectUp ==2)
                                {
                                    leftArrow.GetComponent<Image>().DOFade(.25f, 0f);
                                    rightArrow.GetComponent<Image>().DOFade(.25f, 0f);
                                    leftArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    rightArrow2.GetComponent<Image>().DOFade(1, 0f);
                                    glowDifficulty.SetActive(false);
                                    selectUp = 3;
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                                    if (glowAssist != null)
                                        glowAssist.SetActive(true);
                                    // On the assist row the shared title and description fields
                                    // show the assist terms instead of the difficulty ones.
                                    txtDiffTitle.GetComponent<I2.Loc.Localize>().SetTerm("AssistMode");
                                    txtDiffDsc.GetComponent<I2.Loc.Localize>().SetTerm("AssistModeDsc");
                                }
                               
                            }
                        }
                    }
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                // On the assist row Submit flips the toggle and GameCfg together. On sets 2 assist
                // lives and off sets 0. The early return skips the log line below.
                if (selectUp == 3)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                    // The toggle's isOn value is the source of truth here, so the next press
                    // always reverses whatever the toggle currently shows.
                    if (assistMode.isOn == false)
                    {
                        GameCfg.instance.assistMode = true;
                        assistMode.isOn = true;
                        GameCfg.instance.assistLife = 2;
                    }
                    else
                    {
                        GameCfg.instance.assistMode = false;
                        assistMode.isOn = false;
                        GameCfg.instance.assistLife = 0;
                    }
                    return;
                }
                else if (SaveDataGame.instance.gameData.unlockHero[GlobalCfg.instance.heroSelected - 1] == '1')
                {
                    // Submit on an owned hero confirms the pick, using the character at
                    // heroSelected - 1 in unlockHero.
                    HomeManager.instance.txtConfirm.GetComponent<I2.Loc.Localize>().SetTerm("Confirm");
                    HomeManager.instance.txtConfirm2.GetComponent<I2.Loc.Localize>().SetTerm("Confirm");
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                    // Scrolls the page to pos2 over 0.5 s and sets warriorPage to 1, which turns
                    // off this component's input through the gate at the top of Update.
                    HomeManager.instance.scrollPage.transform.DOMoveX(HomeManager.instance.pos2.transform.position.x, .5f);
                    HomeManager.instance.warriorPage = 1;
                    // Finishes any running slide or fade on the portrait right away, so it is left
                    // fully in place when the page moves.
                    base.GetComponent<CharSelection>().arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().DOComplete();
                    base.GetComponent<CharSelection>().arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOComplete();
                    if (SceneManager.GetActiveScene().name == "Scene_Challenge")
                    {
                        HomeManager.instance.challengeScene.enabled = true;
                    }
                    else
                    {
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("selectRelic"), .7f); //selectRelic
                    }
                    // The 0.5 s "delay" timer also blocks this component's input until it expires.
                    HomeManager.instance.duration.AddDuration("delay", .5f);
                }
                else
                {
                    // A locked hero is bought when the Blight balance covers its price. Otherwise
                    // the screen plays a refusal effect and the hero stays locked.
                    if (SaveDataGame.instance.GetBlight() >= GlobalCfg.instance.priceHero[GlobalCfg.instance.heroSelected - 1])
                    {
                        HomeManager.instance.whiteFlashUI.DOKill();
                        HomeManager.instance.whiteFlashUI.color = new Color(1, 1, 1, 0.8f);
                        HomeManager.instance.whiteFlashUI.enabled = true;
                        HomeManager.instance.whiteFlashUI.DOFade(0, 0.5f);

                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                        // The price is taken off by adding its negative, and the on-screen balance
                        // is then read back from the save.
                        SaveDataGame.instance.AddBLight(-GlobalCfg.instance.priceHero[GlobalCfg.instance.heroSelected - 1]);
                        HomeManager.instance.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();

                        // Replaces one character of the unlock string. For "1010" and hero 2,
                        // Insert at 1 gives "11010" and Remove at 2 drops the old '0', leaving
                        // "1110".
                        SaveDataGame.instance.gameData.unlockHero = SaveDataGame.instance.gameData.unlockHero.Insert(GlobalCfg.instance.heroSelected - 1, "1");
                        SaveDataGame.instance.gameData.unlockHero = SaveDataGame.instance.gameData.unlockHero.Remove(GlobalCfg.instance.heroSelected, 1);

                        // The save is written right after the unlock, before any visuals change,
                        // so the purchase is stored even if the screen is left at once.
                        SaveDataGame.instance.SaveGameData();
                        lockChar.SetActive(false);
                        arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Animator>().Play("Unlock");
                        arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().color = new Color(1, 1, 1);
                        HomeManager.instance.txtConfirm.GetComponent<I2.Loc.Localize>().SetTerm("Confirm");
                        HomeManager.instance.txtConfirm2.GetComponent<I2.Loc.Localize>().SetTerm("Confirm");
                    }
                    else
                    {
                        // Refusal feedback: the balance snaps to 3x scale and shrinks back over
                        // 0.2 s, and the "more Blight" text pops from 0.5 to 0.3.
                        HomeManager.instance.txtBlight.gameObject.transform.DOScale(3f, 0);
                        HomeManager.instance.txtBlight.gameObject.transform.DOScale(1f, .2f);

                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
                        txtMoreBlight.gameObject.transform.DOScale(.5f, 0);
                        txtMoreBlight.gameObject.transform.DOScale(0.3f, .2f);
                    }
                }
                Debug.Log("Char Selection = " + GlobalCfg.instance.heroSelected);
            }
        }
    }

    /// <summary>
    /// Moves the selection one hero left or right with wrap-around. The old portrait animates out,
    /// the new one slides in from the opposite side, and the lock state, price, stats, names,
    /// difficulty and skin are all rebuilt for the new hero.
    /// </summary>
    public void ChangeChar(bool dirLeft)
    {
        // Only hero 1 has a skin portrait in use, so its skin object is hidden and the base
        // portrait shown before it animates out.
        if ((GlobalCfg.instance.heroSelected - 1) == 0)
        {
            arrCharSkin[GlobalCfg.instance.heroSelected - 1].SetActive(false);
        }
        arrCharImage[GlobalCfg.instance.heroSelected - 1].SetActive(true);

        arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().DOKill();
        arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOKill();

        // Going left sends the old portrait toward leftPos, and the new one then enters from
        // beyond rightPos. Going right mirrors this.
        if (dirLeft == true)
            arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOMoveX(leftPos.position.x, .5f);
        else
            arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOMoveX(rightPos.position.x, .5f);
        // The old portrait shrinks to half size and fades out over the same 0.5 s as the slide.
        arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOScale(.5f, .5f);

        arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().DOFade(0, .5f);

        // Wrap-around: left from hero 1 gives 0, which wraps to totWarrior. Right from totWarrior
        // gives totWarrior + 1, which wraps to 1.
        if (dirLeft == true)
        {

            GlobalCfg.instance.heroSelected -= 1;
            if ((GlobalCfg.instance.heroSelected - 1) < 0)
            {
                GlobalCfg.instance.heroSelected = GlobalCfg.instance.totWarrior;
            }
        }
        else {

            GlobalCfg.instance.heroSelected += 1;
            if ((GlobalCfg.instance.heroSelected - 1) >= GlobalCfg.instance.totWarrior)
            {
                GlobalCfg.instance.heroSelected = 1;
            }

        }
        arrCharImage[GlobalCfg.instance.heroSelected - 1].SetActive(true);
        // Sets the lock overlay and the confirm label for the new hero: "Confirm" when owned,
        // "Unlock" when locked. txtMoreBlight appears only when the balance is below the price.
        if (SaveDataGame.instance.gameData.unlockHero[GlobalCfg.instance.heroSelected - 1] == '1')
        {
            lockChar.SetActive(false);
            // Hero 1 is skipped for the Lock and Unlock animator calls and the tint, leaving its
            // portrait as it was.
            if (GlobalCfg.instance.heroSelected > 1)
            {
                arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Animator>().Play("Unlock");
                arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().color = new Color(1, 1, 1);
            }
            txtMoreBlight.SetActive(false);
            HomeManager.instance.txtConfirm.GetComponent<I2.Loc.Localize>().SetTerm("Confirm");

            HomeManager.instance.txtConfirm2.GetComponent<I2.Loc.Localize>().SetTerm("Confirm");
        }
        else
        {
            lockChar.SetActive(true);
            if (GlobalCfg.instance.heroSelected > 1)
            {
                arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Animator>().Play("Lock");
                arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().color = new Color(.6f, .6f, .6f);
            }
            if (SaveDataGame.instance.GetBlight() < GlobalCfg.instance.priceHero[GlobalCfg.instance.heroSelected - 1])
            {
                txtMoreBlight.SetActive(true);
            }
            else
            {
                txtMoreBlight.SetActive(false);
            }

            HomeManager.instance.txtConfirm.GetComponent<I2.Loc.Localize>().SetTerm("Unlock");
            HomeManager.instance.txtConfirm2.GetComponent<I2.Loc.Localize>().SetTerm("Unlock");
        }
        // The incoming portrait is reset to half size and alpha 0. DOKill(true) completes those
        // instant tweens rather than dropping them.
        arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOScale(.5f, 0f);
        arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().DOFade(0, 0f);
        arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().DOKill(true);
        arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOKill();

        // The start point sits 5 units past the far edge, rightPos.x + 5 when going left, so the
        // portrait slides in from off the resting area.
        if (dirLeft == true)
        {
            arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOMoveX(rightPos.position.x + 5f, 0f);

        }
        else
        {
            arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOMoveX(leftPos.position.x - 5f, 0f);
        }
        // Over 0.5 s the new portrait grows to full size, moves to initPos and fades in, matching
        // the old portrait's exit time.
        arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOScale(1f, .5f);
        arrCharImage[GlobalCfg.instance.heroSelected - 1].transform.DOMoveX(initPos.position.x, .5f);
        arrCharImage[GlobalCfg.instance.heroSelected - 1].GetComponent<Image>().DOFade(1, .5f);

        priceHero.text = GlobalCfg.instance.priceHero[GlobalCfg.instance.heroSelected - 1].ToString();

        animChar.Play("Char" + GlobalCfg.instance.heroSelected);

        // The bars are retargeted to the new hero's stats in the same way as Start, again killing
        // any running bar tween first.
        barDurability.DOKill();
        barPower.DOKill();
        barAgility.DOKill();
        barSpeed.DOKill();

        barDurability.DOScaleX(1f * durability[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);
        barPower.DOScaleX(1f * power[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);
        barAgility.DOScaleX(1f * agility[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);
        barSpeed.DOScaleX(1f * speed[GlobalCfg.instance.heroSelected - 1] / 10f, 0.5f);
        charName.gameObject.GetComponent<I2.Loc.Localize>().SetTerm("NameChar" + GlobalCfg.instance.heroSelected);
        charTitle.gameObject.GetComponent<I2.Loc.Localize>().SetTerm("TitleChar" + GlobalCfg.instance.heroSelected);

        // Difficulty resets on every hero change: to 1 in the challenge scene, otherwise to the
        // new hero's stored maximum.
        if (SceneManager.GetActiveScene().name == "Scene_Challenge") GlobalCfg.instance.questDifficulty = 1;
        else if (GlobalCfg.instance.heroSelected == 1) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty;
        else if (GlobalCfg.instance.heroSelected == 2) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty2;
        else if (GlobalCfg.instance.heroSelected == 3) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty3;
        else if (GlobalCfg.instance.heroSelected == 4) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty4;
        else if (GlobalCfg.instance.heroSelected == 5) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty5;
        else if (GlobalCfg.instance.heroSelected == 6) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty6;
        else if (GlobalCfg.instance.heroSelected == 7) GlobalCfg.instance.questDifficulty = SaveDataGame.instance.gameData.maxDifficulty7;

        // The difficulty texts are rebuilt only when the label exists. The rebuild follows the
        // same read-back and "[]" replacement as Start.
        if (lblDifficulty != null)
        {
            lblDifficulty.GetComponent<I2.Loc.Localize>().SetTerm("Difficulty");
            lblDifficulty.text = lblDifficulty.text + " : ";
            txtDifficulty.GetComponent<I2.Loc.Localize>().SetTerm("DifficultyQuest");
            txtDifficulty.text = txtDifficulty.text.Replace("[]", GlobalCfg.instance.questDifficulty.ToString());
            txtDiffTitle.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestTitle" + GlobalCfg.instance.questDifficulty);
            txtDiffDsc.GetComponent<I2.Loc.Localize>().SetTerm("DiffQuestDsc" + GlobalCfg.instance.questDifficulty);
        }

        // A hero change always returns to skin 1. ChangeSkin(-1) matches neither step branch, so
        // it only shows or hides the skin row and, for heroes other than 1, sets the skin text to
        // "-".
        GlobalCfg.instance.skin = 1;
        if (txtSkin != null)
        {
            txtSkin.GetComponent<I2.Loc.Localize>().SetTerm("Original");
        }
        ChangeSkin(-1);
    }

    /// <summary>
    /// Takes 1 to step back, 0 to step forward and any other value to refresh without stepping. For
    /// hero 1 the skin stays between 1 and 2, and any other hero is forced to skin 1.
    /// </summary>
    public void ChangeSkin(int dirLeft)
    {
        if (GlobalCfg.instance.heroSelected == 1)
        {
            skinSelection.SetActive(true);
            charName.gameObject.GetComponent<I2.Loc.Localize>().SetTerm("NameChar" + GlobalCfg.instance.heroSelected);
            // Stepping back from skin 2 reaches skin 1. That restores the base animation, the
            // "Original" label and the base portrait.
            if (dirLeft == 1 && GlobalCfg.instance.skin > 1)
            {
                GlobalCfg.instance.skin -= 1;
                if (GlobalCfg.instance.skin == 1)
                {
                    animChar.Play("Char" + GlobalCfg.instance.heroSelected);
                    txtSkin.GetComponent<I2.Loc.Localize>().SetTerm("Original");
                    arrCharImage[GlobalCfg.instance.heroSelected - 1].SetActive(true);
                    arrCharSkin[GlobalCfg.instance.heroSelected - 1].SetActive(false);
                }
                else
                {
                    // Skins above 1 use a suffix letter from this string at index skin. Only skin
                    // 2, letter "a", can be reached, since stepping back stops at 2 or above.
                    string strC = "00abcdef";
                    animChar.Play("Char" + GlobalCfg.instance.heroSelected + "" + strC.Substring(GlobalCfg.instance.skin, 1));
                    txtSkin.GetComponent<I2.Loc.Localize>().SetTerm("NameChar" + GlobalCfg.instance.heroSelected + "" + strC.Substring(GlobalCfg.instance.skin, 1));
                    arrCharImage[GlobalCfg.instance.heroSelected - 1].SetActive(false);
                    arrCharSkin[GlobalCfg.instance.heroSelected - 1].SetActive(true);
                }
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
            }
            else if (dirLeft == 0 && GlobalCfg.instance.skin < 2)
            {
                // Stepping forward is allowed only from skin 1, so it always lands on skin 2 and
                // its suffixed animation, label and skin portrait.
                GlobalCfg.instance.skin += 1;
                string strC = "00abcdef";
                animChar.Play("Char" + GlobalCfg.instance.heroSelected + "" + strC.Substring(GlobalCfg.instance.skin, 1));
                txtSkin.GetComponent<I2.Loc.Localize>().SetTerm("NameChar" + GlobalCfg.instance.heroSelected + "" + strC.Substring(GlobalCfg.instance.skin, 1));
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                arrCharImage[GlobalCfg.instance.heroSelected - 1].SetActive(false);
                arrCharSkin[GlobalCfg.instance.heroSelected - 1].SetActive(true);
            }
        }
        else
        {
            // Heroes other than 1 have no skins: the row is hidden, the skin is held at 1 and the
            // skin text shows "-".
            skinSelection.SetActive(false);
            GlobalCfg.instance.skin = 1;
            txtSkin.text = "-";
        }
        
    }
}
