/*
 * Drives the relic selection carousel on the home screen. Start builds arrRelic from the RelicCfg
 * tables and save data, gives each relic a ring position (pos) relative to the equipped one, and
 * lays out the centre relic and up to two neighbours on each side in the arrPosRelic slots. Update
 * reads left and right input and shifts every pos through ChangePosRelic, which restyles the slots
 * and makes the centred relic the one RelicManager holds. Submit either equips an owned relic and
 * starts the game, or opens a purchase confirmation that UnlockRelic completes. arrRelic, the pos
 * values and RelicManager.instance.idxRelic must stay in step across all of these.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using InControl;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class RelicSceneManager : MonoBehaviour
{
    /// <summary>
    /// Relics shown in the carousel, in RelicCfg order; an index into this list (RelicIcon.idx)
    /// differs from the config index (RelicIcon.uidRelic) whenever an earlier relic was filtered
    /// out.
    /// </summary>
    public List<GameObject> arrRelic = new List<GameObject>();
    public Transform center;
    public List<Vector3> arrPos = new List<Vector3>();
    public List<float> arrScale = new List<float>();
    public List<string> arrRelicTitle = new List<string>();
    public List<string> arrRelicDesc = new List<string>();
    public float scaleAdded = 0.5f;
    public float scalingScale = 0.5f;
    public float distanceCircle = 4f;
    public float distanceCircleInit = 4f;
    public bool onChangeScene = false;
    public static RelicSceneManager instance;
    /// <summary>
    /// Carousel index of the centred relic, used only for the paging text; it starts at
    /// RelicManager.instance.idxRelic and wraps at both ends.
    /// </summary>
    public int relicSelected;

    public Transform relicParent;
    public Animator iconRelic;
    public DurationObj duration;
    public GameObject frameLevel, frameBlight;

    public GameObject txtTitle, txtDesc, txtDesc2, txtMoreBlight;

    public GameObject relicEffect;
    public GameObject lockObject;
    public GameObject panelConfirm;
    public GameObject txtTitleConfirm, txtDescConfirm;
    public Animator iconRelicConfirm;

    public Text txtPriceConfirm;

    public GameObject gamepad, keyboard;

    public Text txtPaging;
    public Text txtPrice;

    /// <summary>
    /// Slot anchors: index 2 is the centre, 3 and 4 take pos 1 and 2, and 0 and 1 take the last two
    /// pos values, so at least five entries are needed.
    /// </summary>
    public List<GameObject> arrPosRelic = new List<GameObject>();

    public GameObject iconRelicSelect;

    /// <summary>
    /// Last direction held: 3 for left, 1 for right, -1 when neither; lets a held key step once and
    /// then only when its repeat timer restarts.
    /// </summary>
    public int goButton = 0;

    public GameObject boxRelic;
    public GameObject boxRelic2;

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
        }
        else if (instance != this)
        {
            // A second copy destroys itself so instance keeps pointing at the first.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        duration = GetComponent<DurationObj>();

        relicSelected = RelicManager.instance.idxRelic;

        LevelCfg.instance.CheckRewardRelic();

        if (GlobalCfg.instance.expoBuildRelease)
        {
            frameLevel.SetActive(false);
            frameBlight.SetActive(false);
        }

        // A relic is listed when its code flag is set, it passes the expo filter of five named
        // relics, and it is either available or already bought; a bought relic is also marked
        // available in RelicCfg.
        for (int i = 0; i < RelicCfg.instance.totRelic; i++)
        {
            if (RelicCfg.instance.codeRelic[i])
            {
                if (!GlobalCfg.instance.expoBuildRelease || (GlobalCfg.instance.expoBuildRelease && 
                                                                (   RelicCfg.instance.nameRelic[i] == "Hellbane" || 
                                                                    RelicCfg.instance.nameRelic[i] == "Pyrebrand" || 
                                                                    RelicCfg.instance.nameRelic[i] == "Devilhoof" || 
                                                                    RelicCfg.instance.nameRelic[i] == "Ethereal Cloak" || 
                                                                    RelicCfg.instance.nameRelic[i] == "Incubus Egg"
                                                                )
                                                            ))
                {
                    if (RelicCfg.instance.availableRelic[i])
                    {
                        // The prefab path is built from the config name, so each listed relic
                        // needs a Relic/Relic<name> prefab under Resources.
                        arrRelic.Add(Instantiate(Resources.Load("Relic/Relic" + RelicCfg.instance.nameRelic[i]), relicParent, false) as GameObject);
                        arrRelic[arrRelic.Count - 1].GetComponent<RelicIcon>().price = RelicCfg.instance.priceRelic[i];
                        arrRelic[arrRelic.Count - 1].GetComponent<RelicIcon>().uidRelic = i;
                    }
                    else {
                        if (SaveDataGame.instance.gameData.boughtRelic[i])
                        {
                            arrRelic.Add(Instantiate(Resources.Load("Relic/Relic" + RelicCfg.instance.nameRelic[i]), relicParent, false) as GameObject);
                            arrRelic[arrRelic.Count - 1].GetComponent<RelicIcon>().price = RelicCfg.instance.priceRelic[i];
                            arrRelic[arrRelic.Count - 1].GetComponent<RelicIcon>().uidRelic = i;
                            RelicCfg.instance.availableRelic[i] = true;
                        }
                    }
                }
            }
        }

        // idxRelic indexes arrRelic, not the config tables, so it must be below arrRelic.Count; an
        // empty list fails here.
        iconRelic.Play(arrRelic[RelicManager.instance.idxRelic].GetComponent<RelicIcon>().relicName);

        for (int i = 0; i < arrRelic.Count; i++)
        {
            arrRelic[i].GetComponent<RelicIcon>().idx = i;
            // pos is the distance to the right of the equipped relic, wrapped into 0..Count-1:
            // with 7 relics and idxRelic 5, relic 1 gets 1-5+7 = 3 and relic 6 gets 1.
            arrRelic[i].GetComponent<RelicIcon>().pos = i - RelicManager.instance.idxRelic;
            if (arrRelic[i].GetComponent<RelicIcon>().pos < 0) { arrRelic[i].GetComponent<RelicIcon>().pos += arrRelic.Count; }

            if (arrRelic[i].GetComponent<RelicIcon>().pos == 0)
            {
                txtTitle.GetComponent<Localize>().SetTerm("Rlc" + arrRelic[i].GetComponent<RelicIcon>().relicName);
                txtDesc.GetComponent<Localize>().SetTerm("Dsc" + arrRelic[i].GetComponent<RelicIcon>().relicName);

                // The localized description is split at newlines; the first part stays in txtDesc
                // and the second goes to txtDesc2 only when there are exactly two parts, otherwise
                // txtDesc2 is cleared.
                string[] splitStr = new string[2];
                splitStr = txtDesc.GetComponent<Text>().text.Split('\n');
                txtDesc.GetComponent<Text>().text = splitStr[0];
                if(splitStr.Length == 2)
                {
                    txtDesc2.GetComponent<Text>().text = splitStr[1];
                }
                else
                {
                    txtDesc2.GetComponent<Text>().text = "";
                }
                arrRelic[i].GetComponent<Image>().enabled = true;
                arrRelic[i].GetComponent<Image>().color = new Color(1, 1, 1);
                arrRelic[i].transform.DOScale(new Vector2(1, 1), 0.2f);

                // Only the centre relic gets its full position set here; neighbours take x from
                // their slot and y from center, and later moves change x only.
                arrRelic[i].transform.position = arrPosRelic[2].transform.position;

                // Owned relics, and every relic in expo builds, show boxRelic; an unbought one
                // shows boxRelic2 with its price.
                if (GlobalCfg.instance.expoBuildRelease)
                {
                    boxRelic.SetActive(true);
                    boxRelic2.SetActive(false);
                }
                else
                {
                    if (SaveDataGame.instance.gameData.boughtRelic[arrRelic[i].GetComponent<RelicIcon>().uidRelic])
                    {
                        boxRelic.SetActive(true);
                        boxRelic2.SetActive(false);
                    }
                    else
                    {
                        boxRelic.SetActive(false);
                        boxRelic2.SetActive(true);
                        txtPrice.text = arrRelic[i].GetComponent<RelicIcon>().price.ToString();
                    }
                }
            }
            else if(arrRelic[i].GetComponent<RelicIcon>().pos <= 2 || arrRelic[i].GetComponent<RelicIcon>().pos >= arrRelic.Count - 2)
            {
                if (arrRelic[i].GetComponent<RelicIcon>().pos <= 2)
                {
                    arrRelic[i].transform.position = new Vector2(arrPosRelic[arrRelic[i].GetComponent<RelicIcon>().pos + 2].transform.position.x, center.position.y);
                }
                else
                {
                    // pos Count-1 maps to slot 0 and pos Count-2 to slot 1: with 7 relics, pos 6
                    // uses arrPosRelic[0] and pos 5 uses arrPosRelic[1].
                    arrRelic[i].transform.position = new Vector2(arrPosRelic[arrRelic.Count - 1 - arrRelic[i].GetComponent<RelicIcon>().pos].transform.position.x, center.position.y);
                }
                arrRelic[i].GetComponent<Image>().enabled = true;
                arrRelic[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
                arrRelic[i].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f);
            }
            else
            {
                // Relics beyond the neighbours are hidden by disabling their Image, and the colour
                // is reset to white.
                arrRelic[i].GetComponent<Image>().enabled = false;
                arrRelic[i].GetComponent<Image>().color = new Color(1, 1, 1);
            }

            if(arrRelic[i].GetComponent<RelicIcon>().idx == RelicManager.instance.idxRelic)
            {
                arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
            }
            else
            {
                arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
            }
        }

        HomeManager.instance.txtLevel.text = SaveDataGame.instance.GetLevelExp().ToString();
        HomeManager.instance.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
        // The bar's x scale is the fraction of experience toward the next level, and 1f * forces
        // float division. With exp 50, totNextExp 100, incExpNextLevel 20 and level 5 it is 50 /
        // (100 + 100) = 0.25.
        HomeManager.instance.barExp.transform.localScale = new Vector2(1f * SaveDataGame.instance.gameData.exp / (SaveDataGame.instance.gameData.totNextExp + LevelCfg.instance.incExpNextLevel * SaveDataGame.instance.GetLevelExp()), 1f);

        txtPaging.text = (relicSelected + 1) + "/" + arrRelic.Count;

        // Wraps the text already on txtMoreBlight in parentheses before hiding it; ChangePosRelic
        // wraps it again after each SetTerm.
        txtMoreBlight.GetComponent<Text>().text = "(  " + txtMoreBlight.GetComponent<Text>().text + "  )";
        txtMoreBlight.SetActive(false);

        lockObject.SetActive(false);
    }

    /// <summary>
    /// Replays the animation named after the relic at RelicManager.instance.idxRelic on iconRelic.
    /// </summary>
    public void SetIconRelic()
    {
        iconRelic.Play(arrRelic[RelicManager.instance.idxRelic].GetComponent<RelicIcon>().relicName);
    }

    void Update()
    {
        // While the confirm panel is open, only Submit and Cancel are read, so carousel navigation
        // waits until the panel closes.
        if (panelConfirm.activeSelf && !HomeManager.instance.panelConsole.activeSelf && HomeManager.instance.controlEnabled)
        {
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicEquip"));
                UnlockRelic();
            }
            if (InputGameManager.instance.action.Cancel.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonBack"));
                panelConfirm.SetActive(false);
                HomeManager.instance.duration.AddDuration("delayBack", 0.1f);
            }
        }
        else
        {
            // Navigation runs only when no HomeManager delay is running, no scene change is under
            // way, warriorPage is 1, the leaderboard and console panels are hidden and controls
            // are enabled.
            if (!HomeManager.instance.duration.IsRunning("delay") && !onChangeScene && HomeManager.instance.warriorPage == 1 && !HomeManager.instance.panelLeaderboard.activeSelf && !HomeManager.instance.panelConsole.activeSelf && HomeManager.instance.controlEnabled)
            {

                // Held-key repeat: the first frame steps at once and starts a 0.6 s RollLeft
                // timer. While the key is held, goButton stays 3, so nothing steps until OnEnded
                // reports the timer finished; that restarts it at 0.1 s and forces one step
                // through skipCond. A held key thus steps at once, again after 0.6 s, then every
                // 0.1 s.
                if (InputGameManager.instance.action.Left)
                {
                    bool skipCond = false;
                    if (duration.OnEnded("RollLeft"))
                    {
                        duration.AddDuration("RollLeft", 0.1f);
                        skipCond = true;
                    }

                    if (!duration.IsRunning("RollLeft"))
                    {
                        duration.AddDuration("RollLeft", 0.6f);
                    }

                    if (goButton != 3 || skipCond)
                    {
                        goButton = 3;
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                        relicSelected--;
                        // Wraps from the first relic to the last.
                        if (relicSelected < 0) { relicSelected = arrRelic.Count - 1; }
                        ChangePosRelic(true);
                    }
                }
                else if (InputGameManager.instance.action.Right)
                {
                    bool skipCond = false;
                    if (duration.OnEnded("RollRight"))
                    {
                        duration.AddDuration("RollRight", 0.1f);
                        skipCond = true;
                    }

                    if (!duration.IsRunning("RollRight"))
                    {
                        duration.AddDuration("RollRight", 0.6f);
                    }

                    if (goButton != 1 || skipCond)
                    {
                        goButton = 1;
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                        relicSelected++;
                        if (relicSelected >= arrRelic.Count) { relicSelected = 0; }
                        ChangePosRelic(false);
                    }
                }
                else
                {
                    // Releasing both keys resets goButton and stops both timers, so the next press
                    // steps immediately.
                    goButton = -1;
                    duration.StopDuration("RollLeft");
                    duration.StopDuration("RollRight");
                }

                if (InputGameManager.instance.action.Cancel.WasPressed)
                {
                    // Prologue builds also reset warriorPage to 0 before returning home.
                    if (GlobalCfg.instance.prologueRelease) { HomeManager.instance.warriorPage = 0; }

                    HomeManager.instance.BackHome();
                }
                // Acts on the relic at pos 0. If it is owned, it becomes the equipped relic, its
                // effect plays (alpha 1 to 0 and scale 1 to 2 over 0.7 s) and the game scene
                // starts after 1 s. If not, the confirm panel opens when Blight covers the price;
                // otherwise the Blight counter and txtMoreBlight pulse with a hit sound.
                if (InputGameManager.instance.action.Submit.WasPressed)
                {
                    int relicPrev = RelicManager.instance.idxRelic;
                    bool equipRelic = false;
                    for (int i = 0; i < arrRelic.Count; i++)
                    {
                        if (arrRelic[i].GetComponent<RelicIcon>().pos == 0)
                        {
                            if (SaveDataGame.instance.gameData.boughtRelic[arrRelic[i].GetComponent<RelicIcon>().uidRelic])
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
                                RelicManager.instance.idxRelic = arrRelic[i].GetComponent<RelicIcon>().idx;
                                RelicManager.instance.relicName = arrRelic[i].GetComponent<RelicIcon>().relicName;
                                Debug.Log("Relic " + RelicManager.instance.relicName);
                                iconRelic.Play(arrRelic[i].GetComponent<RelicIcon>().relicName);
                                equipRelic = true;

                                
                                relicEffect.GetComponent<Animator>().Play(arrRelic[i].GetComponent<RelicIcon>().relicName);
                                relicEffect.GetComponent<Image>().DOFade(1, 0f);
                                relicEffect.GetComponent<Image>().DOFade(0, 0.7f);
                                relicEffect.transform.DOScale(1f, 0f);
                                relicEffect.transform.DOScale(2f, 0.7f);
                                StartCoroutine(HomeManager.instance.ChangeSceneToGame(1f));
                            }
                            else
                            {
                                if (SaveDataGame.instance.GetBlight() >= arrRelic[i].GetComponent<RelicIcon>().price)
                                {
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));
                                    panelConfirm.SetActive(true);
                                    txtTitleConfirm.GetComponent<Localize>().SetTerm("Rlc" + arrRelic[i].GetComponent<RelicIcon>().relicName);
                                    txtDescConfirm.GetComponent<Localize>().SetTerm("Dsc" + arrRelic[i].GetComponent<RelicIcon>().relicName);
                                    iconRelicConfirm.Play(arrRelic[i].GetComponent<RelicIcon>().relicName);
                                    txtPriceConfirm.text = arrRelic[i].GetComponent<RelicIcon>().price.ToString();
                                    // Shows the prompt set for the current device; any other
                                    // deviceType leaves both objects as they were.
                                    if (InputGameManager.instance.deviceType == "Keyboard")
                                    {
                                        gamepad.SetActive(false);
                                        keyboard.SetActive(true);
                                    }
                                    else if (InputGameManager.instance.deviceType == "Gamepad")
                                    {
                                        gamepad.SetActive(true);
                                        keyboard.SetActive(false);
                                    }
                                }
                                else
                                {
                                    // The zero-duration DOScale snaps to 3, then the second tween
                                    // shrinks back to 1 over 0.2 s, giving a pulse.
                                    HomeManager.instance.txtBlight.gameObject.transform.DOScale(3f, 0);
                                    HomeManager.instance.txtBlight.gameObject.transform.DOScale(1f, 0.2f);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
                                    txtMoreBlight.gameObject.transform.DOScale(0.7f, 0);
                                    txtMoreBlight.gameObject.transform.DOScale(0.53f, 0.2f);
                                }
                            }
                        }
                    }
                    if (equipRelic && RelicManager.instance.idxRelic != relicPrev)
                    {
                        for (int i = 0; i < arrRelic.Count; i++)
                        {
                            if (arrRelic[i].GetComponent<RelicIcon>().idx == relicPrev)
                            {
                                arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Completes the purchase of the centred relic. It makes no balance check itself and relies on
    /// Update having opened panelConfirm only when Blight covered the price. It adds to the
    /// owned-relics stat, subtracts the price, records the relic as bought, saves, equips it and
    /// closes the panel.
    /// </summary>
    void UnlockRelic()
    {
        AchievementCfg.instance.SubmitStats("STA_RelicsOwned", 1);
        int relicPrev = RelicManager.instance.idxRelic;
        for (int i = 0; i < arrRelic.Count; i++)
        {
            if (arrRelic[i].GetComponent<RelicIcon>().pos == 0)
            {
                SaveDataGame.instance.AddBLight(-arrRelic[i].GetComponent<RelicIcon>().price);
                HomeManager.instance.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
                SaveDataGame.instance.gameData.boughtRelic[arrRelic[i].GetComponent<RelicIcon>().uidRelic] = true;
                // Saved right away so the spent Blight and the bought flag are stored together.
                SaveDataGame.instance.SaveGameData();
                arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
                RelicManager.instance.idxRelic = arrRelic[i].GetComponent<RelicIcon>().idx;
                iconRelic.Play(arrRelic[i].GetComponent<RelicIcon>().relicName);

                // Switches to the owned box now, without waiting for the next ChangePosRelic.
                boxRelic.SetActive(true);
                boxRelic2.SetActive(false);

                relicEffect.GetComponent<Animator>().Play(arrRelic[i].GetComponent<RelicIcon>().relicName);
                relicEffect.GetComponent<Image>().DOFade(1, 0f);
                relicEffect.GetComponent<Image>().DOFade(0, 0.7f);
                relicEffect.transform.DOScale(1f, 0f);
                relicEffect.transform.DOScale(2f, 0.7f);

                lockObject.SetActive(false);
                panelConfirm.SetActive(false);
            }
        }
        if (RelicManager.instance.idxRelic != relicPrev)
        {
            for (int i = 0; i < arrRelic.Count; i++)
            {
                if (arrRelic[i].GetComponent<RelicIcon>().idx == relicPrev)
                {
                    arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Rotates the carousel one step. Going left adds 1 to every pos, so the relic at Count-1
    /// becomes the centre; going right subtracts 1. Each relic is then restyled from its new pos as
    /// in Start, but with tweens.
    /// </summary>
    void ChangePosRelic(bool isGoingLeft)
    {
        txtMoreBlight.SetActive(false);
        for (int i = 0; i < arrRelic.Count; i++)
        {
            if (isGoingLeft)
            {
                arrRelic[i].GetComponent<RelicIcon>().pos++;
                if (arrRelic[i].GetComponent<RelicIcon>().pos >= arrRelic.Count) { arrRelic[i].GetComponent<RelicIcon>().pos = 0; }
            }
            else
            {
                arrRelic[i].GetComponent<RelicIcon>().pos--;
                if (arrRelic[i].GetComponent<RelicIcon>().pos < 0) { arrRelic[i].GetComponent<RelicIcon>().pos = arrRelic.Count - 1; }
            }

            if (arrRelic[i].GetComponent<RelicIcon>().pos == 0)
            {
                txtTitle.GetComponent<Localize>().SetTerm("Rlc" + arrRelic[i].GetComponent<RelicIcon>().relicName);
                txtDesc.GetComponent<Localize>().SetTerm("Dsc" + arrRelic[i].GetComponent<RelicIcon>().relicName);

                string[] splitStr = new string[2];
                splitStr = txtDesc.GetComponent<Text>().text.Split('\n');
                txtDesc.GetComponent<Text>().text = splitStr[0];
                if (splitStr.Length == 2)
                {
                    txtDesc2.GetComponent<Text>().text = splitStr[1];
                }
                else
                {
                    txtDesc2.GetComponent<Text>().text = "";
                }

                arrRelic[i].GetComponent<Image>().enabled = true;
                arrRelic[i].GetComponent<Image>().color = new Color(1, 1, 1);
                // Kills running tweens first so that after quick repeated steps, older move or
                // scale tweens don't fight the new ones.
                arrRelic[i].transform.DOKill();
                arrRelic[i].transform.DOScale(new Vector2(1, 1), 0.2f);
                arrRelic[i].transform.DOMoveX(arrPosRelic[2].transform.position.x, 0.2f);

                if (GlobalCfg.instance.expoBuildRelease)
                {
                    boxRelic.SetActive(true);
                    boxRelic2.SetActive(false);
                }
                else
                {
                    if (SaveDataGame.instance.gameData.boughtRelic[arrRelic[i].GetComponent<RelicIcon>().uidRelic])
                    {
                        lockObject.SetActive(false);
                        boxRelic.SetActive(true);
                        boxRelic2.SetActive(false);
                    }
                    else
                    {
                        lockObject.SetActive(true);
                        boxRelic.SetActive(false);
                        boxRelic2.SetActive(true);
                        txtPrice.text = arrRelic[i].GetComponent<RelicIcon>().price.ToString();
                    }
                }

                // Navigating alone changes RelicManager.instance.idxRelic, so the centred relic is
                // the one stored there even before Submit.
                RelicManager.instance.idxRelic = arrRelic[i].GetComponent<RelicIcon>().idx;
                iconRelic.Play(arrRelic[i].GetComponent<RelicIcon>().relicName);

                // The hint shows only outside expo builds, for an unbought relic whose price
                // exceeds the current Blight; SetTerm replaces the text, so the parentheses are
                // added again each time.
                if (SaveDataGame.instance.GetBlight() < arrRelic[i].GetComponent<RelicIcon>().price && !GlobalCfg.instance.expoBuildRelease && !SaveDataGame.instance.gameData.boughtRelic[arrRelic[i].GetComponent<RelicIcon>().uidRelic])
                {
                    txtMoreBlight.SetActive(true);
                    txtMoreBlight.GetComponent<Localize>().SetTerm("MoreBlights");
                    txtMoreBlight.GetComponent<Text>().text = "(  " + txtMoreBlight.GetComponent<Text>().text + "  )";
                }
            }
            else if(arrRelic[i].GetComponent<RelicIcon>().pos <= 2 || arrRelic[i].GetComponent<RelicIcon>().pos >= arrRelic.Count - 2)
            {
                arrRelic[i].transform.DOKill();
                if (arrRelic[i].GetComponent<RelicIcon>().pos <= 2)
                {
                    // Going right with six or more relics, the relic reaching pos 2 came from a
                    // hidden position, so it snaps to slot 4 and grows from scale 0 instead of
                    // sliding in.
                    if (arrRelic[i].GetComponent<RelicIcon>().pos == 2 && !isGoingLeft)
                    {
                        arrRelic[i].transform.DOMoveX(arrPosRelic[arrRelic[i].GetComponent<RelicIcon>().pos + 2].transform.position.x, 0);
                        arrRelic[i].transform.DOScale(new Vector2(0, 0), 0);
                        arrRelic[i].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f);
                    }
                    else
                    {
                        arrRelic[i].transform.DOMoveX(arrPosRelic[arrRelic[i].GetComponent<RelicIcon>().pos + 2].transform.position.x, 0.2f);
                        arrRelic[i].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f);
                    }
                }
                else
                {
                    // Going left with six or more relics, the relic reaching pos Count-2 enters
                    // from the hidden side, so it snaps to slot 1 and grows from scale 0.
                    if(arrRelic[i].GetComponent<RelicIcon>().pos == arrRelic.Count - 2 && isGoingLeft)
                    {
                        arrRelic[i].transform.DOMoveX(arrPosRelic[arrRelic.Count - 1 - arrRelic[i].GetComponent<RelicIcon>().pos].transform.position.x, 0);
                        arrRelic[i].transform.DOScale(new Vector2(0, 0), 0);
                        arrRelic[i].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f);
                    }
                    else
                    {
                        arrRelic[i].transform.DOMoveX(arrPosRelic[arrRelic.Count - 1 - arrRelic[i].GetComponent<RelicIcon>().pos].transform.position.x, 0.2f);
                        arrRelic[i].transform.DOScale(new Vector2(0.8f, 0.8f), 0.2f);
                    }
                }
                arrRelic[i].GetComponent<Image>().enabled = true;
                arrRelic[i].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
            }
            else
            {
                arrRelic[i].GetComponent<Image>().enabled = false;
                arrRelic[i].GetComponent<Image>().color = new Color(1, 1, 1);
            }

            if (arrRelic[i].GetComponent<RelicIcon>().idx == RelicManager.instance.idxRelic)
            {
                arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
            }
            else
            {
                arrRelic[i].GetComponent<RelicIcon>().equip.enabled = false;
            }
        }

        // relicSelected was already moved by Update before this call.
        txtPaging.text = (relicSelected + 1) + "/" + arrRelic.Count;
    }
}
