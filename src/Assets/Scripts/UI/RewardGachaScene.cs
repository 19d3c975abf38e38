/*
 * Runs a reward pick after a battle. Three cards slide in with rewards drawn from parallel lists
 * (Soul, Heal, Blight, and unused talents from a card index onward), then Update drives an
 * optional shuffle, left/right selection and submit through the phase value. Tween callbacks
 * (ChangePhase, ChangeIndex, ShowSelect, StartSuffle) move the flow forward, so phase and
 * selectObj's active state decide which input branch runs. Picking a card reveals the
 * descriptions, and ShowPopup shows the chosen reward and applies it to the HP, soul, blight or
 * talent managers. Once the popup is open, Submit picks the next scene from the win flag and world
 * number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class RewardGachaScene : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; any later copy destroys its own object.
    /// </summary>
    public static RewardGachaScene instance;
    /// <summary>
    /// Highlighted slot, kept within 0..2 by the Left/Right handlers and used to place selectObj
    /// over pos[select].
    /// </summary>
    public int select;
    /// <summary>
    /// Slot locked in on Submit; ShowPopup and ShowDescAll index card by this value.
    /// </summary>
    public int selectCard;
    /// <summary>
    /// Counter advanced by ChangeIndex during the shuffle, naming the card raised to the top of the
    /// draw order next.
    /// </summary>
    public int idxCard;
    /// <summary>
    /// Cards whose loop index is at or above this value draw a talent instead of a basic reward.
    /// </summary>
    public int idxTalent;
    public GameObject selectObj;
    public GameObject selectObj0;
    public GameObject selectObj1;
    public Transform posCenter, posLeft, posRight;
    public Image whiteFlashUI;

    /// <summary>
    /// tipeReward, valueReward and idxReward are parallel lists: each Add and RemoveAt touches all
    /// three at the same index so an entry's type, amount and index stay together.
    /// </summary>
    public List<string> tipeReward =new List<string>();
    public List<int> valueReward = new List<int>();
    public List<int> idxReward = new List<int>();
    public List<GameObject> pos = new List<GameObject>();
    public List<GameObject> card = new List<GameObject>();

    public GameObject popUp;
    public GameObject cardPopUp;
    public Text textPopup;

    public GameObject lblContinue;

    /// <summary>
    /// Drives Update: 0 runs the shuffle on Submit, and 1 with selectObj visible handles picking;
    /// when neither matches, the popup handler runs if popUp is active.
    /// </summary>
    public int phase=-1;

    public GameObject popupKeyboard, popupGamepad, gamepad, keyboard;

    public GameObject dustPart1, dustPart2, cloud;

    public GameObject soulPrice;

    public Text txtHp, txtSoul, txtBlight;

    // Awake is called before the first frame update
    void Awake()
    {

        // Keeps the first instance and destroys later duplicates.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {

            Destroy(gameObject);

        }

        // Starts with the first slot highlighted and no input branch active until a tween callback
        // sets phase.
        select = 0;
        phase = -1;

    }

    // Start is called before the first frame update
    void Start()
    {
        // maxWidth is the bar's X scale at full HP; the bar is scaled to HP over full HP times
        // this value, over 0.1s here and 0.3s after a heal.
        BarHp.instance.maxWidth = 0.9678021f;
        txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
        txtSoul.text = SoulManager.instance.GetSoul().ToString();
        txtHp.text = HPManager.instance.GetHp() + "/" + HPManager.instance.GetFullHp();
        BarHp.instance.transform.DOScaleX(HPManager.instance.GetHp() / HPManager.instance.GetFullHp() * BarHp.instance.maxWidth, 0.1f);
        // With the dust setting off, the decorative particles and cloud are hidden.
        if (!GlobalCfg.instance.dustParticle)
        {
            dustPart1.SetActive(false);
            dustPart2.SetActive(false);
            cloud.SetActive(false);
        }

        // Base pool: Soul +100, Heal +40, Blight +3, with idxReward holding 0, 1 and 2.
        tipeReward.Add("Soul");
        valueReward.Add(100);

        tipeReward.Add("Heal");
        valueReward.Add(40);

        tipeReward.Add("Blight");
        valueReward.Add(3);


        for (int a = 0; a < tipeReward.Count; a++)
        {
            idxReward.Add(a);
        }

        idxTalent = -1;

        // A world of 1 is moved to 2 here, so the Scene_InGame load in Update targets world 2.
        if (GameManager.instance.world == 1)
            GameManager.instance.world = 2;
        idxTalent = Random.Range(1, 4);
        idxTalent = 4;
        // The talent branch reads TalentManager.arrTalent, so talents are initialized first if
        // they are not yet.
        if(!TalentManager.instance.initialized)
            TalentManager.instance.InitTalent(true);



        int temp;
        

        // Card 0 always takes pool entry 1, the Heal +40 reward; removing it leaves Soul and
        // Blight for the other cards.
        temp = 1;
        card[0].GetComponent<CardGacha>().idxReward = idxReward[temp];
        card[0].GetComponent<CardGacha>().rewardType = tipeReward[temp];
        card[0].GetComponent<CardGacha>().rewardValue = valueReward[temp];
        card[0].GetComponent<CardGacha>().item.SetActive(true);
        card[0].GetComponent<CardGacha>().itemTalent.SetActive(false);
        card[0].GetComponent<CardGacha>().item.GetComponent<Animator>().Play("Reward" + card[0].GetComponent<CardGacha>().rewardType);
        card[0].GetComponent<CardGacha>().textValue.GetComponent<Text>().text = "+" + card[0].GetComponent<CardGacha>().rewardValue.ToString();
        tipeReward.RemoveAt(temp);
        valueReward.RemoveAt(temp);
        idxReward.RemoveAt(temp);

        // Card 0 was filled above, so only cards 1 and 2 draw here; every draw removes its entry,
        // so no basic reward repeats.
        for (int a = 0; a < 3; a++)
        {
            int tempTalent, tipeRemoved;
            if (a != 0)
            {
                // Talent draw: unused talents are appended after the current pool end
                // (tempTalent), one is picked from that appended range only, and it is removed
                // from the lists.
                if (a >= idxTalent)
                {
                    tempTalent = tipeReward.Count;

                    int tempTalent2 = 0;

                    for (int b = 0; b < TalentManager.instance.arrTalent.Count; b++)
                    {
                        if (!TalentManager.instance.arrTalent[b].isUsed)
                        {
                            tempTalent2++;
                            tipeReward.Add(TalentManager.instance.arrTalent[b].talentName);
                            valueReward.Add(0);
                            idxReward.Add(tipeReward.Count);

                        }
                    }
                    // Integer Random.Range excludes its upper bound, so temp falls in
                    // tempTalent..Count-1 and always lands on an appended talent.
                    temp = Random.Range(tempTalent, tipeReward.Count);

                    card[a].GetComponent<CardGacha>().idxReward = idxReward[temp];
                    card[a].GetComponent<CardGacha>().rewardType = tipeReward[temp];
                    card[a].GetComponent<CardGacha>().rewardValue = valueReward[temp];
                    card[a].GetComponent<CardGacha>().item.SetActive(false);
                    card[a].GetComponent<CardGacha>().itemTalent.SetActive(true);
                    card[a].GetComponent<CardGacha>().itemTalent.GetComponent<Animator>().Play("Talent" + card[a].GetComponent<CardGacha>().rewardType);
                    card[a].GetComponent<CardGacha>().textValue.GetComponent<Text>().text = "";
                    tipeReward.RemoveAt(temp);
                    valueReward.RemoveAt(temp);
                    idxReward.RemoveAt(temp);
                    // tempTalent2 now counts the appended talents still left after the pick.
                    tempTalent2--;
                    if (tempTalent2 > 0)
                    {
                        for (; tempTalent2 > 0; tempTalent2--)
                        {
                            tipeReward.RemoveAt(tipeReward.Count - 1);
                            valueReward.RemoveAt(tipeReward.Count - 1);
                            idxReward.RemoveAt(tipeReward.Count - 1);
                        }
                    }

                }
                else
                {
                    // Basic draw from what remains: when both cards take this branch, card 1 picks
                    // one of the two remaining entries and card 2 gets the last.
                    temp = Random.Range(0, tipeReward.Count);
                    card[a].GetComponent<CardGacha>().idxReward = idxReward[temp];
                    card[a].GetComponent<CardGacha>().rewardType = tipeReward[temp];
                    card[a].GetComponent<CardGacha>().rewardValue = valueReward[temp];
                    card[a].GetComponent<CardGacha>().item.SetActive(true);
                    card[a].GetComponent<CardGacha>().itemTalent.SetActive(false);
                    card[a].GetComponent<CardGacha>().item.GetComponent<Animator>().Play("Reward" + card[a].GetComponent<CardGacha>().rewardType);
                    card[a].GetComponent<CardGacha>().textValue.GetComponent<Text>().text = "+" + card[a].GetComponent<CardGacha>().rewardValue.ToString();
                    tipeReward.RemoveAt(temp);
                    valueReward.RemoveAt(temp);
                    idxReward.RemoveAt(temp);

                }
            }

            // For basic rewards a localization term is set, then each '9' in the resulting text is
            // replaced by the amount, e.g. '40' on the Heal card; a talent uses its own name as
            // the term.
            if (card[a].GetComponent<CardGacha>().rewardType == "Blight")
            {
                card[a].GetComponent<CardGacha>().textDesc.GetComponent<Localize>().SetTerm("RewardBlight");
                card[a].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text = card[a].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text.Replace("9", card[a].GetComponent<CardGacha>().rewardValue.ToString());
            }
            else if (card[a].GetComponent<CardGacha>().rewardType == "Soul")
            {
                card[a].GetComponent<CardGacha>().textDesc.GetComponent<Localize>().SetTerm("RewardSoul");
                card[a].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text = card[a].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text.Replace("9", card[a].GetComponent<CardGacha>().rewardValue.ToString());
            }
            else if (card[a].GetComponent<CardGacha>().rewardType == "Heal")
            {
                card[a].GetComponent<CardGacha>().textDesc.GetComponent<Localize>().SetTerm("RewardLife");
                card[a].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text = card[a].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text.Replace("9", card[a].GetComponent<CardGacha>().rewardValue.ToString());
            }
            else
                card[a].GetComponent<CardGacha>().textDesc.GetComponent<Localize>().SetTerm(card[a].GetComponent<CardGacha>().rewardType);



            // Cards slide to their slots after delays of 0.15, 0.3 and 0.45s; only the last card's
            // tween calls ChangePhase, so selection opens once all three have arrived, about 0.65s
            // in.
            if (a == 2)
            {

                card[a].transform.DOMoveX(pos[a].transform.position.x, 0.2f).SetDelay((a + 1) * 0.15f).OnComplete(() => ChangePhase());
            }
            else
                card[a].transform.DOMoveX(pos[a].transform.position.x, 0.2f).SetDelay((a + 1) * 0.15f);

            

        }

        // Endless 0.2s yoyo pulse on the selector's side markers; the input handlers kill only
        // their Image fades, so this scale pulse keeps running.
        selectObj0.transform.DOScale(0.55f, 0.2f).SetLoops(-1, LoopType.Yoyo);
        selectObj1.transform.DOScale(0.55f, 0.2f).SetLoops(-1, LoopType.Yoyo);

        // Hidden until ChangePhase or ShowSelect, and while hidden Update skips the selection
        // branch.
        selectObj.SetActive(false);

    }

    


    /// <summary>
    /// Shows the full-screen white image at the given alpha and fades it to 0 over 1s; the pick
    /// uses 0.5 and the shuffle 0.1.
    /// </summary>
    void WhiteFlash(float flashOpacity)
    {
        whiteFlashUI.enabled = true;
        whiteFlashUI.color = new Color(1, 1, 1, flashOpacity);
        whiteFlashUI.DOFade(0, 1);

    }

    /// <summary>
    /// Called when the slide-in ends; setting phase 1 with selectObj active enables the selection
    /// branch of Update.
    /// </summary>
    void ChangePhase()
    {
        phase = 1;
        selectObj.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the prompts that match the current input device; any other device type leaves them
        // as they are.
        if (InputGameManager.instance.deviceType =="Keyboard")
        {
            keyboard.SetActive(true);
            popupKeyboard.SetActive(true);
            gamepad.SetActive(false);
            popupGamepad.SetActive(false);

        }
        else if (InputGameManager.instance.deviceType == "Gamepad")
        {
            keyboard.SetActive(false);
            popupKeyboard.SetActive(false);
            gamepad.SetActive(true);
            popupGamepad.SetActive(true);
        }

        // Shuffle on Submit: close every card's doors, gather the cards at the center, pass them
        // one by one through posLeft and back, then deal them to random slots.
        if (phase == 0)
        {
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                
                soulPrice.SetActive(false);
                phase = 1;
                WhiteFlash(0.1f);
                MainCamera.instance.CamShakePreset(false, "DeadShake");
                List<int> temp = new List<int>();

                for (int a = 0; a < 3; a++)
                {
                    temp.Add(a);

                    card[a].GetComponent<CardGacha>().doorLeft.transform.DOScaleX(1, 0.2f);
                    card[a].GetComponent<CardGacha>().doorRight.transform.DOScaleX(1, 0.2f);
                    card[a].GetComponent<CardGacha>().textDesc.SetActive(false);

                    // All three cards reach the center at 1.5s, just as the first posLeft pass
                    // begins.
                    card[a].transform.DOMoveX(posCenter.position.x, 0.5f).SetDelay(1);
                }
                idxCard = 0;
                // Card a leaves at 1.5 + 0.3a seconds (card 0 at 1.5, card 2 at 2.1) and reaches
                // posLeft 0.2s later, where ChangeIndex raises the next card in draw order; it
                // then returns to center with the whoosh sound.
                for (int a = 2; a >= 0; a--)
                {
                    card[a].transform.DOMoveX(posLeft.transform.position.x, 0.2f).SetDelay(1.5f + a * 0.3f).OnComplete(() => ChangeIndex());
                    card[a].transform.DOMoveX(posCenter.position.x, 0.2f).SetDelay(1.5f + a * 0.3f + 0.2f).OnStart(() => StartSuffle());
                }

                // Each card draws a distinct slot from temp without replacement and moves there at
                // 3s, after the last pass ends at 2.5s; ShowSelect runs on every arrival.
                for (int a = 0; a < 3; a++)
                {

                    int suffle = Random.Range(0, temp.Count);
                    card[a].GetComponent<CardGacha>().targetRandomPos = temp[suffle];    //random posisi card di akhir suffle
                    card[a].transform.DOMoveX(pos[temp[suffle]].transform.position.x, 0.5f).SetDelay(3f).OnComplete(() => ShowSelect());
                    temp.RemoveAt(suffle);
                }

            }
        }
        else if (phase == 1 && selectObj.activeSelf)
        {
            // Left and Right keep select within 0..2. DOKill first stops the running selector
            // tweens so rapid presses don't stack moves; the bar then jumps to a Y scale of 1.2
            // and eases back to 1 over 0.4s while the side markers fade in from 0.
            if (InputGameManager.instance.action.Left.WasPressed)
            {
                if (select > 0)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                    select--;
                    selectObj.transform.DOKill();
                    selectObj.transform.DOMoveX(pos[select].transform.position.x, 0.2f);
                    selectObj.transform.DOScaleY(1.2f, 0);
                    selectObj.transform.DOScaleY(1f, 0.4f);
                    selectObj.GetComponent<Image>().DOKill();
                    selectObj0.GetComponent<Image>().DOKill();
                    selectObj0.GetComponent<Image>().DOFade(0, 0);
                    selectObj0.GetComponent<Image>().DOFade(1, 0.5f);
                    selectObj1.GetComponent<Image>().DOKill();
                    selectObj1.GetComponent<Image>().DOFade(0, 0);
                    selectObj1.GetComponent<Image>().DOFade(1, 0.5f);


                }
            }
            else if (InputGameManager.instance.action.Right.WasPressed)
            {
                if (select < 2)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                    select++;
                    selectObj.transform.DOKill();
                    selectObj.transform.DOMoveX(pos[select].transform.position.x, 0.2f);
                    selectObj.transform.DOScaleY(1.2f, 0);
                    selectObj.transform.DOScaleY(1f, 0.4f);
                    selectObj.GetComponent<Image>().DOKill();

                    selectObj0.GetComponent<Image>().DOKill();
                    selectObj0.GetComponent<Image>().DOFade(0, 0);
                    selectObj0.GetComponent<Image>().DOFade(1, 0.5f);
                    selectObj1.GetComponent<Image>().DOKill();
                    selectObj1.GetComponent<Image>().DOFade(0, 0);
                    selectObj1.GetComponent<Image>().DOFade(1, 0.5f);

                }
            }


            // Submit locks select into selectCard and hides selectObj; with it hidden, later
            // frames skip this branch and reach the popup handler once ShowPopup opens popUp.
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("button"));
                WhiteFlash(0.5f);

                selectObj.SetActive(false);
                selectCard = select;
                // The card whose CardGacha.idx equals select starts ShowPopup through
                // ShowDescPick; every other card calls ShowDescAll, which reveals the descriptions
                // of all cards except selectCard.
                for (int a = 0; a < 3; a++)
                {
                    if (card[a].GetComponent<CardGacha>().idx == select)
                    {
                        ShowDescPick();
                    }
                    else
                    {
                        ShowDescAll();
                    }
                }


            }

        }
        else if (popUp.activeSelf)
        {
            // Popup confirmation: the next scene depends on GameManager's win flag and world
            // number.
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                if (GameManager.instance.isWin)
                {
                    // Past world 4 the run ends: each manager object present is destroyed and the
                    // main menu loads.
                    if (GameManager.instance.world > 4)
                    {
                        if (GameManager.instance != null)
                            Destroy(GameManager.instance.gameObject);
                        if (PowerUpManager.instance != null)
                            Destroy(PowerUpManager.instance.gameObject);
                        if (TalentManager.instance != null)
                            Destroy(TalentManager.instance.gameObject);
                        if (GlobalGameManager.instance != null)
                            Destroy(GlobalGameManager.instance.gameObject);
                        SceneManager.LoadScene("Scene_MainMenu");
                    }
                    else
                    {
                        // Otherwise the score timer resumes and the current world loads; world 4
                        // goes through Scene_PreInGame4 unless the relic flag noPortalShop is set,
                        // which loads the world directly with showBoss4 on.
                        ScoreManager.instance.stopTime = false;

                        if (GameManager.instance.world == 4)
                        {
                            if (!RelicManager.instance.noPortalShop)
                                SceneManager.LoadScene("Scene_PreInGame4");
                            else
                            {
                                GameManager.instance.showBoss4 = true;
                                SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
                            }
                        }
                        else
                        {
                            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
                        }                            
                    }
                }
                else
                {
                    // On a loss only GameManager is destroyed before the main menu loads.
                    if (GameManager.instance != null)
                        Destroy(GameManager.instance.gameObject);
                    SceneManager.LoadScene("Scene_MainMenu");

                }
                
            }

        }
            
    }

    /// <summary>
    /// Started by ShowDescPick: after 1s it opens popUp with the chosen card's visuals, then
    /// applies the reward.
    /// </summary>
    IEnumerator ShowPopup()
    {
        
        yield return new WaitForSeconds(1);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicEquip"));
        popUp.SetActive(true);

        // Basic rewards reuse the card's description text, already filled with the amount in
        // Start.
        if (card[selectCard].GetComponent<CardGacha>().rewardType == "Blight" || card[selectCard].GetComponent<CardGacha>().rewardType == "Soul" || card[selectCard].GetComponent<CardGacha>().rewardType == "Heal")
        {
            cardPopUp.GetComponent<CardGacha>().item.GetComponent<Animator>().Play("Reward" + card[selectCard].GetComponent<CardGacha>().rewardType);
            cardPopUp.GetComponent<CardGacha>().textValue.GetComponent<Text>().text = "+" + card[selectCard].GetComponent<CardGacha>().rewardValue.ToString();
            textPopup.text = card[selectCard].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text;
        }
        else
        {
            cardPopUp.GetComponent<CardGacha>().item.SetActive(false);
            cardPopUp.GetComponent<CardGacha>().itemTalent.SetActive(true);

            cardPopUp.GetComponent<CardGacha>().itemTalent.GetComponent<Animator>().Play("Talent" + card[selectCard].GetComponent<CardGacha>().rewardType);
            cardPopUp.GetComponent<CardGacha>().textDesc.SetActive(true);
            cardPopUp.GetComponent<CardGacha>().textDesc.GetComponent<Text>().text = card[selectCard].GetComponent<CardGacha>().textDesc.GetComponent<Text>().text;
            cardPopUp.GetComponent<CardGacha>().textValue.GetComponent<Text>().text = "";

            // A talent sets the popup text term to 'Dsc' plus its name, attaches to this object
            // the component type named by its name plus 'Talent', and records the component and
            // name in TalentManager.
            textPopup.GetComponent<Localize>().SetTerm("Dsc" + card[selectCard].GetComponent<CardGacha>().rewardType);

            TalentManager.instance.arrTalentComponent.Add(gameObject.AddComponent(System.Type.GetType(card[selectCard].GetComponent<CardGacha>().rewardType + "Talent")));
            TalentManager.instance.arrTalentName.Add(card[selectCard].GetComponent<CardGacha>().rewardType);
        }


        // Heal restores rewardValue HP and refreshes the text and bar; Soul and Blight add to
        // their totals, and Blight then refreshes its label from saved data.
        if (card[selectCard].GetComponent<CardGacha>().rewardType == "Heal")
        {
            HPManager.instance.RestoreHp(card[selectCard].GetComponent<CardGacha>().rewardValue);
            txtHp.text = HPManager.instance.GetHp() + "/" + HPManager.instance.GetFullHp();
            BarHp.instance.transform.DOScaleX(HPManager.instance.GetHp() / HPManager.instance.GetFullHp() * BarHp.instance.maxWidth, 0.3f);
        }
        else if (card[selectCard].GetComponent<CardGacha>().rewardType == "Soul")
            SoulManager.instance.AddSoul(card[selectCard].GetComponent<CardGacha>().rewardValue);
        else if (card[selectCard].GetComponent<CardGacha>().rewardType == "Blight")
        {
            GameCfg.instance.AddBlight(card[selectCard].GetComponent<CardGacha>().rewardValue);
            txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
        }
        
    }

    /// <summary>
    /// Called at the start of each return-to-center tween in the shuffle.
    /// </summary>
    public void StartSuffle()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("GachaWus"));
    }

    /// <summary>
    /// Called on each posLeft arrival in completion order; moves card[idxCard] to the end of its
    /// siblings so it draws on top, then advances idxCard, starting with card 0.
    /// </summary>
    public void ChangeIndex()
    {
        card[idxCard].transform.SetAsLastSibling();
        idxCard++;
    }

    /// <summary>
    /// Called on each card's arrival after dealing; shows the selector and switches the continue
    /// label's term to Pick.
    /// </summary>
    public void ShowSelect()
    {
        selectObj.SetActive(true);
        lblContinue.GetComponent<Localize>().SetTerm("Pick");
    }

    /// <summary>
    /// Opens the reward popup and reveals the picked card's own description.
    /// </summary>
    public void ShowDescPick()
    {
        StartCoroutine(ShowPopup());
        card[selectCard].GetComponent<CardGacha>().textDesc.SetActive(true);
    }
    /// <summary>
    /// Reveals every description except the picked card's, which ShowDescPick shows.
    /// </summary>
    public void ShowDescAll()
    {
        for (int a = 0; a < 3; a++)
        {
            if (a != selectCard) 
                card[a].GetComponent<CardGacha>().textDesc.SetActive(true);
        }
    }
}
