using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameManager : MonoBehaviour
{
	public static InGameManager instance;

	public DurationObj duration;

	public bool controlEnable = true;
	public bool isPaused;
	public bool isPlayScene;
	public bool isIntroScene;
	public bool outroScene;
	public string sceneName = "";

	//letterbox bars of the scenes
	public GameObject blackScene1;
	public GameObject blackScene2;

	public float durIntroBoss = 3f;
	public float durDeadBoss = 3f;

	void Awake()
	{
		instance = this;
		duration = GetComponent<DurationObj>();
		if (duration == null)
		{
			duration = gameObject.AddComponent<DurationObj>();
		}
	}

	void Start()
	{
		isPaused = false;
		StartCoroutine(SceneIntroBoss());
	}

	//boss stage: the boss shows itself, then its first attack
	IEnumerator SceneIntroBoss()
	{
		//the stage (and its boss) is built in LevelManager.Start
		yield return null;
		if (GameManager.instance == null || !GameManager.instance.isBossStage)
		{
			yield break;
		}

		if (GameManager.instance.world == 1)
		{
			sceneName = "Intro1";
		}
		else if (GameManager.instance.world == 2)
		{
			sceneName = "Intro2";
		}
		else
		{
			sceneName = "IntroGlobal";
		}
		isIntroScene = true;
		isPlayScene = true;
		controlEnable = false;
		if (CharManager.instance != null)
		{
			CharManager.instance.attackEnable = false;
		}
		ScaleBars(110f, 1f);
		ShowSkip(true);

		float t = 0f;
		while (t < durIntroBoss)
		{
			if (!isPaused && InputGameManager.instance.action.Skip.WasPressed)
			{
				duration.AddDuration("PauseDelay", 1f);
				break;
			}
			t += Time.deltaTime;
			yield return null;
		}

		ScaleBars(1f, 2f);
		ShowSkip(false);
		sceneName = "";
		isIntroScene = false;
		isPlayScene = false;
		controlEnable = true;
		if (CharManager.instance != null)
		{
			CharManager.instance.attackEnable = true;
		}
		//Boss1/2/3 chain their attacks through CheckAttack; this is the first call
		if (Boss.instance != null && Boss.instance.myEnemy != null && Boss.instance.myEnemy.tipe >= 1 && Boss.instance.myEnemy.tipe <= 3)
		{
			Boss.instance.CheckAttack();
		}
		//Boss4 times its attacks itself (its "AttackFase" duration, as its later phases start it)
		else if (Boss4.instance != null && Boss4.instance.myEnemy != null)
		{
			Boss4.instance.myEnemy.duration.AddDuration("AttackFase", 2f);
		}
	}

	//the boss is killed: control off, the scene closes, the stage's score, then the world is won
	public IEnumerator SceneDeadBoss()
	{
		controlEnable = false;
		isPlayScene = true;
		outroScene = true;
		if (CharManager.instance != null)
		{
			CharManager.instance.invincible = true;
			CharManager.instance.attackEnable = false;
		}
		if (ScoreManager.instance != null)
		{
			ScoreManager.instance.stopTime = true;
		}
		if (UIManager.instance != null && UIManager.instance.frameHpBoss != null)
		{
			UIManager.instance.frameHpBoss.SetActive(false);
		}
		ScaleBars(110f, 1f);
		if (LevelManager.instance != null)
		{
			LevelManager.instance.WhiteFlash(1f, 1f);
		}

		yield return new WaitForSeconds(durDeadBoss);

		if (ScoreManager.instance != null && HPManager.instance != null)
		{
			ScoreManager.instance.doTotScore = ScoreManager.instance.initScore;
			ScoreManager.instance.AddScore(Mathf.RoundToInt(HPManager.instance.GetHp() / HPManager.instance.GetFullHp() * 150));
			ScoreManager.instance.initScore = ScoreManager.instance.GetScore();
			ScoreManager.instance.targetScore = ScoreManager.instance.GetScore();
		}
		outroScene = false;
		if (CharManager.instance != null)
		{
			CharManager.instance.invincible = false;
		}
		if (GameManager.instance != null)
		{
			GameManager.instance.isWin = true;
			if (GlobalCfg.instance.isChallenge && !ChallengeCfg.instance.questMode)
			{
				SceneManager.LoadScene("Scene_ResultChallenge");
			}
			else if (GameManager.instance.world == 4)
			{
				SceneManager.LoadScene("Scene_Ending");
			}
			else
			{
				GameManager.instance.isBossStage = false;
				SceneManager.LoadScene("Scene_Result");
			}
		}
	}

	void ScaleBars(float scaleY, float dur)
	{
		if (blackScene1 != null)
		{
			blackScene1.transform.DOKill(false);
			blackScene1.transform.DOScaleY(scaleY, dur);
		}
		if (blackScene2 != null)
		{
			blackScene2.transform.DOKill(false);
			blackScene2.transform.DOScaleY(scaleY, dur);
		}
	}

	void ShowSkip(bool show)
	{
		if (UIManager.instance == null || UIManager.instance.framePressSkip == null)
		{
			return;
		}
		UIManager.instance.framePressSkip.SetActive(show);
		if (show && UIManager.instance.skipKeyboard != null && UIManager.instance.skipGamepad != null)
		{
			bool keyboard = InputGameManager.instance.deviceType == "Keyboard";
			UIManager.instance.skipKeyboard.SetActive(keyboard);
			UIManager.instance.skipGamepad.SetActive(!keyboard);
		}
	}
}
