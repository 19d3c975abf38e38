/*
 * Drives a challenge select menu. The player moves a cursor over three rows (challenge, world,
 * difficulty), changes the value on the current row with left and right, and starts a run with
 * submit. The selection lives in the shared ChallengeCfg singleton, while unlock flags, highest
 * difficulties and ranks are read as characters from strings in SaveDataGame's game data. Changing
 * challenge or world reruns CheckDifficulty, which resets the difficulty to the highest saved one
 * and refreshes the rank. CheckUnlock runs after every left or right press so the lock overlay and
 * description follow the selection, and some unlocks are granted and saved whenever the challenge
 * view refreshes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using I2.Loc;
using UnityEngine.UI;

public class ChallengeSceneManager : MonoBehaviour
{
    /// <summary>
    /// While true, Update reads no input at all.
    /// </summary>
    public bool onChangeScene;
    /// <summary>
    /// Challenge names copied from ChallengeCfg in Start. Its Count bounds the left/right wrap of
    /// challengeSelected, and each entry is used as a localization term for the title and, with a
    /// "Dsc" prefix, for the description.
    /// </summary>
    public List<string> arrChallenge = new List<string>();
    /// <summary>
    /// Cursor row: 0 is challenge, 1 is world, 2 is difficulty. The up/down handling keeps it
    /// within 0..2.
    /// </summary>
    public int selectUp;

    public GameObject txtTitle;
    public GameObject txtDesc;
    public GameObject txtWorld;
    public GameObject posSelect;
    public GameObject glow;
    public GameObject boxRank;
    public GameObject screenshoot;
    public GameObject rankWhite;
    public GameObject rankRed;
    public GameObject lockChallenge;
    public Text txtDifficulty;
    public Text lblDiff;
    /// <summary>
    /// Highest difficulty index saved for the current challenge and world. CheckDifficulty parses
    /// it from one save character, so it is 0..9, and right presses on the difficulty row stop at
    /// it.
    /// </summary>
    public int maxDifficulty;

    /// <summary>
    /// Cursor targets: posSelect moves to the y of arrPos[selectUp], so at least three entries are
    /// needed.
    /// </summary>
    public List<GameObject> arrPos = new List<GameObject>();
    /// <summary>
    /// Difficulty bars. ChangeDifficulty toggles the first three, lighting each one up to and
    /// including difficultySelected.
    /// </summary>
    public List<GameObject> arrBar = new List<GameObject>();
    /// <summary>
    /// Lock overlays that CheckDifficulty toggles from maxDifficulty. Only the first two entries
    /// are touched.
    /// </summary>
    public List<GameObject> arrLockBar = new List<GameObject>();


    void Start()
    {
        // Copies the names once. ChallengeCfg must already hold at least totChallenge names when
        // Start runs.
        for(int i = 0; i < ChallengeCfg.instance.totChallenge; i++)
        {
            arrChallenge.Add(ChallengeCfg.instance.nameChallenge[i]);
        }

        // Snaps the glow's X scale to 0.8 with a zero-length tween. After half a second it then
        // pulses to 1 and back forever, using an infinite yoyo loop.
        glow.GetComponent<RectTransform>().DOScaleX(0.8f,0);
        glow.GetComponent<RectTransform>().DOScaleX(1f, 0.5f).SetDelay(0.5f).SetEase(Ease.InOutQuad).SetLoops(-1,LoopType.Yoyo);

        // The cursor always starts on the challenge row. CheckDifficulty then loads maxDifficulty
        // and sets difficultySelected to it.
        selectUp = 0;
        CheckDifficulty();
        // Sets the first rank box state from the rank of challenge 0 at difficulty 0 in world 1's
        // data. The CheckRank calls made by the three Change methods below set it again for the
        // actual selection.
        if (SaveDataGame.instance.gameData.rankWorld1[0][0] == '0')
        {
            if (ChallengeCfg.instance.difficultySelected == maxDifficulty)
            {
                boxRank.SetActive(false);
            }
            else
            {
                boxRank.SetActive(true);
            }
        }
        else
        {
            boxRank.SetActive(true);
        }
        // Runs the save-side unlock grants and sets challengeTitle before the screenshot below
        // needs it.
        ChangePosChallenge(true);
        ChangeWorld(true);
        ChangeDifficulty(true);


        // Fallback title, so the animator state name below never consists of the world number
        // alone.
        if (ChallengeCfg.instance.challengeTitle == "")
        {
            ChallengeCfg.instance.challengeTitle = "Bloodlust";
        }

        // The screenshot state name is the title plus the world index: "Bloodlust" with world 0
        // plays "Bloodlust0". Every challenge or world change below plays a state named the same
        // way.
        screenshoot.GetComponent<Animator>().Play(ChallengeCfg.instance.challengeTitle + ChallengeCfg.instance.worldSelected);

        // Runs after the Change calls, so for a locked slot the requirement text replaces the
        // description they set.
        CheckUnlock();
        // Loads DeathRushCfg so its startingTime and minionBonusTime arrays are ready when submit
        // starts a Deathrush run.
        DeathRushCfg.instance.loadCfg();
    }


    /// <summary>
    /// Polls input each frame. It acts only when no scene change is pending, the home screen is on
    /// warriorPage 1, neither the leaderboard nor the console panel is open, and controls are
    /// enabled.
    /// </summary>
    void Update()
    {
        if (!onChangeScene)
        {
            if (HomeManager.instance.warriorPage == 1 && !HomeManager.instance.panelLeaderboard.activeSelf && !HomeManager.instance.panelConsole.activeSelf)
            {
                if (HomeManager.instance.controlEnabled)
                {
                    // Up and down exclude each other within a frame. Left and right are checked
                    // separately, so a press on both axes handles both in the same frame.
                    if (InputGameManager.instance.action.Up.WasPressed)
                    {
                        if (selectUp > 0)
                        {
                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                            selectUp--;
                            // Stops the cursor's running tween so that a fast second press sends
                            // it to the new row instead of competing with the first move.
                            posSelect.GetComponent<RectTransform>().DOKill();
                            posSelect.transform.DOMoveY(arrPos[selectUp].transform.position.y, 0.1f);
                        }

                    }
                    else if (InputGameManager.instance.action.Down.WasPressed)
                    {
                        // In expo builds down does nothing. The cursor therefore never leaves the
                        // challenge row, and world and difficulty can't be changed.
                        if (GlobalCfg.instance.expoBuildRelease)
                        {

                        }
                        else
                        {
                            if (selectUp < 2)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                                selectUp++;
                                posSelect.GetComponent<RectTransform>().DOKill();
                                posSelect.transform.DOMoveY(arrPos[selectUp].transform.position.y, 0.1f);
                            }

                        }
                    }

                    if (InputGameManager.instance.action.Left.WasPressed)
                    {
                        // Steps to the previous challenge, wrapping from 0 to the last one.
                        // ChangePosChallenge then resets the difficulty to the new challenge's max
                        // and updates challengeTitle, which the screenshot state uses.
                        if (selectUp == 0)
                        {
                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                            ChallengeCfg.instance.challengeSelected--;
                            if (ChallengeCfg.instance.challengeSelected < 0)
                            {
                                ChallengeCfg.instance.challengeSelected = arrChallenge.Count - 1;
                            }
                            ChangePosChallenge(true);
                            screenshoot.GetComponent<Animator>().Play(ChallengeCfg.instance.challengeTitle + ChallengeCfg.instance.worldSelected);
                        }
                        else if (selectUp == 1)
                        {
                            if (GlobalCfg.instance.expoBuildRelease)
                            {

                            }
                            else
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                                // The world index wraps within 0..2, so left from 0 goes to 2.
                                ChallengeCfg.instance.worldSelected--;
                                if (ChallengeCfg.instance.worldSelected < 0)
                                {
                                    ChallengeCfg.instance.worldSelected = 2;
                                }
                                ChangeWorld(true);
                                screenshoot.GetComponent<Animator>().Play(ChallengeCfg.instance.challengeTitle + ChallengeCfg.instance.worldSelected);
                            }
                        }
                        else if (selectUp == 2)
                        {
                            // Difficulty stops at 0, with no wrap and no sound.
                            if (ChallengeCfg.instance.difficultySelected > 0)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                                ChallengeCfg.instance.difficultySelected--;
                                ChangeDifficulty(true);
                            }
                        }
                        // Rechecks the lock after every left press, even one that changed nothing.
                        CheckUnlock();
                    }
                    else if (InputGameManager.instance.action.Right.WasPressed)
                    {
                        if (selectUp == 0)
                        {
                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                            ChallengeCfg.instance.challengeSelected++;
                            // Wraps past the last challenge back to 0. For example, with 5 names,
                            // index 4 goes to 0.
                            if (ChallengeCfg.instance.challengeSelected >= arrChallenge.Count)
                            {
                                ChallengeCfg.instance.challengeSelected = 0;
                            }
                            ChangePosChallenge(false);
                            screenshoot.GetComponent<Animator>().Play(ChallengeCfg.instance.challengeTitle + ChallengeCfg.instance.worldSelected);
                        }
                        else if (selectUp == 1)
                        {
                            if (GlobalCfg.instance.expoBuildRelease)
                            {

                            }
                            else
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                                ChallengeCfg.instance.worldSelected++;
                                if (ChallengeCfg.instance.worldSelected > 2)
                                {
                                    ChallengeCfg.instance.worldSelected = 0;
                                }
                                ChangeWorld(true);
                                screenshoot.GetComponent<Animator>().Play(ChallengeCfg.instance.challengeTitle + ChallengeCfg.instance.worldSelected);
                            }
                        }
                        else if (selectUp == 2)
                        {
                            // Right on difficulty is capped both by the saved max and by 7. An
                            // index of 8 or 9 from the save can therefore never be selected.
                            if (ChallengeCfg.instance.difficultySelected < maxDifficulty)
                            {
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                                ChallengeCfg.instance.difficultySelected++;
                                if (ChallengeCfg.instance.difficultySelected > 7)
                                {
                                    ChallengeCfg.instance.difficultySelected = 7;
                                }
                                ChangeDifficulty(false);
                            }
                        }
                        CheckUnlock();
                    }

                    // Cancel returns home and is checked even when other keys were pressed in the
                    // same frame.
                    if (InputGameManager.instance.action.Cancel.WasPressed)
                    {
                        HomeManager.instance.BackHome();
                    }

                    if (InputGameManager.instance.action.Submit.WasPressed)
                    {
                        // The lock overlay, set by CheckUnlock, is the only gate on starting.
                        if (!lockChallenge.activeSelf)
                        {
                            // Clears the mode flags on each start so a previous Deathrush setup
                            // doesn't carry over quest mode or the timer.
                            ChallengeCfg.instance.questMode = false;
                            ChallengeCfg.instance.timerOn = false;
                            if(ChallengeCfg.instance.challengeTitle == "Madhell")
                            {
                                // Madhell sets the starting HP to 1.
                                RelicManager.instance.startHp = 1;
                            }
                            if(ChallengeCfg.instance.challengeTitle == "Deathrush"){
                                // questDifficulty is one-based, while the time tables are indexed
                                // by the zero-based difficultySelected. Difficulty 2 gives
                                // questDifficulty 3, startingTime[2] and minionBonusTime[2].
                                GlobalCfg.instance.questDifficulty = ChallengeCfg.instance.difficultySelected + 1;
                                ChallengeCfg.instance.questMode = true;
                                ChallengeCfg.instance.timerOn = true;
                                Debug.Log(ChallengeCfg.instance.difficultySelected);
                                ChallengeCfg.instance.time = DeathRushCfg.instance.startingTime[ChallengeCfg.instance.difficultySelected];
                                ChallengeCfg.instance.extendTime = DeathRushCfg.instance.minionBonusTime[ChallengeCfg.instance.difficultySelected];
                            }
                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);

                            // Hands the scene change to HomeManager's coroutine, passing 1.5.
                            StartCoroutine(HomeManager.instance.ChangeSceneToGame(1.5f));
                          
                        }

                    }
                }
            }
        }

    }

    /// <summary>
    /// unlockChallenge holds one '0'/'1' per challenge-world pair at index challenge*3+world, so
    /// challenge 2 in world 1 is index 7. A locked slot shows the overlay and a requirement
    /// description; an unlocked one restores the title and description.
    /// </summary>
    void CheckUnlock()
    {
        if(SaveDataGame.instance.gameData.unlockChallenge[ChallengeCfg.instance.challengeSelected * 3 + ChallengeCfg.instance.worldSelected] == '0')
        {
            lockChallenge.SetActive(true);
            if (ChallengeCfg.instance.challengeSelected >= 3)
            {
                // From challenge 3 up, the requirement term depends only on the world. Challenge 4
                // in world 1 uses ReqChallenge4, the same term as challenge 1 in world 1.
                txtDesc.GetComponent<Localize>().SetTerm("ReqChallenge" + Mathf.RoundToInt(3 + ChallengeCfg.instance.worldSelected));
            }
            else
            {
                // Lower challenges use their own slot index, so challenge 2 in world 2 gives
                // ReqChallenge8.
                txtDesc.GetComponent<Localize>().SetTerm("ReqChallenge" + Mathf.RoundToInt(ChallengeCfg.instance.challengeSelected * 3 + ChallengeCfg.instance.worldSelected));

            }
            if (ChallengeCfg.instance.challengeSelected == 2)
            {
                // Challenge 2 unlocks at 200 hellbreak counts (see ChangePosChallenge). The
                // progress, such as " (57/200)", is appended to the Text's content after the term
                // is set.
                txtDesc.GetComponent<Text>().text = txtDesc.GetComponent<Text>().text + " (" + SaveDataGame.instance.gameData.ctrHellbreak + "/" + 200 + ")";
            }
        }
        else
        {
            lockChallenge.SetActive(false);
            // The title and description may have been replaced by the locked branch on an earlier
            // call.
            txtTitle.GetComponent<Localize>().SetTerm(arrChallenge[ChallengeCfg.instance.challengeSelected]);
            txtDesc.GetComponent<Localize>().SetTerm("Dsc" + arrChallenge[ChallengeCfg.instance.challengeSelected]);
        }
    }

    /// <summary>
    /// Grants pending unlocks in the save and sets the title and description terms. It then reloads
    /// difficulty and rank for the new challenge and stores its name as challengeTitle.
    /// </summary>
    void ChangePosChallenge(bool isLeft)
    {
        // Becomes true when any slot below is newly unlocked, so the notification and save happen
        // once for all of them.
        bool pass = false;
        // Slots 3, 4 and 5 are challenge 1 in worlds 0, 1 and 2. Unlocking one opens the same
        // world of challenge 3 (slots 9–11) and of challenge 4 (slots 12–14).
        if (SaveDataGame.instance.gameData.unlockChallenge[3] == '1' && SaveDataGame.instance.gameData.unlockChallenge[9] == '0')
        {
            // Strings are immutable, so a flag is flipped by removing the character and inserting
            // "1" at the same index.
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(9, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(9, "1");
            pass = true;
        }
        if (SaveDataGame.instance.gameData.unlockChallenge[4] == '1' && SaveDataGame.instance.gameData.unlockChallenge[10] == '0')
        {
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(10, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(10, "1");
            pass = true;
        }
        if (SaveDataGame.instance.gameData.unlockChallenge[5] == '1' && SaveDataGame.instance.gameData.unlockChallenge[11] == '0')
        {
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(11, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(11, "1");
            pass = true;
        }

        if (SaveDataGame.instance.gameData.unlockChallenge[3] == '1' && SaveDataGame.instance.gameData.unlockChallenge[12] == '0')
        {
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(12, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(12, "1");
            pass = true;
        }
        if (SaveDataGame.instance.gameData.unlockChallenge[4] == '1' && SaveDataGame.instance.gameData.unlockChallenge[13] == '0')
        {
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(13, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(13, "1");
            pass = true;
        }
        if (SaveDataGame.instance.gameData.unlockChallenge[5] == '1' && SaveDataGame.instance.gameData.unlockChallenge[14] == '0')
        {
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(14, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(14, "1");
            pass = true;
        }
        // Marks the first notification character and saves once for all the grants above.
        if (pass)
        {
            SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(0, 1);
            SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(0, "1");
            SaveDataGame.instance.SaveGameData();
        }

        // Challenge 2 (slots 6–8) opens in all three worlds at once when ctrHellbreak reaches 200.
        // This block marks the notification and saves on its own.
        if(SaveDataGame.instance.gameData.unlockChallenge[6] == '0' && SaveDataGame.instance.gameData.ctrHellbreak >= 200)
        {
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(6, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(6, "1");

            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(7, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(7, "1");

            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Remove(8, 1);
            SaveDataGame.instance.gameData.unlockChallenge = SaveDataGame.instance.gameData.unlockChallenge.Insert(8, "1");

            SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(0, 1);
            SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(0, "1");

            SaveDataGame.instance.SaveGameData();
        }

        // Set before CheckUnlock runs, so for a locked slot its requirement text replaces this
        // description afterwards.
        txtTitle.GetComponent<Localize>().SetTerm(arrChallenge[ChallengeCfg.instance.challengeSelected]);
        txtDesc.GetComponent<Localize>().SetTerm("Dsc"+arrChallenge[ChallengeCfg.instance.challengeSelected]);
        // CheckDifficulty resets difficultySelected to the new challenge's max and reaches
        // CheckRank through ChangeDifficulty. The next line runs CheckRank a second time.
        CheckDifficulty();
        CheckRank();
        // The title is set last; callers play the screenshot state from it right after.
        ChallengeCfg.instance.challengeTitle = ChallengeCfg.instance.nameChallenge[ChallengeCfg.instance.challengeSelected];
    }

    /// <summary>
    /// Shows the one-based world term, so world 0 shows "World1". It then reloads the max
    /// difficulty and rank for the new world.
    /// </summary>
    void ChangeWorld(bool isLeft)
    {
        txtWorld.GetComponent<Localize>().SetTerm("World" + Mathf.RoundToInt(ChallengeCfg.instance.worldSelected + 1));
        CheckDifficulty();
        CheckRank();
    }

    /// <summary>
    /// Updates the bars and both difficulty labels for difficultySelected, then refreshes the rank
    /// box.
    /// </summary>
    void ChangeDifficulty(bool isLeft)
    {
        // Only three bars exist. With difficulty 1, bars 0 and 1 are on and bar 2 is off; any
        // difficulty of 2 or more lights all three.
        for(int i = 0; i < 3; i++)
        {
            if(i <= ChallengeCfg.instance.difficultySelected)
            {
                arrBar[i].SetActive(true);
            }
            else
            {
                arrBar[i].SetActive(false);
            }
        }

        // The displayed number is one-based, so index 0 shows 1.
        txtDifficulty.text = (ChallengeCfg.instance.difficultySelected + 1).ToString();
        // Sets the term first, then appends the one-based number to the label's text as it stands
        // after that.
        lblDiff.GetComponent<Localize>().SetTerm("Difficulty");
        lblDiff.text = lblDiff.text + " " + (ChallengeCfg.instance.difficultySelected + 1).ToString();

        CheckRank();
    }

    /// <summary>
    /// Picks the rank strings for the selected world and reads the character at
    /// [challenge][difficulty]. A '0' at the max difficulty hides the rank box; otherwise both
    /// animators play a state named from that character, so '3' plays "rank3" and "RankRed3". A
    /// world outside 0..2 leaves the box unchanged.
    /// </summary>
    void CheckRank()
    {
        if(ChallengeCfg.instance.worldSelected == 0)
        {
            if(SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected] == '0' && ChallengeCfg.instance.difficultySelected == maxDifficulty)
            {
                boxRank.SetActive(false);
            }
            else
            {
                boxRank.SetActive(true);
                rankWhite.GetComponent<Animator>().Play("rank" + SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString());
                rankRed.GetComponent<Animator>().Play("RankRed" + SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString());

            }
        }
        else if (ChallengeCfg.instance.worldSelected == 1)
        {
            if (SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected] == '0' && ChallengeCfg.instance.difficultySelected == maxDifficulty)
            {
                boxRank.SetActive(false);
            }
            else
            {
                boxRank.SetActive(true);
                rankWhite.GetComponent<Animator>().Play("rank" + SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString());
                rankRed.GetComponent<Animator>().Play("RankRed" + SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString());

            }
        }
        else if (ChallengeCfg.instance.worldSelected == 2)
        {
            if (SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected] == '0' && ChallengeCfg.instance.difficultySelected == maxDifficulty)
            {
                boxRank.SetActive(false);
            }
            else
            {
                boxRank.SetActive(true);
                rankWhite.GetComponent<Animator>().Play("rank" + SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString());
                rankRed.GetComponent<Animator>().Play("RankRed" + SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString());

            }
        }
        

    }

    /// <summary>
    /// Reads the saved highest difficulty for the current challenge and world and makes it the
    /// selection, capped at 7. It then updates the labels and lock bars and finishes through
    /// ChangeDifficulty, which also refreshes the rank.
    /// </summary>
    void CheckDifficulty()
    {
        // Takes one character of difficultyChallenge[challenge] at the world index. int.Parse
        // turns that digit into 0..9 and throws on any other character.
        maxDifficulty = int.Parse(SaveDataGame.instance.gameData.difficultyChallenge[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.worldSelected].ToString());

        // The selection always jumps to the max, so each challenge or world change starts at the
        // highest saved difficulty.
        ChallengeCfg.instance.difficultySelected = maxDifficulty;
        if(ChallengeCfg.instance.difficultySelected > 7)
        {
            ChallengeCfg.instance.difficultySelected = 7;
        }
        txtDifficulty.text = (ChallengeCfg.instance.difficultySelected + 1).ToString();
        lblDiff.GetComponent<Localize>().SetTerm("Difficulty");
        lblDiff.text = lblDiff.text + " "+(ChallengeCfg.instance.difficultySelected + 1).ToString();

        if (ChallengeCfg.instance.difficultySelected > 7)
        {
            ChallengeCfg.instance.difficultySelected = 7;
        }

        // Lock bars: a max of 0 shows both, 1 hides the first, 2 hides both, and 3..9 leaves them
        // as they were.
        if (maxDifficulty == 0)
        {
            arrLockBar[0].SetActive(true);
            arrLockBar[1].SetActive(true);
            ChangeDifficulty(false);
        }
        else if (maxDifficulty == 1)
        {
            arrLockBar[0].SetActive(false);
            arrLockBar[1].SetActive(true);
            ChangeDifficulty(false);
        }
        else if (maxDifficulty == 2)
        {
            arrLockBar[0].SetActive(false);
            arrLockBar[1].SetActive(false);
            ChangeDifficulty(false);
        }
        else if (maxDifficulty <= 9)
        {
            
            // The parsed digit is at most 9, so this branch catches every remaining value and
            // ChangeDifficulty runs in every case.
            ChangeDifficulty(false);
        }

    }


}
