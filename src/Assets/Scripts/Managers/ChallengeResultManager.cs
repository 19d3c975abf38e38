/*
 * Runs the result screen shown at the end of a challenge run. Start fills the fixed labels and
 * launches IntroScene, a timed coroutine that plays the banner, flash, shake and count-up tweens.
 * On a win, IntroScene also computes a rank, updates the saved progress strings, saves, and then
 * submits the run to the leaderboard. FixedUpdate writes the tweened time and life values into
 * text every step and jitters the red banner around the white one. Once IntroScene sets endResult,
 * FixedUpdate waits for a key or submit to tear down the persistent managers and load the next
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using I2.Loc;
using UnityEngine.UI;
using DG.Tweening;

public class ChallengeResultManager : MonoBehaviour
{

	public Text txtTime;
	public Text txtRemainigLife;
	public Text txtScore;
	public Text txtBonus;

	public Text txtBlight;

	public GameObject txtWorld;
	public GameObject txtDifficulty, txtDifficulty2;
	public GameObject gameOverFrame, gameOverWhite, gameOverRed;
	public GameObject chapterEndFrame, chapterEndWhite, chapterEndRed;
	public GameObject frameResult, lblPressAny;

	public Image whiteFlashUI;
	public Image blackTransitionUI;

	/// <summary>
	/// IntroScene tweens timeValue and remainingLifevalue, and FixedUpdate reads them every step to
	/// draw the counters; remainingLife holds the HP target used on a win.
	/// </summary>
	public float timeValue, remainingLife, remainingLifevalue;

	/// <summary>
	/// IntroScene sets endResult only after its last step, so input is ignored until then;
	/// isSubmited keeps the teardown and scene load from running more than once.
	/// </summary>
	public bool endResult,isSubmited;

	public GameObject dustPart1,dustPart2,cloud,lblRank,rankWhite,rankRed;

	/// <summary>
	/// Holds ScoreManager.time, copied before a loss zeroes it; while it is 0, including the whole
	/// intro before the copy, FixedUpdate shows "-" for the time.
	/// </summary>
	public int tempTime;

	// Use this for initialization
	void Start()
	{
		// The dust and cloud effects are switched off when the global particle setting is off.
		if(!GlobalCfg.instance.dustParticle){
			dustPart1.SetActive(false);
			dustPart2.SetActive(false);
			cloud.SetActive(false);
		}

		if(txtBlight!=null){
			txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
		}

		endResult = false;
		ScoreManager.instance.stopTime = true;
		txtTime.text = "";
		txtRemainigLife.text = "";
		txtScore.text = ScoreManager.instance.GetScore().ToString();
		StartCoroutine(IntroScene());

		// txtDifficulty may be left unassigned in the scene, so it is only localized when present.
		if(txtDifficulty!=null){
			txtDifficulty.GetComponent<Localize>().SetTerm("Diff"+ChallengeCfg.instance.difficultySelected);
		}
		 
		txtWorld.GetComponent<Localize> ().SetTerm (ChallengeCfg.instance.challengeTitle);
		txtDifficulty2.GetComponent<Localize> ().SetTerm ("Difficulty");

		// Appends the localized difficulty word and a 1-based level to the title, e.g.
		// difficultySelected 2 produces " ( <Difficulty> 3 )".
		txtWorld.GetComponent<Text> ().text += " ( "+txtDifficulty2.GetComponent<Text>().text+" "+Mathf.FloorToInt(ChallengeCfg.instance.difficultySelected+1)+" )";
	}

	/// <summary>
	/// Paces the whole reveal with WaitForSeconds, so each step starts only after the previous
	/// tween has had time to play.
	/// </summary>
	IEnumerator IntroScene()
	{
		blackTransitionUI.enabled = true;
		yield return new WaitForSeconds(1f);

		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("gameoverTransition"), 0f);

		float yInit;
		Vector2 v;
		// Win and loss play the same banner intro on different objects: the white banner drops 3.5
		// units, snaps to scale 5 and shrinks back to its own scale in 0.2s; yInit keeps its start
		// height for the slide back.
		if(GameManager.instance.isWin){
			chapterEndFrame.SetActive(true);

			v = chapterEndWhite.transform.localScale;
			yInit = chapterEndWhite.transform.position.y;
			chapterEndWhite.transform.position = new Vector2 (chapterEndWhite.transform.position.x, chapterEndWhite.transform.position.y-3.5f);

			chapterEndWhite.transform.DOScale(5f,0f);
			chapterEndWhite.transform.DOScale(v,0.2f);
		}else{
			gameOverFrame.SetActive(true);

			v = gameOverWhite.transform.localScale;
			yInit = gameOverWhite.transform.position.y;
			gameOverWhite.transform.position = new Vector2 (gameOverWhite.transform.position.x, gameOverWhite.transform.position.y-3.5f);

			gameOverWhite.transform.DOScale(5f,0f);
			gameOverWhite.transform.DOScale(v,0.2f);
		}

		yield return new WaitForSeconds(0.2f);

		MainCamera.instance.CamShakePreset(false,"DeadShake");

		if(GameManager.instance.isWin){
			chapterEndRed.SetActive(true);
		}else{
			gameOverRed.SetActive(true);
		}

		yield return new WaitForSeconds(0.5f);

		if(GameManager.instance.isWin){
			chapterEndWhite.transform.DOMoveY(yInit,1f);
		}else{
			gameOverWhite.transform.DOMoveY(yInit,1f);
		}

		yield return new WaitForSeconds(1f);

		// Copied before the loss branch below sets ScoreManager.time to 0, so a loss still shows
		// the real time while the life counter and the leaderboard time both get 0.
		tempTime = ScoreManager.instance.time;

		if(GameManager.instance.isWin){
			SoundManagerScript.instance.PlayVictoryMusic();
			remainingLife = HPManager.instance.GetHp();
		}else{
			SoundManagerScript.instance.PlayGameOverMusic();
			ScoreManager.instance.time = 0;
		}
		WhiteFlash(0.8f);
		blackTransitionUI.enabled = false;

		frameResult.SetActive(true);

		// Read before the bonus label is moved, so it can slide back to this spot.
		float xInitBonus = txtBonus.transform.position.x;

		yield return new WaitForSeconds(0.5f);

		// Counts the time up linearly over 1s toward tempTime; FixedUpdate formats it as mm:ss.
		DOTween.To(()=> timeValue , x=> timeValue = x, tempTime, 1f).SetEase(Ease.Linear); 
		yield return new WaitForSeconds(1f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"), 0f);
		MainCamera.instance.CamShakePreset(false,"HitShake");
		WhiteFlash(0.2f);

		//Remaining HP
		if(GameManager.instance.isWin){
			DOTween.To(()=> remainingLifevalue , x=> remainingLifevalue = x, remainingLife, 1f).SetEase(Ease.Linear); 
		}else{
			// On a loss, life counts toward 0, and because time was zeroed, FixedUpdate shows "-"
			// instead.
			DOTween.To(()=> remainingLifevalue , x=> remainingLifevalue = x, 0, 1f).SetEase(Ease.Linear); 
		}
		yield return new WaitForSeconds(0.1f);

		yield return new WaitForSeconds(0.9f);

		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"), 0f);
		txtBonus.text = "";
		txtBonus.enabled = true;
		// The bonus is the HP ratio times 500, floored, so full HP gives +500; AddScore below uses
		// the same formula.
		txtBonus.text = "+"+Mathf.FloorToInt(HPManager.instance.GetHp()/HPManager.instance.GetFullHp()*500);
		// Jumps 5 units right at once, slides back in 0.1s, then shrinks away after a 2s delay.
		txtBonus.transform.DOMoveX(xInitBonus+5,0f);
		txtBonus.transform.DOMoveX(xInitBonus,0.1f);
		txtBonus.transform.DOScale(0f,0.1f).SetDelay(2f);

		WhiteFlash(0.2f);
		MainCamera.instance.CamShakePreset(false,"HitShake");

		ScoreManager.instance.AddScore(Mathf.FloorToInt(HPManager.instance.GetHp()/HPManager.instance.GetFullHp()*500));
		yield return new WaitForSeconds(0.1f);

		txtScore.text = ScoreManager.instance.GetScore().ToString();

		if(GameManager.instance.isWin){
			// Ranks by HP ratio: 0.75 and up gives 3, 0.6 and up gives 2, 0.25 and up gives 1,
			// anything lower gives 0.
			if (HPManager.instance.GetHp ()/HPManager.instance.GetFullHp ()>=0.75f) {
				GameManager.instance.rankWorld = 3;
			} else if (HPManager.instance.GetHp ()/HPManager.instance.GetFullHp ()>=0.6f) {
				GameManager.instance.rankWorld = 2;
			} else if (HPManager.instance.GetHp ()/HPManager.instance.GetFullHp ()>=0.25) {
				GameManager.instance.rankWorld = 1;
			}else {
				GameManager.instance.rankWorld = 0; 
			}
			// For this challenge, the HP rank is replaced by time limits that grow with
			// difficulty, e.g. world 1 at difficulty 2 allows 32.8, 35.8 and 38.8 for ranks 3, 2
			// and 1; worlds other than 1 to 3 keep the HP rank.
			if (ChallengeCfg.instance.challengeTitle == "Madhell") {
				if (GameManager.instance.world == 1) {
					if (ScoreManager.instance.time <= 24 + ChallengeCfg.instance.difficultySelected*4.4f) {
						GameManager.instance.rankWorld = 3;
					}else if(ScoreManager.instance.time <= 27 + ChallengeCfg.instance.difficultySelected*4.4){
						GameManager.instance.rankWorld = 2;
					}else if(ScoreManager.instance.time <= 30 + ChallengeCfg.instance.difficultySelected*4.4){
						GameManager.instance.rankWorld = 1;
					}else if(ScoreManager.instance.time> 30 + ChallengeCfg.instance.difficultySelected*4.4){
						GameManager.instance.rankWorld = 0;
					}				
				}else if(GameManager.instance.world == 2){
					if (ScoreManager.instance.time <= 34 + ChallengeCfg.instance.difficultySelected*7) {
						GameManager.instance.rankWorld = 3;
					}else if(ScoreManager.instance.time <= 39 + ChallengeCfg.instance.difficultySelected*7){
						GameManager.instance.rankWorld = 2;
					}else if(ScoreManager.instance.time <= 44 + ChallengeCfg.instance.difficultySelected*7){
						GameManager.instance.rankWorld = 1;
					}else if(ScoreManager.instance.time> 44 + ChallengeCfg.instance.difficultySelected*7){
						GameManager.instance.rankWorld = 0;
					}				
				}else if(GameManager.instance.world == 3){
					if (ScoreManager.instance.time <= 26 + ChallengeCfg.instance.difficultySelected*5.2f) {
						GameManager.instance.rankWorld = 3;
					}else if(ScoreManager.instance.time <= 29 + ChallengeCfg.instance.difficultySelected*5.2f){
						GameManager.instance.rankWorld = 2;
					}else if(ScoreManager.instance.time <= 34 + ChallengeCfg.instance.difficultySelected*5.2f){
						GameManager.instance.rankWorld = 1;
					}else if(ScoreManager.instance.time> 34 + ChallengeCfg.instance.difficultySelected*5.2f){
						GameManager.instance.rankWorld = 0;
					}				
				}
			}
			// Each difficultyChallenge entry is a digit string with one char per world; temp is
			// that world's digit plus one, capped at 8, e.g. "120" for world 1 gives 3.
			int temp = System.Int32.Parse(SaveDataGame.instance.gameData.difficultyChallenge[ChallengeCfg.instance.challengeSelected].Substring(ChallengeCfg.instance.worldSelected,1))+1;
			if(temp>8){
				temp = 8;
			}
			// Only clearing the highest unlocked difficulty advances the digit and grants the
			// larger addLevel, 35+(d+1)*5 (d=2 gives 50) against 15+(d+1)*3 (24). Insert then
			// Remove replaces one char: "120" becomes "1320", then "130".
			if(ChallengeCfg.instance.difficultySelected==System.Int32.Parse(SaveDataGame.instance.gameData.difficultyChallenge[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.worldSelected].ToString())){
				LevelCfg.instance.addLevel = 35+(ChallengeCfg.instance.difficultySelected+1)*5;
				SaveDataGame.instance.gameData.difficultyChallenge[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.difficultyChallenge[ChallengeCfg.instance.challengeSelected].Insert(ChallengeCfg.instance.worldSelected,temp.ToString());
				SaveDataGame.instance.gameData.difficultyChallenge[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.difficultyChallenge[ChallengeCfg.instance.challengeSelected].Remove(ChallengeCfg.instance.worldSelected+1,1);
			}else{
				LevelCfg.instance.addLevel = 15+(ChallengeCfg.instance.difficultySelected+1)*3;
			}
			// rankWorld1 to rankWorld3 match worldSelected 0 to 2; each string holds one rank
			// digit per difficulty, and it is overwritten, by the same Insert/Remove replace, only
			// when the new rank is higher.
			if(ChallengeCfg.instance.worldSelected==0){
				if(System.Int32.Parse(SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString())<GameManager.instance.rankWorld){
					SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected].Insert(ChallengeCfg.instance.difficultySelected,GameManager.instance.rankWorld.ToString());
					SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.rankWorld1[ChallengeCfg.instance.challengeSelected].Remove(ChallengeCfg.instance.difficultySelected+1,1);
				}
			}else if(ChallengeCfg.instance.worldSelected==1){
				if(System.Int32.Parse(SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString())<GameManager.instance.rankWorld){
					SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected].Insert(ChallengeCfg.instance.difficultySelected,GameManager.instance.rankWorld.ToString());
					SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.rankWorld2[ChallengeCfg.instance.challengeSelected].Remove(ChallengeCfg.instance.difficultySelected+1,1);
				}
			}else if(ChallengeCfg.instance.worldSelected==2){
				if(System.Int32.Parse(SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected][ChallengeCfg.instance.difficultySelected].ToString())<GameManager.instance.rankWorld){
					SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected].Insert(ChallengeCfg.instance.difficultySelected,GameManager.instance.rankWorld.ToString());
					SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected] = SaveDataGame.instance.gameData.rankWorld3[ChallengeCfg.instance.challengeSelected].Remove(ChallengeCfg.instance.difficultySelected+1,1);
				}
			}
			
			// Progress is saved before the rank is revealed and before the leaderboard call.
			SaveDataGame.instance.SaveGameData();

			lblPressAny.SetActive(true);

			yield return new WaitForSeconds(0.3f);

			lblRank.SetActive(true);
			rankRed.SetActive(true);
			rankWhite.SetActive(true);

			// The animator state names carry the rank, e.g. "Rank3" and "RankRed3".
			rankWhite.GetComponent<Animator>().Play("Rank"+GameManager.instance.rankWorld.ToString());
			rankRed.GetComponent<Animator>().Play("RankRed"+GameManager.instance.rankWorld.ToString());
			Vector3 rankScale = rankWhite.transform.localScale;
			// Makes the rank pop by snapping it to scale 10 and shrinking it to its own scale in
			// 0.2s.
			rankWhite.transform.DOScale(10,0);
			rankWhite.transform.DOScale(rankScale,0.2f).SetEase(Ease.Linear);

			yield return new WaitForSeconds(0.2f);

			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"), 0f);
			WhiteFlash(0.5f);
			MainCamera.instance.CamShakePreset(false,"HitShake");
		}else{
			lblPressAny.SetActive(true);
		}

		// Builds the leaderboard payload: slots 0-7 hold hero, level, HP, full HP, souls, kills,
		// time and relic, and slot 8+i holds the 1-based TalentCfg index whose name matches talent
		// i; slots with no match stay 0.
		int[] datas = new int[20];
		datas[0] = GlobalCfg.instance.heroSelected;
		datas[1] = SaveDataGame.instance.GetLevelExp();
		datas[2] = Mathf.FloorToInt(HPManager.instance.GetHp());
		datas[3] = Mathf.FloorToInt(HPManager.instance.GetFullHp());
		datas[4] = ScoreManager.instance.soulsGathered;
		datas[5] = ScoreManager.instance.demonsKilled;
		// This is 0 after a loss, because IntroScene zeroed the time earlier.
		datas[6] = ScoreManager.instance.time;
		datas[7] = RelicManager.instance.idxRelic;
		for(int x=8; x<12;x+=1){
			datas[x] = 0;
		}

		for(int i=0; i<TalentManager.instance.arrTalentComponent.Count;i+=1){
			for(int o=0; o<TalentCfg.instance.totTalent;o+=1){
				if(TalentCfg.instance.nameTalent[o]==TalentManager.instance.arrTalentName[i]){
					datas[i+8] = o+1;
				}
			} 
		}

		LeaderboardCfg.instance.UpdateScore (LeaderboardCfg.instance.showingMode, ScoreManager.instance.GetScore (), datas);

		// Analytics is optional and only gets the result when its instance exists.
		if (AnalyticsCfg.instance != null) {
			AnalyticsCfg.instance.SendGameOver (ScoreManager.instance.GetScore(), GameManager.instance.rankWorld);
		}

		// Opens the way for FixedUpdate to accept the key press that leaves the screen.
		endResult = true;

	}

	/// <summary>
	/// Each call snaps the overlay's alpha to flashOpacity, then fades it to 0 over 1s.
	/// </summary>
	void WhiteFlash(float flashOpacity)
	{
		whiteFlashUI.enabled = true;
		whiteFlashUI.color = new Color(1f, 1f, 1f, flashOpacity);
		whiteFlashUI.DOFade(0, 1f);
	}

	void FixedUpdate()
	{
		// While timeValue is still 0, the previous text is kept, so the "-" stays until the
		// count-up begins.
		if(tempTime!=0){
			if(timeValue!=0){
				// Splits seconds into minutes and seconds, e.g. 125 becomes "02:05".
				txtTime.text = Mathf.FloorToInt(timeValue/60).ToString("00")+":"+Mathf.FloorToInt(timeValue%60).ToString("00");
			}
		}else{
			txtTime.text = "-";
		}
		// A loss zeroes ScoreManager.time, so life shows "-" in that case.
		if(ScoreManager.instance.time!=0){
			if(remainingLifevalue!=0){
				txtRemainigLife.text = Mathf.RoundToInt(remainingLifevalue).ToString();
			}
		}else{
			txtRemainigLife.text = "-";
		}

		// Each step moves the red banner to a random point from 0.25 left or below to 0.05 right
		// or above the white one, giving a shaking, mostly down-left offset.
		if(GameManager.instance.isWin){
			chapterEndRed.transform.position = new Vector2 (UnityEngine.Random.Range(chapterEndWhite.transform.position.x-0.25f,chapterEndWhite.transform.position.x+0.05f),UnityEngine.Random.Range(chapterEndWhite.transform.position.y-0.25f,chapterEndWhite.transform.position.y+0.05f));
		}else{
			gameOverRed.transform.position = new Vector2 (UnityEngine.Random.Range(gameOverWhite.transform.position.x-0.25f,gameOverWhite.transform.position.x+0.05f),UnityEngine.Random.Range(gameOverWhite.transform.position.y-0.25f,gameOverWhite.transform.position.y+0.05f));
		}

		// After submit, the persistent managers are destroyed. A challenge loss also destroys
		// GameManager and goes back to the challenge scene with menu music. A win goes to the
		// level result, or back to the challenge scene in an expo build.
		if(endResult && !isSubmited){
			if(Input.anyKey || InputGameManager.instance.action.Submit)
			{
				isSubmited = true;

				if(PowerUpManager.instance!=null){
					Destroy(PowerUpManager.instance.gameObject);
				}
				if(TalentManager.instance!=null){
					Destroy(TalentManager.instance.gameObject);
				}
				if(GlobalGameManager.instance!=null){
					Destroy(GlobalGameManager.instance.gameObject);
				}
				if(GlobalCfg.instance.isChallenge && !GameManager.instance.isWin){
					if(GameManager.instance!=null){
						Destroy(GameManager.instance.gameObject);
					}
					if(PowerUpManager.instance!=null){
						Destroy(PowerUpManager.instance.gameObject);
					}
					if(TalentManager.instance!=null){
						Destroy(TalentManager.instance.gameObject);
					}
					if(GlobalGameManager.instance!=null){
						Destroy(GlobalGameManager.instance.gameObject);
					}

					// The sound manager's coroutines are stopped before the menu music starts.
					SoundManagerScript.instance.StopAllCoroutines();
					SoundManagerScript.instance.PlayMainMenuMusic();
					SceneManager.LoadScene("Scene_Challenge");
				}else{
					if(GlobalCfg.instance.expoBuildRelease){
						SceneManager.LoadScene("Scene_Challenge");
					}else{
						SceneManager.LoadScene("Scene_LevelResult");
					}
				}
			}
		}
	}
}
