/*
 * Fills and drives the detail view of one leaderboard entry. Init reads the entry at idx from
 * LeaderboardCfg as a flat int array and writes the character, life, soul, score, demon, time,
 * level, relic and talent widgets. Update then moves a highlight between the relic (top row) and
 * the filled talent icons (bottom row), swapping the title and description terms to match. key1 or
 * key2 switches between this panel and a stats panel filled from per-user stat keys. talentCount,
 * set by Init, bounds the navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using I2.Loc;

public class LeaderboardDetailScene : MonoBehaviour {
    public static LeaderboardDetailScene instance;

    public Text txtLife, txtSoul, txtScore, txtDemon, txtTime, txtLevel, txtAccountName, txtCharName, txtCharTitle;
    public Image ImgChar1, ImgChar2, ImgChar3;

    public RawImage imgAccount;
    public Animator relic, rankWhite, rankRed;

    /// <summary>
    /// Entry index used for every LeaderboardCfg lookup, so it must be set before Init runs.
    /// </summary>
    public int idx;
    /// <summary>
    /// selectUp is 0 on the relic row and 1 on the talent row, and selectLeft indexes the talent
    /// icon.
    /// </summary>
    public int selectUp, selectLeft;
    public Text txtTitleItem, txtDscItem;

    public List<GameObject> arrBuffTalent = new List<GameObject> ();
    public List<Text> arrTxtStats = new List<Text> ();

    /// <summary>
    /// Layout as read by Init: 0 character, 1 level, 2 and 3 life and its maximum, 4 soul, 5 demon,
    /// 6 time in seconds, 7 relic index, and 8 to 19 twelve talent slots, each holding a 1-based
    /// talent id or 0 for empty.
    /// </summary>
    public int[] detailUser = new int[20];
    /// <summary>
    /// Number of filled talent slots before the first empty one. It is -1 when the first slot is
    /// empty and 12 when no slot is empty.
    /// </summary>
    public int talentCount;

    public GameObject txtLeaderboardMode, txtLeaderboardMode2;

    /// <summary>
    /// Later copies destroy themselves, and the instance is not kept across scene loads.
    /// </summary>
    void Awake () {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy (gameObject);
        }
    }

    /// <summary>
    /// Resets the highlight to the relic and the first talent, then rebuilds every widget from the
    /// entry's data.
    /// </summary>
    public void Init () {
        selectUp = 0;
        selectLeft = 0;
        detailUser = LeaderboardCfg.instance.GetUserDetail (idx);

        // detailUser[7] indexes nameRelic directly, giving both the animation state and the Rlc
        // and Dsc terms set below.
        relic.Play (RelicCfg.instance.nameRelic[detailUser[7]]);

        txtLife.text = detailUser[2].ToString () + "/" + detailUser[3].ToString ();
        txtSoul.text = detailUser[4].ToString ();
        txtScore.text = LeaderboardCfg.instance.GetUserScore (idx).ToString ();
        txtDemon.text = detailUser[5].ToString ();
        if (detailUser[6] == 0) {
            txtTime.text = "-";
        } else {
            // Integer division already truncates, so 125 seconds gives "02:05". A stored 0 shows
            // "-" instead.
            txtTime.text = Mathf.FloorToInt((detailUser[6]/60)).ToString("00") + ":" + Mathf.FloorToInt((detailUser[6]%60)).ToString("00");
        }
        txtLevel.text = "LV. " + detailUser[1].ToString ();
        txtAccountName.text = LeaderboardCfg.instance.GetUserAccountName (idx);
        imgAccount.texture = LeaderboardCfg.instance.GetUserProfile (idx);

        // Characters 1 and 2 each have their own image, and any other value shows the third.
        if (detailUser[0] == 1) {
            ImgChar1.gameObject.SetActive (true);
            ImgChar2.gameObject.SetActive (false);
            ImgChar3.gameObject.SetActive (false);
        } else if (detailUser[0] == 2) {
            ImgChar1.gameObject.SetActive (false);
            ImgChar2.gameObject.SetActive (true);
            ImgChar3.gameObject.SetActive (false);
        } else {
            ImgChar1.gameObject.SetActive (false);
            ImgChar2.gameObject.SetActive (false);
            ImgChar3.gameObject.SetActive (true);
        }
        txtCharName.gameObject.GetComponent<Localize>().SetTerm("NameChar" + detailUser[0]);
        txtCharTitle.gameObject.GetComponent<Localize>().SetTerm("TitleChar" + detailUser[0]);

        // Reset to 0 so that only the first empty slot sets it. For example, slots 8 to 10 filled
        // and slot 11 empty gives 3. An empty slot 8 would give 0, so -1 marks that case.
        talentCount = 0;
        for (int i = 8; i < 20; i++) {
            if (detailUser[i] != 0) {
                arrBuffTalent[i-8].SetActive(true);
                // Talent ids are 1-based, hence the -1 into nameTalent. Every icon starts dimmed
                // to 0.4 grey.
                arrBuffTalent[i-8].GetComponent<Animator>().Play("Buff" + TalentCfg.instance.nameTalent[detailUser[i]-1]);
                arrBuffTalent[i-8].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
            } else {
                if (talentCount == 0) {
                    talentCount = i-8;
                    if (talentCount == 0) {
                        talentCount = -1;
                    }
                }
                arrBuffTalent[i-8].SetActive(false);
            }
        }
        // Still 0 only when all twelve slots are filled.
        if (talentCount == 0) {
            talentCount = 20 - 8;
        }

        txtTitleItem.GetComponent<Localize>().SetTerm("Rlc" + RelicCfg.instance.nameRelic[detailUser[7]]);
        txtDscItem.GetComponent<Localize>().SetTerm("Dsc" + RelicCfg.instance.nameRelic[detailUser[7]]);

        // The relic starts at full white, matching selectUp 0 and the relic title and description.
        relic.gameObject.GetComponent<Image>().color = new Color(1,1,1);
    }

    void Update () {
        // Navigation runs before the panel toggle below, and only while the detail panel is shown.
        if (HomeManager.instance.panelLeaderboardDetail.activeSelf) {
            // Up goes back from the talents to the relic: it dims the current talent and restores
            // the relic terms. It is blocked when talentCount is -1.
            if (InputGameManager.instance.action.Up.WasPressed && selectUp > 0 && talentCount != -1) {
                selectUp--;
                arrBuffTalent[selectLeft].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("buttonList"), 0);

                txtTitleItem.GetComponent<Localize>().SetTerm("Rlc" + RelicCfg.instance.nameRelic[detailUser[7]]);
                txtDscItem.GetComponent<Localize>().SetTerm("Dsc" + RelicCfg.instance.nameRelic[detailUser[7]]);

                relic.gameObject.GetComponent<Image>().color = new Color(1,1,1);
            }
            // Down highlights the talent at selectLeft and dims the relic. The id check skips the
            // terms when the slot is empty.
            if (InputGameManager.instance.action.Down.WasPressed && selectUp < 1 && talentCount != -1) {
                selectUp++;
                SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("buttonList"), 0);

                if (detailUser[selectLeft+8]-1 >= 0) {
                    txtTitleItem.GetComponent<Localize>().SetTerm(TalentCfg.instance.nameTalent[detailUser[selectLeft+8]-1]);
                    txtDscItem.GetComponent<Localize>().SetTerm("Dsc" + TalentCfg.instance.nameTalent[detailUser[selectLeft+8]-1]);
                }
                arrBuffTalent[selectLeft].GetComponent<Image>().color = new Color(1,1,1);
                relic.gameObject.GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
            }

            // Left and Right always move the highlight to the talent row. Left stops at index 0.
            if (InputGameManager.instance.action.Left.WasPressed && selectLeft > 0) {
                selectUp = 1;
                relic.gameObject.GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                arrBuffTalent[selectLeft].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                selectLeft--;
                SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("buttonList"), 0);

                if (detailUser[selectLeft+8]-1 >= 0) {
                    txtTitleItem.GetComponent<Localize>().SetTerm(TalentCfg.instance.nameTalent[detailUser[selectLeft+8]-1]);
                    txtDscItem.GetComponent<Localize>().SetTerm("Dsc" + TalentCfg.instance.nameTalent[detailUser[selectLeft+8]-1]);
                }
                
                arrBuffTalent[selectLeft].GetComponent<Image>().color = new Color(1,1,1);
            }
            // Right stops at talentCount-1, so the slot it reaches is one of the leading filled
            // slots and needs no empty check. With talentCount -1 it never moves.
            if (InputGameManager.instance.action.Right.WasPressed && selectLeft < talentCount-1) {
                selectUp = 1;
                relic.gameObject.GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                arrBuffTalent[selectLeft].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                selectLeft++;
                SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("buttonList"), 0);

                txtTitleItem.GetComponent<Localize>().SetTerm(TalentCfg.instance.nameTalent[detailUser[selectLeft+8]-1]);
                txtDscItem.GetComponent<Localize>().SetTerm("Dsc" + TalentCfg.instance.nameTalent[detailUser[selectLeft+8]-1]);
                
                arrBuffTalent[selectLeft].GetComponent<Image>().color = new Color(1,1,1);
            }

            
        }

        if (HomeManager.instance.panelLeaderboardDetail.activeSelf || HomeManager.instance.panelLeaderboardStats.activeSelf) {
            // key1 or key2 switches views, and the else branch runs when the stats panel is the
            // one shown.
            if (InputGameManager.instance.action.key1.WasPressed || InputGameManager.instance.action.key2.WasPressed) {
                if (HomeManager.instance.panelLeaderboardDetail.activeSelf) {
                    SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("relicPopup"), 0);
                    HomeManager.instance.panelLeaderboardDetail.SetActive(false);
                    HomeManager.instance.panelLeaderboardStats.SetActive(true);
                    instance.txtLeaderboardMode.GetComponent<Localize>().SetTerm("Score");
                    instance.txtLeaderboardMode2.GetComponent<Localize>().SetTerm("Score");

                    arrTxtStats[0].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_DemonsKilled0");
                    arrTxtStats[1].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_DemonsKilled1");
                    arrTxtStats[2].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_DemonsKilled2");
                    // int.Parse throws if STA_PlayTime is not an integer string. t is in seconds,
                    // so 3725 gives "01:02:05".
                    int t = int.Parse(LeaderboardCfg.instance.GetUserStats(idx, "STA_PlayTime"));
                    arrTxtStats[3].text = Mathf.FloorToInt((t/3600)).ToString("00") + ":" + (Mathf.FloorToInt((t/60))%60).ToString("00") + ":" + Mathf.FloorToInt((t%60)).ToString("00");
                    arrTxtStats[4].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_Death");
                    arrTxtStats[5].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_RedSoulCol");
                    arrTxtStats[6].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_RelicsOwned");
                    arrTxtStats[7].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_TalentsOwned");
                    arrTxtStats[8].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_BlightsCollect");
                    arrTxtStats[9].text = LeaderboardCfg.instance.GetUserStats(idx, "STA_GamesCompleted");
                } else {
                    SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("relicPopup"), 0);
                    HomeManager.instance.panelLeaderboardDetail.SetActive(true);
                    HomeManager.instance.panelLeaderboardStats.SetActive(false);
                    txtLeaderboardMode.GetComponent<Localize>().SetTerm("Stats");
                    txtLeaderboardMode2.GetComponent<Localize>().SetTerm("Stats");

                    // Shows the talent icons again, dimmed as in Init. talentCount keeps its Init
                    // value because it is written only while it is 0, and selectUp and selectLeft
                    // stay unchanged.
                    for (int i = 8; i < 20; i++) {
                        if (detailUser[i] != 0) {
                            arrBuffTalent[i-8].SetActive(true);
                            arrBuffTalent[i-8].GetComponent<Animator>().Play("Buff" + TalentCfg.instance.nameTalent[detailUser[i]-1]);
                            arrBuffTalent[i-8].GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                        } else {
                            if (talentCount == 0) {
                                talentCount = i-8;
                                if (talentCount == 0) {
                                    talentCount = -1;
                                }
                            }
                            arrBuffTalent[i-8].SetActive(false);
                        }

                        
                    }
                }
            }
        }
        
    } 
}
