/*
 * Plays the end-of-run results screen for a win or a loss, then sends the player to the next
 * scene. Start clears the counters and launches the IntroScene coroutine. IntroScene animates the
 * chapter-end or game-over banner and sets LevelCfg.addLevel. It then tweens timeValue,
 * bossRewardvalue, demonsKilledValue and soulValue while adding each bonus to ScoreManager, and
 * finally picks a world rank and submits stats and the leaderboard entry. Update reads those
 * tweened fields every frame to refresh the labels and jitters the red banner copy. Update accepts
 * input only after the coroutine sets endResult, and isSubmited limits that to one press per
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;
using FMODUnity;
using InControl;
public class ResultManager : MonoBehaviour
{
    /// <summary>
    /// Counter labels are filled each frame by Update from the tweened float fields. txtBonus shows
    /// each bonus as it is added, and txtBlight is optional.
    /// </summary>
    public UnityEngine.UI.Text txtTime, txtReward, txtDemonsKilled, txtSouls, txtScore, txtBonus, txtBlight;
    public GameObject txtWorld;

    public GameObject gameOverFrame, gameOverWhite, gameOverRed, chapterEndFrame, chapterEndWhite, chapterEndRed, frameResult;
    public GameObject lblPressAny, dustPart1, dustPart2, cloud;
    public UnityEngine.UI.Image whiteFlashUI, blackTransitionUI;

    /// <summary>
    /// Run time is copied from ScoreManager before the loss branch sets it to zero, so the
    /// play-time stat submitted at the end keeps the real value.
    /// </summary>
    public int timeScore;
    /// <summary>
    /// DOTween animates these in IntroScene and Update reads them. While one stays at 0, its label
    /// is not rewritten.
    /// </summary>
    public float timeValue, bossRewardvalue, demonsKilledValue, soulValue;

    /// <summary>
    /// endResult opens the input check in Update once the sequence has finished. isSubmited stops a
    /// second press from loading another scene.
    /// </summary>
    public bool endResult, isSubmited;
    public GameObject lblRank;
    public GameObject rankWhite, rankRed;

    // Use this for initialization
    void Start()
    {
        isSubmited = false;
        // With dust particles turned off in GlobalCfg, the dust and cloud objects are hidden on
        // this screen.
        if (!GlobalCfg.instance.dustParticle)
        {
            dustPart1.SetActive(false);
            dustPart2.SetActive(false);
            cloud.SetActive(false);
        }
        if (txtBlight != null)
        {
            txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
        }

        endResult = false;
        ScoreManager.instance.stopTime = true;
		// The counters start blank until Update writes tweened values into them. The score label
		// starts at the score carried into this screen.
		txtTime.text ="";
		txtReward.text = "";
		txtDemonsKilled.text = "";
		txtSouls.text = "";
        txtScore.text = ScoreManager.instance.GetScore().ToString();
        StartCoroutine(IntroScene());

        // The localization term is built from the world number, so world 2 uses the term World2.
        txtWorld.GetComponent<Localize>().SetTerm("World"+GameManager.instance.world); 

    }

    IEnumerator IntroScene()
    {
        blackTransitionUI.enabled = true;
        yield return new WaitForSeconds(1f);

        // The transition sound plays after a one-second black hold.
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("gameoverTransition"), 0);

        // yInit keeps the banner's resting height and yScaleWhite its resting scale, so both can
        // be restored after the entrance effect below.
        float yInit;
        Vector2 yScaleWhite;

        if(GameManager.instance.isWin){
            chapterEndFrame.SetActive(true);

            yScaleWhite = chapterEndWhite.transform.localScale;
            yInit = chapterEndWhite.transform.position.y;
            // Entrance effect: the white banner drops 3.5 units, snaps to scale 5 and shrinks back
            // to its resting scale in 0.2 seconds. It slides back up to yInit later in the
            // coroutine.
            chapterEndWhite.transform.position = new Vector2(chapterEndWhite.transform.position.x, chapterEndWhite.transform.position.y - 3.5f);
            chapterEndWhite.transform.DOScale(5, 0f);
            chapterEndWhite.transform.DOScale(yScaleWhite, 0.2f );

            // A difficulty unlock needs all of these: not challenge mode, the final world just
            // cleared (world 4, or world 3 in early access), a quest difficulty above 0, and no
            // assist mode.
            if(!GlobalCfg.instance.isChallenge){
                if ( (!GlobalCfg.instance.isEarlyAccess && GameManager.instance.world == 4) || ( GlobalCfg.instance.isEarlyAccess && GameManager.instance.world == 3) ) 
                {
                    if(GlobalCfg.instance.questDifficulty > 0 && !GameCfg.instance.assistMode) {
                        // Each hero has its own saved max difficulty field. It goes up by one only
                        // when the difficulty just cleared equals the current max and the max is
                        // below the cap. With max 2, quest 2 and cap 5 it becomes 3, while
                        // clearing quest 1 leaves it at 2. A heroSelected outside 1 to 7 changes
                        // nothing.
                        if(GlobalCfg.instance.heroSelected == 1){
                            if(SaveDataGame.instance.gameData.maxDifficulty < GlobalCfg.instance.maxQuestDifficulty && SaveDataGame.instance.gameData.maxDifficulty == GlobalCfg.instance.questDifficulty){
                                    SaveDataGame.instance.gameData.maxDifficulty++;
                            }
                        } else if(GlobalCfg.instance.heroSelected == 2){
                            if(SaveDataGame.instance.gameData.maxDifficulty2 < GlobalCfg.instance.maxQuestDifficulty && SaveDataGame.instance.gameData.maxDifficulty2 == GlobalCfg.instance.questDifficulty){
                                    SaveDataGame.instance.gameData.maxDifficulty2++;
                            }
                        } else if(GlobalCfg.instance.heroSelected == 3){
                            if(SaveDataGame.instance.gameData.maxDifficulty3 < GlobalCfg.instance.maxQuestDifficulty && SaveDataGame.instance.gameData.maxDifficulty3 == GlobalCfg.instance.questDifficulty){
                                    SaveDataGame.instance.gameData.maxDifficulty3++;
                            }
                        } else if(GlobalCfg.instance.heroSelected == 4){
                            if(SaveDataGame.instance.gameData.maxDifficulty4 < GlobalCfg.instance.maxQuestDifficulty && SaveDataGame.instance.gameData.maxDifficulty4 == GlobalCfg.instance.questDifficulty){
                                    SaveDataGame.instance.gameData.maxDifficulty4++;
                            }
                        } else if(GlobalCfg.instance.heroSelected == 5){
                            if(SaveDataGame.instance.gameData.maxDifficulty5 < GlobalCfg.instance.maxQuestDifficulty && SaveDataGame.instance.gameData.maxDifficulty5 == GlobalCfg.instance.questDifficulty){
                                    SaveDataGame.instance.gameData.maxDifficulty5++;
                            }
                        } else if(GlobalCfg.instance.heroSelected == 6){
                            if(SaveDataGame.instance.gameData.maxDifficulty6 < GlobalCfg.instance.maxQuestDifficulty && SaveDataGame.instance.gameData.maxDifficulty6 == GlobalCfg.instance.questDifficulty){
                                    SaveDataGame.instance.gameData.maxDifficulty6++;
                            }
                        } else if(GlobalCfg.instance.heroSelected == 7){
                            if(SaveDataGame.instance.gameData.maxDifficulty7 < GlobalCfg.instance.maxQuestDifficulty && SaveDataGame.instance.gameData.maxDifficulty7 == GlobalCfg.instance.questDifficulty ){
                                    SaveDataGame.instance.gameData.maxDifficulty7++;
                            }
                        }
                    }
                }
            }
        
            // Saved on every win, whether or not a difficulty was unlocked.
            SaveDataGame.instance.SaveGameData();

        }else {
            gameOverFrame.SetActive(true); 

            yScaleWhite = gameOverWhite.transform.localScale;
            yInit = gameOverWhite.transform.position.y;
            gameOverWhite.transform.position = new Vector2(gameOverWhite.transform.position.x, gameOverWhite.transform.position.y - 3.5f);
            gameOverWhite.transform.DOScale(5, 0f);
            gameOverWhite.transform.DOScale(yScaleWhite, 0.2f);
        }

        yield return new WaitForSeconds(0.2f);
        // The shake lands as the banner finishes shrinking, and the red copy appears right after.
        MainCamera.instance.CamShakePreset(false,"DeadShake");

        if (GameManager.instance.isWin)
        {
            chapterEndRed.SetActive(true);
        }
        else
        {
            gameOverRed.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);

        if (GameManager.instance.isWin)
        {
            // Slides the banner back up to the height stored before the drop.
            chapterEndWhite.transform.DOMoveY(yInit, 1f);
        }
        else
        {
            gameOverWhite.transform.DOMoveY(yInit, 1f);
        }
        
        yield return new WaitForSeconds(1f);

        // Taken before the loss branch can reset ScoreManager.time.
        timeScore = ScoreManager.instance.time;

        if (GameManager.instance.isWin)
        {
            SoundManagerScript.instance.PlayVictoryMusic();
            
            if(GameCfg.instance.assistMode) {
                // The win award is 120 plus 8 per RoundToInt(questDifficulty / 5) step, halved in
                // assist mode. At quest difficulty 0 that is 120, or 60 with assist.
                LevelCfg.instance.addLevel = (120 + (Mathf.RoundToInt(GlobalCfg.instance.questDifficulty / 5) * 8) )/2;
            } else {
                LevelCfg.instance.addLevel = 120 + (Mathf.RoundToInt(GlobalCfg.instance.questDifficulty / 5) * 8);
            }
        }
        else
        {
            SoundManagerScript.instance.PlayGameOverMusic();
            // A loss zeroes the run time, so Update shows "-" for both time and reward and the
            // time bonus reads +0.
            ScoreManager.instance.time = 0;
            if(GameCfg.instance.assistMode) {
                // The loss award grows with progress: 6 per stage, 30 per world after the first,
                // plus 3 per RoundToInt(questDifficulty / 2) step, halved in assist mode. Stage 3
                // of world 2 at difficulty 0 gives 18 + 30 = 48, or 24 with assist.
                LevelCfg.instance.addLevel = (((GameManager.instance.stage * 6) + ((GameManager.instance.world - 1) * 30) + Mathf.RoundToInt(GlobalCfg.instance.questDifficulty / 2) * 3)) / 2;
            } else {
                LevelCfg.instance.addLevel = GameManager.instance.stage * 6 + (GameManager.instance.world - 1) * 30 + Mathf.RoundToInt(GlobalCfg.instance.questDifficulty / 2) * 3;
            }
        }

        WhiteFlash(0.8f);

        blackTransitionUI.enabled = false;
        frameResult.SetActive(true);

        // Resting x of the bonus label. Each bonus below snaps the label 5 units right and slides
        // it back here in 0.1 seconds.
        float xInitBonus = txtBonus.transform.position.x;

        yield return new WaitForSeconds(0.5f);

        // Counts the displayed time from its current value to ScoreManager.time over one second.
        // On a loss the target is 0.
        DG.Tweening.DOTween.To(()=> timeValue, x=> timeValue = x, ScoreManager.instance.time, 1f).SetEase(DG.Tweening.Ease.Linear);
        
        yield return new WaitForSeconds(1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"),0);
        txtBonus.enabled = true;

        if (GameManager.instance.isWin)
        {
            // The time bonus is 600 minus the run time in seconds. A 420-second run shows +180,
            // and a run longer than 600 gives a negative amount.
            txtBonus.text = "+" + (600 - ScoreManager.instance.time);
        }
        else
        {
            txtBonus.text = "+0";
        }

        txtBonus.transform.DOMoveX(xInitBonus + 5, 0);
        txtBonus.transform.DOMoveX(xInitBonus, 0.1f);

        MainCamera.instance.CamShakePreset(false,"HitShake");

        WhiteFlash(0.2f);

        if (GameManager.instance.isWin)
        {
            // On a win the reward counter runs to 500. On a loss it stays at 0, and Update keeps
            // showing "-" because the time is 0.
            DG.Tweening.DOTween.To(()=> bossRewardvalue, x=> bossRewardvalue = x, 500, 1f).SetEase(DG.Tweening.Ease.Linear);
        }
        else
        {
            DG.Tweening.DOTween.To(()=> bossRewardvalue, x=> bossRewardvalue = x, 0, 1f).SetEase(DG.Tweening.Ease.Linear);
        }

        if (GameManager.instance.isWin)
        {
            // The bonus goes into both the run score and the per-world score. The world rank
            // thresholds are compared against the per-world score later.
            ScoreManager.instance.AddScore(600 - ScoreManager.instance.time);
            ScoreManager.instance.AddScoreWorld(600 - ScoreManager.instance.time);
        }

        yield return new WaitForSeconds(0.1f);
        // Each bonus refreshes the score label 0.1 seconds after it is added, in step with the
        // bonus pop.
        txtScore.text = ScoreManager.instance.GetScore().ToString();

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"),0);
        if (GameManager.instance.isWin)
        {
            txtBonus.text = "+500";
        }
        else
        {
            txtBonus.text = "+0";
        }
        txtBonus.transform.DOMoveX(xInitBonus + 5, 0);
        txtBonus.transform.DOMoveX(xInitBonus, 0.1f);

        WhiteFlash(0.2f);
        MainCamera.instance.CamShakePreset(false,"HitShake");

        // The demon counter counts up while the boss reward bonus is shown, so each counter
        // animates one step ahead of its bonus.
        DG.Tweening.DOTween.To(()=> demonsKilledValue, x=> demonsKilledValue = x, ScoreManager.instance.demonsKilled, 1f).SetEase(DG.Tweening.Ease.Linear);
        if (GameManager.instance.isWin)
        {
            ScoreManager.instance.AddScore(500);
            ScoreManager.instance.AddScoreWorld(500);
        }
        else
        {
            ScoreManager.instance.AddScore(0);
        }

        yield return new WaitForSeconds(0.1f);
        txtScore.text = ScoreManager.instance.GetScore().ToString();

        yield return new WaitForSeconds(0.9f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"),0);
        // Four points per demon killed, so 25 kills shows +100.
        txtBonus.text = "+" + (ScoreManager.instance.demonsKilled * 4);
        txtBonus.transform.DOMoveX(xInitBonus + 5, 0);
        txtBonus.transform.DOMoveX(xInitBonus, 0.1f);

        WhiteFlash(0.2f);
        MainCamera.instance.CamShakePreset(false, "HitShake");

        DG.Tweening.DOTween.To(()=> soulValue, x=> soulValue = x, Mathf.FloorToInt(ScoreManager.instance.soulsGathered), 1f).SetEase(DG.Tweening.Ease.Linear);
        // Unlike the boss reward, this bonus and the souls bonus are also added on a loss.
        ScoreManager.instance.AddScore(ScoreManager.instance.demonsKilled * 4);
        ScoreManager.instance.AddScoreWorld(ScoreManager.instance.demonsKilled * 4);

        yield return new WaitForSeconds(0.1f);
        txtScore.text = ScoreManager.instance.GetScore().ToString();

        yield return new WaitForSeconds(0.9f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"),0);
        // Half the souls, rounded down, so 37 souls gives +18. The label then shrinks away 2
        // seconds later.
        txtBonus.text = "+" + (Mathf.FloorToInt(ScoreManager.instance.soulsGathered / 2));
        txtBonus.transform.DOMoveX(xInitBonus + 5, 0);
        txtBonus.transform.DOMoveX(xInitBonus, 0.1f);
        txtBonus.transform.DOScale(0, 0.1f).SetDelay(2f);

        WhiteFlash(0.2f);
        MainCamera.instance.CamShakePreset(false, "HitShake");
        ScoreManager.instance.AddScore(Mathf.FloorToInt(ScoreManager.instance.soulsGathered / 2));
        ScoreManager.instance.AddScoreWorld(Mathf.FloorToInt(ScoreManager.instance.soulsGathered / 2));

        yield return new WaitForSeconds(0.1f);
        txtScore.text = ScoreManager.instance.GetScore().ToString();

        endResult = false;

        // Expo builds skip the rank and the prompt and load Scene_Rank after 2 seconds. Update
        // also ignores input in expo builds.
        if (GlobalCfg.instance.expoBuildRelease) {
            yield return new WaitForSeconds(2f);
            SceneManager.LoadScene("Scene_Rank");
        } else if (GameManager.instance.isWin) {
            // Worlds 1 to 3 rank by world score against three RankWorldCfg thresholds, checked
            // from the top. Reaching index 2 gives rank 3, index 1 gives rank 2, index 0 gives
            // rank 1, and anything lower gives 0.
            if (GameManager.instance.world == 1) {
                if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld1[2] ) {
                    GameManager.instance.rankWorld = 3;
                } else if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld1[1] ) {
                    GameManager.instance.rankWorld = 2;
                } else if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld1[0] ) {
                    GameManager.instance.rankWorld = 1;
                } else {
                    GameManager.instance.rankWorld = 0;
                }
            } else if (GameManager.instance.world == 2) {
                if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld2[2] ) {
                    GameManager.instance.rankWorld = 3;
                } else if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld2[1] ) {
                    GameManager.instance.rankWorld = 2;
                } else if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld2[0] ) {
                    GameManager.instance.rankWorld = 1;
                } else {
                    GameManager.instance.rankWorld = 0;
                }
            } else if (GameManager.instance.world == 3) {
                if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld3[2] ) {
                    GameManager.instance.rankWorld = 3;
                } else if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld3[1] ) {
                    GameManager.instance.rankWorld = 2;
                } else if ( ScoreManager.instance.GetScoreWorld() >= RankWorldCfg.instance.maxWorld3[0] ) {
                    GameManager.instance.rankWorld = 1;
                } else {
                    GameManager.instance.rankWorld = 0;
                }
            } else if (GameManager.instance.world == 4) {
                // World 4 ranks by remaining HP as a share of full HP: at least four fifths gives
                // rank 3, three fifths rank 2, two fifths rank 1. With 100 full HP and 50 left,
                // the result is rank 1.
                if ( HPManager.instance.GetHp() >= HPManager.instance.GetFullHp() * 4f / 5f ) {
                    GameManager.instance.rankWorld = 3;
                } else if ( HPManager.instance.GetHp() >= HPManager.instance.GetFullHp() * 3f / 5f ) {
                    GameManager.instance.rankWorld = 2;
                } else if ( HPManager.instance.GetHp() >= HPManager.instance.GetFullHp() * 2f / 5f ) {
                    GameManager.instance.rankWorld = 1;
                } else {
                    GameManager.instance.rankWorld = 0;
                }

            }

            lblPressAny.SetActive(true);

            yield return new WaitForSeconds(0.3f);
            lblRank.SetActive(true);
            rankRed.SetActive(true);
            rankWhite.SetActive(true);
            // The Animator states are chosen by rank number, so rank 2 plays Rank2 and RankRed2.
            rankWhite.GetComponent<Animator>().Play("Rank"+GameManager.instance.rankWorld.ToString());
            rankRed.GetComponent<Animator>().Play("RankRed"+GameManager.instance.rankWorld.ToString());
            Vector3 yScale = rankWhite.transform.localScale;
            // Same pop as the banner: snap to scale 10, then shrink back to the stored scale in
            // 0.2 seconds.
            rankWhite.transform.DOScale(10, 0f);
            rankWhite.transform.DOScale(yScale, 0.2f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.2f);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"),0);
            WhiteFlash(0.5f);
            MainCamera.instance.CamShakePreset(false, "HitShake");

        } else {
            // A loss shows only the prompt, with no rank.
            lblPressAny.SetActive(true);
        }

        // From here, Update accepts input to leave the screen.
        endResult = true;

        // All three ScoreManager score fields are set to the final total, after every bonus has
        // been added.
        ScoreManager.instance.initScore = ScoreManager.instance.GetScore();
        ScoreManager.instance.targetScore = ScoreManager.instance.GetScore();
        ScoreManager.instance.doTotScore = ScoreManager.instance.GetScore();

        if ( !GlobalCfg.instance.expoBuildRelease ) {
            AchievementCfg.instance.SubmitStats("STA_PlayTime",timeScore);
            AchievementCfg.instance.SubmitStats("STA_RedSoulCol",ScoreManager.instance.soulsGathered);
            // This run's values are added into the running totals, which go into the leaderboard
            // entry below.
            ScoreManager.instance.demonsKilledFull += ScoreManager.instance.demonsKilled;
            ScoreManager.instance.timeFull += ScoreManager.instance.time;
            ScoreManager.instance.soulsGatheredFull += ScoreManager.instance.soulsGathered;

            // Leaderboard detail array: slot 0 is the hero, 1 the level, 2 and 3 HP and full HP, 4
            // to 6 the running totals, 7 the relic index, and slot 8 onward the talents. Unwritten
            // slots stay 0.
            int[] arrParamCharacter = new int[25];
            arrParamCharacter[ 0] =  GlobalCfg.instance.heroSelected;
            arrParamCharacter[ 1] = SaveDataGame.instance.GetLevelExp();
            arrParamCharacter[ 2] = Mathf.FloorToInt(HPManager.instance.GetHp());
            arrParamCharacter[ 3] = Mathf.FloorToInt(HPManager.instance.GetFullHp());
            arrParamCharacter[ 4] = ScoreManager.instance.soulsGatheredFull;
            arrParamCharacter[ 5] = ScoreManager.instance.demonsKilledFull;
            arrParamCharacter[ 6] = ScoreManager.instance.timeFull;
            arrParamCharacter[ 7] = RelicManager.instance.idxRelic;
            for(int idxArrParamCharacter = 8; idxArrParamCharacter < 12; idxArrParamCharacter++) {
                arrParamCharacter[ idxArrParamCharacter] = 0;
            }

            // For each of the first 17 owned talents, the config list is searched by name, and the
            // 1-based config index is written to slot 8 plus the talent's position. A talent with
            // no match leaves its slot at 0, and if names repeat in the config, the last match
            // wins.
            for(int idxTalentfind = 0; idxTalentfind < TalentManager.instance.arrTalentComponent.Count; idxTalentfind++) {
                for(int idxTalentCfg = 0; idxTalentCfg < TalentCfg.instance.totTalent; idxTalentCfg++) {
                    if(idxTalentfind < 17) {
                        if(TalentCfg.instance.nameTalent[idxTalentCfg] == TalentManager.instance.arrTalentName[idxTalentfind]) {
                            arrParamCharacter[idxTalentfind + 8] = idxTalentCfg + 1;
                        }
                    }
                }
            }
            // Assist-mode runs are not sent to the leaderboard.
            if(!GameCfg.instance.assistMode) {
                LeaderboardCfg.instance.UpdateScore( LeaderboardCfg.instance.showingMode, 
                                                     ScoreManager.instance.GetScore(),
                                                     arrParamCharacter
                                                    );
            }
        }
    }

    /// <summary>
    /// Shows the full-screen white overlay at the given alpha and fades it to transparent over one
    /// second.
    /// </summary>
    void WhiteFlash(float flashOpacity)
    {
        whiteFlashUI.enabled = true;
        whiteFlashUI.color = new Color(1f, 1f, 1f, flashOpacity);
        whiteFlashUI.DOFade(0, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        // ScoreManager.time is 0 after a loss, so the time and reward labels show "-". Otherwise
        // they follow their tweens once those leave 0, and 125 seconds prints as 02:05.
        if (ScoreManager.instance.time != 0)
        {
            if (timeValue != 0)
            {
                txtTime.text =  Mathf.FloorToInt(timeValue/60).ToString("00") + ":" + Mathf.FloorToInt(timeValue%60).ToString("00");
            }
        }
        else
        {
            txtTime.text = "-";
        }

        // These labels keep their blank text until the tween moves off 0, so a count of 0 never
        // replaces the blank.
        if (demonsKilledValue != 0)
        {
            txtDemonsKilled.text = Mathf.RoundToInt(demonsKilledValue).ToString();
        }
        if (soulValue != 0)
        {
            txtSouls.text = Mathf.RoundToInt(soulValue).ToString();
        }

        if (ScoreManager.instance.time != 0)
        {
            if (bossRewardvalue != 0)
            {
                txtReward.text = Mathf.RoundToInt(bossRewardvalue).ToString();
            }
        }
        else
        {
            txtReward.text = "-";
        }

        // Each frame the red copy is placed at a random offset from the white banner, between 0.25
        // left or down and 0.05 right or up. This gives a shaking shadow that leans down-left.
        if (GameManager.instance.isWin)
        {
			chapterEndRed.transform.position = new Vector2(Random.Range(chapterEndWhite.transform.position.x - 0.25f, chapterEndWhite.transform.position.x + 0.05f), Random.Range(chapterEndWhite.transform.position.y-0.25f , chapterEndWhite.transform.position.y + 0.05f));
        }
        else
        {
			gameOverRed.transform.position = new Vector2(Random.Range(gameOverWhite.transform.position.x-0.25f, gameOverWhite.transform.position.x+0.05f), Random.Range(gameOverWhite.transform.position.y-0.25f, gameOverWhite.transform.position.y+0.05f));
        }

        // Checked only after the sequence ends, outside expo builds, and before the first accepted
        // press.
        if (endResult && !GlobalCfg.instance.expoBuildRelease && !isSubmited )
        {
            if (Input.anyKey
               || (InputGameManager.instance.action.Submit as OneAxisInputControl) 
               || InputGameManager.instance.action.Submit as OneAxisInputControl
               || InputGameManager.instance.action.Attack as OneAxisInputControl
               || (InputGameManager.instance.action.Submit as OneAxisInputControl).WasPressed
               )
            {
                // Set first, so later frames cannot load a second scene.
                isSubmited = true;
                if (GameManager.instance.isWin)
                {

                    // A win clears the per-run counters and moves to the next world. Worlds below
                    // 4 start at stage 1; otherwise the stage is 5 and marked as the boss stage.
                    ScoreManager.instance.demonsKilled = 0;
                    ScoreManager.instance.time = 0;
                    ScoreManager.instance.soulsGathered = 0;
                    GameManager.instance.world++;
                    if (GameManager.instance.world < 4)
                    {
                        GameManager.instance.stage = 1;
                    }
                    else
                    {
                        GameManager.instance.stage = 5;
                        GameManager.instance.isBossStage = true;
                    }
                    // While the new world is still within the game (4 worlds, or 3 in early
                    // access), the player goes to Scene_Gacha. Past the last world the run is
                    // complete: the completion stat is sent, the power-up and talent managers are
                    // destroyed, and Scene_LevelResult loads.
                    if ( (!GlobalCfg.instance.isEarlyAccess && GameManager.instance.world <= 4) || (GlobalCfg.instance.isEarlyAccess && GameManager.instance.world <= 3) ) 
                    {
                        SceneManager.LoadScene("Scene_Gacha");
                    }
                    else
                    {
                        AchievementCfg.instance.SubmitStats("STA_GamesCompleted",1);
                        if(PowerUpManager.instance != null) {
                            Destroy(PowerUpManager.instance.gameObject);
                        }
                        if(TalentManager.instance != null) {
                            Destroy(TalentManager.instance.gameObject);
                        }
                        SceneManager.LoadScene("Scene_LevelResult");

                    }
                }else {
                    // A loss also destroys GlobalGameManager before leaving for Scene_LevelResult.
                    if(PowerUpManager.instance != null) {
                            Destroy(PowerUpManager.instance.gameObject);
                    }
                    if(TalentManager.instance != null) {
                        Destroy(TalentManager.instance.gameObject);
                    }
                    if(GlobalGameManager.instance != null) {
                        Destroy(GlobalGameManager.instance.gameObject);
                    }
                    SceneManager.LoadScene("Scene_LevelResult");
                    
                }
            }
        }
    }
}
