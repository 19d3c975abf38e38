/*
 * Drives a pickup box that the character stands in to inspect and buy a talent, a secret
 * soul/health trade, or a reroll of the shown talents. Trigger callbacks set and clear charIn.
 * While it is set, Update fills the shared upgrade panel held by UIManager and LevelManager, keeps
 * the character's idle and facing state, and on the action button charges souls, health or blight.
 * A purchase hands off to TalentManager.OnStartUpgrade as a coroutine run on TalentManager, while
 * a reroll calls TalentManager.InitTalent and replays the talent objects' animations. Apart from
 * the few fields here, all state lives on singleton managers, so the box only reads and writes
 * their shared UI objects and counters.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using DG.Tweening;

/// <summary>
/// One instance per box. The flags choose the kind of offer, and Update tests them in a fixed
/// order: secret boxes as talent, then soul, then green; other boxes as reroll, then shown talent.
/// </summary>
public class BoxCharUpgradeTalent : MonoBehaviour
{  
    /// <summary>
    /// Index into TalentManager.arrTalentSecret when isSecret is set, otherwise into arrTalentShow.
    /// The entry found there is itself an index into arrTalent, which supplies the name, category
    /// and price.
    /// </summary>
    public int idx;
    /// <summary>
    /// charIn is raised when any collider enters the trigger and lowered on exit or after a
    /// purchase. The other flags select the offer. A box with isGreen set is ignored entirely while
    /// RelicManager.oneHit is on.
    /// </summary>
    public bool charIn, isSecret, isGreen, isSoul, reRoll;
    /// <summary>
    /// glowTalent is switched on when a talent's details are shown, and off in Start and on exit.
    /// </summary>
    public GameObject glowTalent, glowGoldTalent;
    /// <summary>
    /// Defaults to true, so a box counts as a talent offer unless something sets it false. In the
    /// secret branch it takes precedence over isSoul and isGreen, and it decides whether souls or
    /// another resource is checked.
    /// </summary>
    [HideInInspector]
    public bool isTalent = true;
    /// <summary>
    /// Reroll cost in blight for this box. It starts at 2 and doubles after each paid reroll, so
    /// successive costs are 2, 4, 8, 16.
    /// </summary>
    [HideInInspector]
    public int rerollPrice = 2;
    /// <summary>
    /// Hides the glow at start, so it only appears once the character stands in the box.
    /// </summary>
    void Start()
    {       
        if(glowTalent != null){
            glowTalent.SetActive(false);
        }
    }
    /// <summary>
    /// Runs every frame but does work only while game control is enabled and charIn is set. Inside,
    /// the panel setup, the idle/facing handling and the action-button purchase are three separate
    /// steps, each with its own conditions.
    /// </summary>
    void Update()
    {
        if(InGameManager.instance.controlEnable){
            // Green boxes are skipped while the oneHit relic is active; every other box passes
            // this test.
            if(!isGreen || (isGreen && !RelicManager.instance.oneHit)){
                if(charIn){
                    // The panel is filled only while the character is on the floor, not jumping or
                    // falling, and txtTalentName is hidden. This block itself shows txtTalentName,
                    // so it runs once per entry and again only after OnTriggerExit2D hides it.
                    if ((CharManager.instance.platform.isOnFloor)  && !CharManager.instance.platform.isJumping && !CharManager.instance.platform.isFalling && !LevelManager.instance.txtTalentName.activeSelf){
                        // Discount factor: it starts at 1 and each talent component lowers it by
                        // philantropicValue, with a floor of 0.5. Example: philantropicValue 0.05
                        // with 4 components gives 1 - 0.2 = 0.8; with 12 components, 1 - 0.6 = 0.4
                        // is raised to 0.5. vPrice stays 0 unless a branch below prices the offer.
                        float vDcnGold = 1;
                        int vPrice = 0;
                        if(CharStatsManager.instance.philantropicValue > 0){
                            vDcnGold -= (CharStatsManager.instance.philantropicValue * TalentManager.instance.arrTalentComponent.Count);
                            if(vDcnGold < 0.5f){
                                vDcnGold = 0.5f;
                            }
                        }
                        // Show the shared panel and hide every category label. The branches below
                        // turn back on only what the current offer needs.
                        UIManager.instance.uiUpgradeTalent.SetActive(true);
                        LevelManager.instance.txtTalentName.SetActive(true);
                        LevelManager.instance.txtTalentDesc.SetActive(true);
                        LevelManager.instance.txtCategoryTalent1.SetActive(false);
                        LevelManager.instance.txtCategoryTalent2.SetActive(false);
                        LevelManager.instance.txtCategoryTalent3.SetActive(false);
                        // Any device type other than the exact string "Keyboard" shows the gamepad
                        // prompt.
                        if(InputGameManager.instance.deviceType == "Keyboard"){
                            UIManager.instance.updgradeKeyboard.SetActive(true);
                            UIManager.instance.updgradeGamepad.SetActive(false);
                        }else{
                            UIManager.instance.updgradeKeyboard.SetActive(false);
                            UIManager.instance.updgradeGamepad.SetActive(true);
                        }
                        // With the hideTalent relic, only the name and description become "???".
                        // The icons and slots keep whatever state they had, and the price and
                        // affordability checks further down still run.
                        if(RelicManager.instance.hideTalent){
                            LevelManager.instance.txtTalentName.GetComponent<UnityEngine.UI.Text>().text = "???";                 
                            LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text = "???";
                        }else{
                            // A reroll box shows the blight icon in place of the soul icon.
                            if(reRoll){
                                UIManager.instance.iconSoulTalent.SetActive(false);
                                UIManager.instance.blightReroll.SetActive(true);
                            }else{
                                UIManager.instance.blightReroll.SetActive(false);
                                UIManager.instance.iconSoulTalent.SetActive(true);
                            }

                            UIManager.instance.iconHealthSecret.SetActive(false);
                            UIManager.instance.iconSoulSecret.SetActive(false);
                            // Secret branch. isTalent is tested first, so a secret box that still
                            // has isTalent true shows a talent even if isSoul or isGreen is also
                            // set.
                            if(isSecret){
                                if(isTalent){  
                                    UIManager.instance.iconComboTalentUpgrade.SetActive(true);  
                                    // The kategori string of the chosen talent drives three
                                    // things: the slot display, the category label term and the
                                    // Animator state played on the combo icon. All three must use
                                    // matching names.
                                    SetSlotComboTalent(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[idx]].kategori);                          
                                    LevelManager.instance.txtTalentName.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[idx]].talentName);                 
                                    // The description term is the talent name with a "Dsc" prefix,
                                    // so each talent needs both terms in the localization data.
                                    LevelManager.instance.txtTalentDesc.GetComponent<I2.Loc.Localize>().SetTerm("Dsc"+ TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[idx]].talentName); 
                                    glowTalent.SetActive(true);
                                    LevelManager.instance.txtCategoryTalent1.SetActive(true);
                                    LevelManager.instance.txtCategoryTalent1.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[idx]].kategori);                       
                                    LevelManager.instance.txtCategoryTalent1.GetComponent<UnityEngine.UI.Text>().text = LevelManager.instance.txtCategoryTalent1.GetComponent<UnityEngine.UI.Text>().text; 
                                    UIManager.instance.iconComboTalentUpgrade.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[idx]].kategori);
                                }else if(isSoul){ 
                                    // Red soul trade, paid in health: the cost is priceSoulbyHp
                                    // times the discount, rounded. Example: 30 × 0.8 = 24.
                                    // Mathf.RoundToInt rounds halves to the even integer, so 25 ×
                                    // 0.5 = 12.5 becomes 12.
                                    vPrice = Mathf.RoundToInt((GlobalCfg.instance.priceSoulbyHp * vDcnGold));
                                    UIManager.instance.iconComboTalentUpgrade.SetActive(false);
                                    UIManager.instance.slots.SetActive(false);
                                    UIManager.instance.iconSoulTalent.SetActive(false);
                                    UIManager.instance.iconHealthSecret.SetActive(false);
                                    UIManager.instance.iconSoulSecret.SetActive(true);
                                    LevelManager.instance.txtTalentName.GetComponent<I2.Loc.Localize>().SetTerm("RedSoul");
                                    LevelManager.instance.txtTalentDesc.GetComponent<I2.Loc.Localize>().SetTerm("BonusSoulSecret");
                                    
                                    // Reads back the text produced by the term just set and fills
                                    // its placeholders: "[]" gets the soul bonus and "()" gets the
                                    // health price. These replacements must come after SetTerm, or
                                    // they would act on the old text.
                                    LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text = LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text.Replace("[]", GlobalCfg.instance.bonusSoulSecret.ToString()); 
                                    LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text = LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text.Replace("()", vPrice.ToString()); 
                                    UIManager.instance.txtSoulSecret.GetComponent<UnityEngine.UI.Text>().text = "+ "+GlobalCfg.instance.bonusSoulSecret.ToString();
                                    UIManager.instance.txtHealthSecret.GetComponent<UnityEngine.UI.Text>().text = "- "+vPrice.ToString();
                                    
                                    LevelManager.instance.txtCategoryTalent1.SetActive(false);
                                    LevelManager.instance.txtCategoryTalent2.SetActive(false);
                                    LevelManager.instance.txtCategoryTalent3.SetActive(false);
                                }else if(isGreen){
                                    // Green trade, paid in souls: the cost is priceHpbySoul times
                                    // the same discount. The description gets restoreHPSecret in
                                    // "[]" and the price in "()".
                                    vPrice = Mathf.RoundToInt((GlobalCfg.instance.priceHpbySoul * vDcnGold));
                                    UIManager.instance.iconComboTalentUpgrade.SetActive(false);
                                    UIManager.instance.slots.SetActive(false);
                                    UIManager.instance.iconSoulTalent.SetActive(false);
                                    UIManager.instance.iconHealthSecret.SetActive(true);
                                    UIManager.instance.iconSoulSecret.SetActive(false);
                                    LevelManager.instance.txtTalentName.GetComponent<I2.Loc.Localize>().SetTerm("GreenSoul");
                                    LevelManager.instance.txtTalentDesc.GetComponent<I2.Loc.Localize>().SetTerm("RestoreHpSecret");

                                    LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text = LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text.Replace("[]", GlobalCfg.instance.restoreHPSecret.ToString()); 
                                    LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text = LevelManager.instance.txtTalentDesc.GetComponent<UnityEngine.UI.Text>().text.Replace("()", vPrice.ToString()); 
                                    // Uses the second pair of secret text fields. The signs are
                                    // reversed from the red soul offer: souls are subtracted and
                                    // health is added.
                                    UIManager.instance.txtSoulSecret2.GetComponent<UnityEngine.UI.Text>().text = "- "+vPrice.ToString();
                                    UIManager.instance.txtHealthSecret2.GetComponent<UnityEngine.UI.Text>().text = "+ "+GlobalCfg.instance.restoreHPSecret.ToString();

                                    LevelManager.instance.txtCategoryTalent1.SetActive(false);
                                    LevelManager.instance.txtCategoryTalent2.SetActive(false);
                                    LevelManager.instance.txtCategoryTalent3.SetActive(false);
                                }
                            }else{
                                // Non-secret branch: either a reroll offer, or one of the shown
                                // talents picked through arrTalentShow[idx].
                                UIManager.instance.iconComboTalentUpgrade.SetActive(true);
                                // The reroll path ends with the combo icon and slots hidden. It
                                // shows this box's blight cost and the saved blight total, and
                                // enables the press prompt directly.
                                if(reRoll){
                                    UIManager.instance.iconComboTalentUpgrade.SetActive(true);
                                    UIManager.instance.slots.SetActive(false);
                                    LevelManager.instance.txtTalentName.GetComponent<I2.Loc.Localize>().SetTerm("Reroll");                 
                                    LevelManager.instance.txtTalentDesc.GetComponent<I2.Loc.Localize>().SetTerm("RerollDsc"); 
                                    UIManager.instance.iconComboTalentUpgrade.SetActive(false);
                                    UIManager.instance.txtRerollPrice.text = rerollPrice.ToString();
                                    UIManager.instance.txtTotalBlight.text = SaveDataGame.instance.GetBlight().ToString();
                                    LevelManager.instance.uiTalentPress.SetActive(true);
                                }else{
                                    UIManager.instance.iconComboTalentUpgrade.SetActive(true);
                                    // Same display as the secret talent path, but indexed through
                                    // arrTalentShow.
                                    SetSlotComboTalent(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[idx]].kategori);
                                    LevelManager.instance.txtTalentName.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[idx]].talentName);                 
                                    LevelManager.instance.txtTalentDesc.GetComponent<I2.Loc.Localize>().SetTerm("Dsc"+ TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[idx]].talentName); 
                                    glowTalent.SetActive(true);
                                    LevelManager.instance.txtCategoryTalent1.SetActive(true);
                                    LevelManager.instance.txtCategoryTalent1.GetComponent<I2.Loc.Localize>().SetTerm(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[idx]].kategori);
                                    LevelManager.instance.txtCategoryTalent1.GetComponent<UnityEngine.UI.Text>().text = LevelManager.instance.txtCategoryTalent1.GetComponent<UnityEngine.UI.Text>().text; 
                                    UIManager.instance.iconComboTalentUpgrade.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[idx]].kategori);
                                }
                            }
                        }
                        
                        // Price display and affordability for talent offers. freeTalent shows
                        // "Free" here and also counts as affordable, both in the check below and
                        // when the action is pressed.
                        if(isTalent){
                            if(RelicManager.instance.freeTalent){
                                LevelManager.instance.txtTalentPrice.GetComponent<UnityEngine.UI.Text>().text = "Free";
                            }else{
                                if(isSecret){
                                    // Price is the talent's base price times the discount,
                                    // rounded. The same formula is computed again when the action
                                    // is pressed, because vPrice is local to this block.
                                    vPrice = Mathf.RoundToInt((TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[idx]].price* vDcnGold));
                                    LevelManager.instance.txtTalentPrice.GetComponent<UnityEngine.UI.Text>().text = vPrice.ToString();
                                }else{
                                    // For a reroll box, vPrice is still 0 here, so the price text
                                    // reads 0 and the soul check below passes. The blight cost is
                                    // shown separately in txtRerollPrice.
                                    if(reRoll){
                                        LevelManager.instance.txtTalentPrice.GetComponent<UnityEngine.UI.Text>().text = vPrice.ToString();
                                    }else{
                                        vPrice = Mathf.RoundToInt((TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[idx]].price* vDcnGold));
                                        LevelManager.instance.txtTalentPrice.GetComponent<UnityEngine.UI.Text>().text = vPrice.ToString();
                                    }
                                }
                            }
                           
                            // Both branches apply the same souls-or-free test. When souls are
                            // short, txtMoreSouls gets the "MoreSouls" term wrapped in parentheses
                            // and the press prompt is hidden.
                            if(isSecret){
                                 if(SoulManager.instance.GetSoul() >= vPrice || RelicManager.instance.freeTalent){
                                    UIManager.instance.txtMoreSouls.SetActive(false);
                                    LevelManager.instance.uiTalentPress.SetActive(true);
                                }else{
                                    UIManager.instance.txtMoreSouls.SetActive(true);
                                    UIManager.instance.txtMoreSouls.GetComponent<I2.Loc.Localize>().SetTerm("MoreSouls");
                                    // Wraps the localized text read back from the label. The panel
                                    // block runs once per entry, so the wrap is applied once
                                    // rather than every frame.
                                    UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text = "(  " + UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text + "  )";
                                    LevelManager.instance.uiTalentPress.SetActive(false);
                                }
                            }else{
                                if(SoulManager.instance.GetSoul() >= vPrice || RelicManager.instance.freeTalent){
                                    UIManager.instance.txtMoreSouls.SetActive(false);
                                    LevelManager.instance.uiTalentPress.SetActive(true);
                                }else{
                                    UIManager.instance.txtMoreSouls.SetActive(true);
                                    UIManager.instance.txtMoreSouls.GetComponent<I2.Loc.Localize>().SetTerm("MoreSouls");
                                    UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text = "(  " + UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text + "  )";
                                    LevelManager.instance.uiTalentPress.SetActive(false);
                                }
                            }
                        }else if(isSoul){
                            if(HPManager.instance.GetHp() >= vPrice){
                                UIManager.instance.txtMoreSouls.SetActive(false);
                                LevelManager.instance.uiTalentPress.SetActive(true);
                            }else{
                                UIManager.instance.txtMoreSouls.SetActive(true);
                                // The shortage message for health uses the "Morelife" term instead
                                // of "MoreSouls".
                                UIManager.instance.txtMoreSouls.GetComponent<I2.Loc.Localize>().SetTerm("Morelife");
                                UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text = "(  " + UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text + "  )";
                                LevelManager.instance.uiTalentPress.SetActive(false);
                            }
                        }else if(isGreen){
                            if(SoulManager.instance.GetSoul() >= vPrice){
                                UIManager.instance.txtMoreSouls.SetActive(false);
                                LevelManager.instance.uiTalentPress.SetActive(true);
                            }else{
                                UIManager.instance.txtMoreSouls.SetActive(true);
                                UIManager.instance.txtMoreSouls.GetComponent<I2.Loc.Localize>().SetTerm("MoreSouls");
                                UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text = "(  " + UIManager.instance.txtMoreSouls.GetComponent<UnityEngine.UI.Text>().text + "  )";
                                LevelManager.instance.uiTalentPress.SetActive(false);
                            }
                        }
                    }
                    
                    // Independent of the panel block; runs every frame while charIn is set. Below
                    // 0.1 horizontal speed, the character is marked back-idle and its scale is
                    // reset to (1, 1). Any faster movement clears the flag.
                    if(Mathf.Abs(CharManager.instance.platform.rigibody.velocity.x) < 0.1f){
                        CharManager.instance.platform.isBackIdle = true;
                        // For hero 3, the first six entries of arrBallChar3 move to the
                        // "FrontChar" sorting layer while idle and back to "Char" while moving.
                        // Null entries are skipped, but the array must hold at least six entries.
                        if(GlobalCfg.instance.heroSelected == 3){
                            for (int i = 0; i < 6; i++)
                            {
                                if(CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i] != null){
                                    CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].ballAnim.GetComponent<SpriteRenderer>().sortingLayerName = "FrontChar";
                                }
                                
                            }
                        }
                        CharManager.instance.transform.localScale = new Vector2(1, 1);
                        
                    }else{
                        CharManager.instance.platform.isBackIdle = false;
                        if(GlobalCfg.instance.heroSelected == 3){
                             for (int i = 0; i < 6; i++)
                            {
                                if(CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i] != null){
                                    CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].ballAnim.GetComponent<SpriteRenderer>().sortingLayerName = "Char";
                                }
                            }
                        }
                    }
                    
                    // The action needs the button pressed this frame, the character on the floor
                    // and no pause. Unlike the panel block, it does not test jumping, falling or
                    // txtTalentName.
                    if (InputGameManager.instance.action.Action.WasPressed && (CharManager.instance.platform.isOnFloor) && !InGameManager.instance.isPaused){
                        // Discount and talent price are computed again because the panel block's
                        // values were local. Both blocks use the same formula, so the charge
                        // matches the shown price.
                        float vDcnGold = 1;
                        int vPrice = 0;
                        if(CharStatsManager.instance.philantropicValue > 0){
                            vDcnGold -= (CharStatsManager.instance.philantropicValue * TalentManager.instance.arrTalentComponent.Count);
                            if(vDcnGold < 0.5f){
                                vDcnGold = 0.5f;
                            }
                        }
                        if(isTalent){
                            if(isSecret){
                                vPrice = Mathf.RoundToInt((TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[idx]].price* vDcnGold));
                            }else{
                                 vPrice = Mathf.RoundToInt((TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[idx]].price* vDcnGold));
                            }
                        }

                        // Reroll is paid in blight from the save data, not in souls. With enough
                        // blight, it spends the current price, doubles it, saves and refreshes the
                        // labels. Otherwise it pulses the blight total and plays the hit sound.
                        if(reRoll){
                            
                                if(SaveDataGame.instance.GetBlight() >= rerollPrice){
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    LevelManager.instance.WhiteFlash(0.2f,1);
                                    SaveDataGame.instance.AddBLight(-rerollPrice);
                                    rerollPrice *= 2;
                                    UIManager.instance.txtRerollPrice.text = rerollPrice.ToString();
                                    // Saves right after spending, so the lowered blight total
                                    // persists.
                                    SaveDataGame.instance.SaveGameData();
                                    UIManager.instance.txtTotalBlight.text = SaveDataGame.instance.GetBlight().ToString();
                                    int ctrDly = 0;
                                    // The talent objects are collected before InitTalent picks the
                                    // shown talents again. Objects named Talent1, Talent2 and
                                    // Talent3 then play the Animator state named after the talent
                                    // now in arrTalentShow slot 0, 1 or 2; under the hideTalent
                                    // relic, every object plays "HideTalent" instead.
                                    GameObject[] tempTalent = GameObject.FindGameObjectsWithTag("ObjTalent");
                                    TalentManager.instance.InitTalent(false);
                                    foreach (GameObject myButton in tempTalent)
                                    {
                                        if(RelicManager.instance.hideTalent){
                                            myButton.GetComponent<Animator>().Play("HideTalent");
                                        }else{
                                            if(myButton.name == "Talent1"){
                                                myButton.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[0]].talentName);
                                            }else if(myButton.name == "Talent2"){
                                                myButton.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[1]].talentName);
                                            }else if(myButton.name == "Talent3"){
                                                myButton.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[2]].talentName);
                                            }
                                        }                                     
                                        // Pop-in effect: scale snaps to 0, then grows to 1 over
                                        // 0.2 s. Each object is delayed 0.1 s more than the
                                        // previous one in array order, so three objects start at
                                        // 0, 0.1 and 0.2 s.
                                        myButton.transform.DOScale(0,0);
                                        myButton.transform.DOScale(1,0.2f).SetDelay(ctrDly * 0.1f);
                                        ctrDly++;
                                    }  
                                }else{
                                    UIManager.instance.txtTotalBlight.gameObject.transform.DOScale(2,0);
                                    UIManager.instance.txtTotalBlight.gameObject.transform.DOScale(1,0.2f);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
                                }
                        }else{
                            if(isTalent){
                                // By operator grouping, freeTalent lets the purchase through for
                                // secret and shown talents alike. Otherwise souls must be at least
                                // the price.
                                if((isSecret && SoulManager.instance.GetSoul() >= vPrice) || ((!isSecret && SoulManager.instance.GetSoul() >= vPrice) || RelicManager.instance.freeTalent)){
                                    // Purchase path: marks the scene as "Talent", shows the skip
                                    // frame and charges the cost unless the talent is free. It
                                    // then clears charIn so this box stops processing, stops the
                                    // character and starts the upgrade.
                                    InGameManager.instance.sceneName = "Talent";
                                    UIManager.instance.framePressSkip.SetActive(true);
                                    UIManager.instance.txtMoreSouls.SetActive(false);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    LevelManager.instance.WhiteFlash(0.5f,1);
                                    if(!RelicManager.instance.freeTalent){
                                        if(isSecret){
                                            SoulManager.instance.DecreaseSoul(vPrice);
                                        }else{               
                                            SoulManager.instance.DecreaseSoul(vPrice);
                                        }
                                    }
                                    charIn = false;
                                    CharManager.instance.myRigidbody.velocity = new Vector2(0,0);
                                    // The coroutine is stored in TalentManager.courStartUpgrade
                                    // and started on TalentManager, so it runs on the manager's
                                    // object rather than on this box. idx and the three flags tell
                                    // OnStartUpgrade which offer was bought.
                                    TalentManager.instance.courStartUpgrade = TalentManager.instance.OnStartUpgrade(idx,isSecret,isSoul, isGreen);
                                    TalentManager.instance.StartCoroutine(TalentManager.instance.courStartUpgrade);                        
                                }else{
                                    // Not enough souls: pulses the soul counter and plays the hit
                                    // sound. Nothing is charged.
                                    TxtSoul.instance.gameObject.transform.DOScale(2,0);
                                    TxtSoul.instance.gameObject.transform.DOScale(1,0.2f);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
                                }    
                            }else if(isSoul){
                                Debug.Log("QWe");
                                vPrice = Mathf.RoundToInt((GlobalCfg.instance.priceSoulbyHp * vDcnGold));
                                // Red soul offers can be bought only from secret boxes. Health
                                // must be strictly greater than the price, so HP equal to the
                                // price is refused.
                                if(isSecret && HPManager.instance.GetHp() > vPrice){
                                    InGameManager.instance.sceneName = "Talent";
                                    UIManager.instance.framePressSkip.SetActive(true);
                                    UIManager.instance.txtMoreSouls.SetActive(false);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    LevelManager.instance.WhiteFlash(0.5f,1);
                                    HPManager.instance.SubtractHp(vPrice,0,true,true);
                                    charIn = false;
                                    CharManager.instance.myRigidbody.velocity = new Vector2(0,0);
                                    TalentManager.instance.courStartUpgrade = TalentManager.instance.OnStartUpgrade(idx,isSecret,isSoul, isGreen);
                                    TalentManager.instance.StartCoroutine(TalentManager.instance.courStartUpgrade);                        
                                }else{
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
                                }                               
                            }else if(isGreen){
                                vPrice = Mathf.RoundToInt((GlobalCfg.instance.priceHpbySoul * vDcnGold));
                                // Green offers can also be bought only from secret boxes, and need
                                // souls at least equal to the price. Souls are deducted here;
                                // isGreen is passed to OnStartUpgrade with the other flags.
                                if(isSecret && SoulManager.instance.GetSoul() >= vPrice){
                                    InGameManager.instance.sceneName = "Talent";
                                    UIManager.instance.framePressSkip.SetActive(true);
                                    UIManager.instance.txtMoreSouls.SetActive(false);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    LevelManager.instance.WhiteFlash(0.5f,1);
                                    SoulManager.instance.DecreaseSoul(vPrice);
                                    charIn = false;
                                    CharManager.instance.myRigidbody.velocity = new Vector2(0,0);
                                    TalentManager.instance.courStartUpgrade = TalentManager.instance.OnStartUpgrade(idx,isSecret,isSoul, isGreen);
                                    TalentManager.instance.StartCoroutine(TalentManager.instance.courStartUpgrade);                        
                                }else{
                                    TxtSoul.instance.gameObject.transform.DOScale(2,0);
                                    TxtSoul.instance.gameObject.transform.DOScale(1,0.2f);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows the combo slot row for a category and lights it from CharStatsManager.totComboTalent.
    /// Blight uses entry 5 on slotType1, Ability entry 4 on slotType2, Assault entry 2 on
    /// slotType4, and any other category uses slotType3. Children whose index is up to and
    /// including the count play "On", later ones play "Off", and the child whose index equals the
    /// count pulses. Example: a count of 2 lights children 0, 1 and 2 and pulses child 2.
    /// </summary>
    private void SetSlotComboTalent(string vCategory){
        UIManager.instance.slots.SetActive(true);
        UIManager.instance.slotType1.SetActive(false);
        UIManager.instance.slotType2.SetActive(false);
        UIManager.instance.slotType3.SetActive(false);
        UIManager.instance.slotType4.SetActive(false);
        if(vCategory == "Blight"){ 
            UIManager.instance.slotType1.SetActive(true);      
            for (int i = 0; i < UIManager.instance.slotType1.transform.childCount; i++)
            {
                // DOKill stops a pulse left from an earlier call, and DOFade(1, 0) restores full
                // alpha. This keeps loops from stacking and stops a slot that is no longer current
                // from staying faded.
                UIManager.instance.slotType1.transform.GetChild(i).gameObject.GetComponent<Image>().DOKill();
                UIManager.instance.slotType1.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(1,0);
                if(i <=  CharStatsManager.instance.totComboTalent[5]){
                    UIManager.instance.slotType1.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("On");
                }else{
                    UIManager.instance.slotType1.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("Off");
                }
                if(i == CharStatsManager.instance.totComboTalent[5]){
                    // Endless yoyo fade between full and half alpha every 0.2 s. It runs until a
                    // later call kills it.
                    UIManager.instance.slotType1.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(0.5f,0.2f).SetLoops(-1, LoopType.Yoyo);
                }
            }                                                                                 
        }else if(vCategory == "Ability"){
            UIManager.instance.slotType2.SetActive(true);          
            for (int i = 0; i < UIManager.instance.slotType2.transform.childCount; i++)
            {
                UIManager.instance.slotType2.transform.GetChild(i).gameObject.GetComponent<Image>().DOKill();
                UIManager.instance.slotType2.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(1,0);
                if(i <=  CharStatsManager.instance.totComboTalent[4]){
                    UIManager.instance.slotType2.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("On");
                }else{
                    UIManager.instance.slotType2.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("Off");
                }
                if(i == CharStatsManager.instance.totComboTalent[4]){
                    UIManager.instance.slotType2.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(0.5f,0.2f).SetLoops(-1, LoopType.Yoyo);
                }
            }
        }else if(vCategory == "Assault"){
            UIManager.instance.slotType4.SetActive(true);        
            for (int i = 0; i < UIManager.instance.slotType4.transform.childCount; i++)
            {
                UIManager.instance.slotType4.transform.GetChild(i).gameObject.GetComponent<Image>().DOKill();
                UIManager.instance.slotType4.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(1,0);
                if(i <=  CharStatsManager.instance.totComboTalent[2]){
                    UIManager.instance.slotType4.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("On");
                }else{
                    UIManager.instance.slotType4.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("Off");
                }
                if(i == CharStatsManager.instance.totComboTalent[2]){
                    UIManager.instance.slotType4.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(0.5f,0.2f).SetLoops(-1, LoopType.Yoyo);
                }
            }
        }else {
            UIManager.instance.slotType3.SetActive(true);
            // slotType3 is shared by four categories: Vigor reads entry 0, Durability 1, Souls 3
            // and Arsenals 6. Any other name keeps targetSlot at 0, which lights and pulses only
            // the first child.
            int targetSlot = 0;
            if(vCategory == "Vigor"){ 
                targetSlot =  CharStatsManager.instance.totComboTalent[0]; 
            }else if(vCategory == "Durability"){ 
                targetSlot =  CharStatsManager.instance.totComboTalent[1]; 
            }else if(vCategory == "Souls"){ 
                targetSlot =  CharStatsManager.instance.totComboTalent[3]; 
            } else if(vCategory == "Arsenals"){ 
                targetSlot =  CharStatsManager.instance.totComboTalent[6]; 
            }            
            for (int i = 0; i < UIManager.instance.slotType3.transform.childCount; i++){
                UIManager.instance.slotType3.transform.GetChild(i).gameObject.GetComponent<Image>().DOKill();
                UIManager.instance.slotType3.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(1,0);
                if(i <=  targetSlot){
                    UIManager.instance.slotType3.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("On");
                }else{
                    UIManager.instance.slotType3.transform.GetChild(i).gameObject.GetComponent<Animator>().Play("Off");
                }
                if(i == targetSlot){
                    UIManager.instance.slotType3.transform.GetChild(i).gameObject.GetComponent<Image>().DOFade(0.5f,0.2f).SetLoops(-1, LoopType.Yoyo);
                }
            }                                                         
        }
    }      

    /// <summary>
    /// Any 2D collider entering sets charIn; the trigger does not check which object entered.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other){
        charIn = true;
    }                 
    /// <summary>
    /// Undoes what Update showed: hides the panel, texts and combo icon, clears charIn and
    /// back-idle, returns hero 3's balls to the "Char" layer and hides the glow. Hiding
    /// txtTalentName lets the panel block run again on the next entry.
    /// </summary>
    void OnTriggerExit2D(Collider2D other){
        UIManager.instance.uiUpgradeTalent.SetActive(false);
        UIManager.instance.txtMoreSouls.SetActive(false);
        UIManager.instance.iconComboTalentUpgrade.SetActive(false);
        LevelManager.instance.txtTalentName.SetActive(false);
        LevelManager.instance.txtTalentDesc.SetActive(false);
        LevelManager.instance.txtCategoryTalent1.SetActive(false);
        LevelManager.instance.txtCategoryTalent2.SetActive(false);
        LevelManager.instance.txtCategoryTalent3.SetActive(false);
        charIn = false;
        CharManager.instance.platform.isBackIdle = false;

        if(GlobalCfg.instance.heroSelected == 3){
            for (int i = 0; i < 6; i++)
            {
                if(CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i] != null){
                   CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].ballAnim.GetComponent<SpriteRenderer>().sortingLayerName = "Char";
                }
            }
        }
        if(glowTalent != null){
            glowTalent.SetActive(false);
        }
    }
}
