using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HPManager : MonoBehaviour
{
	public static HPManager instance;

	float hp;
	float fullHp;

	public float shieldHp;
	public float lastDamage;

	//poison: damage gathered by AddToxin, dealt every toxinTick seconds
	public float toxin;
	public float toxinTick = 0.5f;
	float toxinTimer;

	public bool isDead;
	public float durDeadScene = 2f;

	GameManager runGame;
	BarHp shownBar;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		InitHp();
	}

	void Start()
	{
		UpdateUI(false);
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	//back in a stage after the assist mode's resurrect: full hp again
	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (isDead && scene.name.StartsWith("Scene_InGame"))
		{
			hp = fullHp;
			isDead = false;
		}
	}

	void InitHp()
	{
		int maxHp;
		int hero = GlobalCfg.instance.heroSelected;
		if (hero == 2)
		{
			maxHp = Char2Cfg.instance.maxHp;
		}
		else if (hero == 3)
		{
			maxHp = Char3Cfg.instance.maxHp;
		}
		else if (hero == 4)
		{
			maxHp = Char4Cfg.instance.maxHp;
		}
		else
		{
			maxHp = Char1Cfg.instance.maxHp;
		}

		fullHp = maxHp;
		fullHp -= Mathf.FloorToInt(fullHp * GameCfg.instance.subPlayerHp);
		fullHp -= GameCfg.instance.decMaxHp;
		fullHp = Mathf.RoundToInt(fullHp * RelicManager.instance.multiplyHp);
		if (fullHp < 1f)
		{
			fullHp = 1f;
		}

		hp = fullHp;
		if (RelicManager.instance.startHp > 0)
		{
			hp = Mathf.Min(RelicManager.instance.startHp, fullHp);
		}
		else if (RelicManager.instance.startMultiplyHp > 0f)
		{
			hp = Mathf.Max(1, Mathf.RoundToInt(fullHp * RelicManager.instance.startMultiplyHp));
		}
		isDead = false;
	}

	void Update()
	{
		//a new GameManager is a new run: the hero starts with full hp again
		if (GameManager.instance != null && GameManager.instance != runGame)
		{
			if (!ReferenceEquals(runGame, null))
			{
				InitHp();
				UpdateUI(false);
			}
			runGame = GameManager.instance;
		}
		//a new stage's HUD shows the hp kept from the last stage
		if (BarHp.instance != null && BarHp.instance != shownBar)
		{
			UpdateUI(false);
		}
	}

	void FixedUpdate()
	{
		if (toxin > 0f)
		{
			toxinTimer += Time.fixedDeltaTime;
			if (toxinTimer >= toxinTick)
			{
				toxinTimer = 0f;
				float dmg = toxin;
				toxin = 0f;
				if (hp > 0f)
				{
					SubtractHp(dmg, 0f, false, false);
				}
			}
		}
		else
		{
			toxinTimer = 0f;
		}
	}

	public float GetHp()
	{
		return hp;
	}

	public float GetFullHp()
	{
		return fullHp;
	}

	public void SetHp(float value)
	{
		hp = Mathf.Clamp(value, 0f, fullHp);
		UpdateUI(false);
	}

	public void AddFullHp(int value)
	{
		fullHp += value;
		if (fullHp < 1f)
		{
			fullHp = 1f;
		}
		if (hp > fullHp)
		{
			hp = fullHp;
		}
		UpdateUI(true);
	}

	//reduceHeal: the heal is cut by the quest difficulty (GameCfg.percentHealingValue)
	public void RestoreHp(float amount, bool reduceHeal = true)
	{
		if (amount < 0f)
		{
			amount = 0f;
		}
		if (reduceHeal)
		{
			amount -= amount * GameCfg.instance.percentHealingValue;
		}
		hp = Mathf.Min(hp + amount, fullHp);
		if (hp > 0f)
		{
			isDead = false;
		}
		UpdateUI(true);
	}

	//reduce: part of the damage taken away (0.2 = 20% less); isPrice: hp paid in a shop; tweenBar: the bar slides to its new width
	public void SubtractHp(float amount, float reduce = 0f, bool isPrice = false, bool tweenBar = false)
	{
		float dmg = amount - amount * reduce;
		if (dmg < 0f)
		{
			dmg = 0f;
		}
		if (hp <= 0f && dmg > 0f)
		{
			return;
		}
		lastDamage = dmg;
		hp -= dmg;
		if (hp < 0f)
		{
			hp = 0f;
		}
		if (RelicManager.instance.disableHeal && hp > 0f)
		{
			fullHp = hp;
		}
		UpdateUI(tweenBar);
		if (isPrice && UIManager.instance != null && UIManager.instance.txtHpChar != null)
		{
			UIManager.instance.txtHpChar.transform.DOKill(true);
			UIManager.instance.txtHpChar.transform.DOScale(1.5f, 0f);
			UIManager.instance.txtHpChar.transform.DOScale(1f, 0.2f);
		}
		if (hp <= 0f && !isDead)
		{
			isDead = true;
			StartCoroutine(CharDead());
		}
	}

	public void AddToxin(float damage, int type)
	{
		toxin += damage;
	}

	//hp at 0: the revive that CharManager.GetHit prepared (talent or relic) or the end of the run
	IEnumerator CharDead()
	{
		bool canRevive = CharStatsManager.instance.revivePercent > 0f || CharStatsManager.instance.revivePercent2 > 0f || RelicManager.instance.revive > 0f;
		if (InGameManager.instance != null)
		{
			InGameManager.instance.isPlayScene = true;
			InGameManager.instance.controlEnable = false;
		}
		if (canRevive && CharManager.instance != null)
		{
			if (CharManager.instance.duration != null)
			{
				CharManager.instance.duration.AddDuration("Invincible", durDeadScene + 1f);
			}
			yield return new WaitForSeconds(durDeadScene);
			if (hp <= 0f)
			{
				CharManager.instance.Revive();
			}
			isDead = hp <= 0f;
			yield break;
		}

		if (CharManager.instance != null && CharManager.instance.animator != null)
		{
			CharManager.instance.animator.Play("Dead");
		}
		if (ScoreManager.instance != null)
		{
			ScoreManager.instance.stopTime = true;
		}
		if (GameManager.instance != null)
		{
			GameManager.instance.isWin = false;
		}
		yield return new WaitForSecondsRealtime(durDeadScene);
		Time.timeScale = 1f;
		if (GlobalCfg.instance.isChallenge && !ChallengeCfg.instance.questMode)
		{
			SceneManager.LoadScene("Scene_ResultChallenge");
		}
		else if (GameCfg.instance.assistMode)
		{
			SceneManager.LoadScene("Scene_Resurrect");
		}
		else
		{
			SceneManager.LoadScene("Scene_Result");
		}
	}

	void UpdateUI(bool tween)
	{
		float ratio = fullHp > 0f ? hp / fullHp : 0f;
		shownBar = BarHp.instance;
		if (BarHp.instance != null)
		{
			float width = ratio * BarHp.instance.maxWidth;
			BarHp.instance.transform.DOKill(false);
			if (tween)
			{
				BarHp.instance.transform.DOScaleX(width, 0.3f);
			}
			else
			{
				BarHp.instance.transform.localScale = new Vector3(width, BarHp.instance.transform.localScale.y, BarHp.instance.transform.localScale.z);
			}
		}
		if (UIManager.instance != null)
		{
			if (UIManager.instance.barHp2 != null && BarHp.instance != null)
			{
				Transform bar2 = UIManager.instance.barHp2.transform;
				bar2.DOKill(false);
				bar2.DOScaleX(ratio * BarHp.instance.maxWidth, 0.5f).SetDelay(0.3f);
			}
			if (UIManager.instance.txtHpChar != null)
			{
				UIManager.instance.txtHpChar.text = Mathf.CeilToInt(hp) + "/" + Mathf.CeilToInt(fullHp);
			}
		}
	}
}
