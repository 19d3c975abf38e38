/*
 * Runs a single enemy, boss, mini-boss or breakable object through its life in a level. Start
 * scales hp, damage, speed and soul drops from the shared config tables, the game cycle, challenge
 * settings and relics, and only then copies hp into fullHp, which every HP bar divides by. GetHit
 * lowers hp and updates the enemy's own bar or the boss bar, and it freezes an ordinary enemy's
 * timers. HitStop, the color methods, CheckHitStop and CheckColorToNormal work as pairs through
 * named timers on the DurationObj, which FixedUpdate polls. Dead grants kill rewards and spawns
 * effects and souls, then either destroys the object or, for unDestroyable mini-bosses, pauses it
 * and runs DeadMiniBoss, which unlocks save flags, opens the arena and destroys the object later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Enemy : MonoBehaviour
{
	/// <summary>
	/// GetHit lowers hp. Start copies hp into fullHp only after all scaling, and every bar divides
	/// by fullHp: for example, hp 50 with fullHp 200 shows 25%.
	/// </summary>
	public float hp;
	public float fullHp;
	public float speed;
	public float maxSpeed;
	/// <summary>
	/// PauseEnemy fills these, and ResumeEnemy writes them back into speed and maxSpeed.
	/// </summary>
	public float tempSpeed;
	public float tempMaxSpeed;
	public float reduceDamagePercent;
	/// <summary>
	/// For ordinary enemies, a tipe from 0 to 14 indexes the EnemyCfg arrays in Start. For bosses
	/// and mini-bosses it picks the per-type branches in Start, BossHit, CheckColorToNormal,
	/// CheckBossMiniBossDead and DeadMiniBoss.
	/// </summary>
	public int tipe;
	public int subtipe;
	public int damage;
	public int damage2;
	public int spawnMiniSoul;
	public int spawnBigSoul;
	public int score;
	public int myID;
	public int idxBoss;
	public int idxGrimoire;
	public int revive;
	/// <summary>
	/// When this is above -1, Start uses this value and newSpawnBigSoul instead of the EnemyCfg
	/// soul counts.
	/// </summary>
	public int newSpawnMiniSoul = -1;
	public int newSpawnBigSoul = -1;
	public GameObject partDestroy;
	/// <summary>
	/// GetHit moves fase from 1 to 2 once, when totFase is at least 2 and hp falls to batasFaseHp
	/// or below. No step past 2 happens in this class.
	/// </summary>
	public int totFase = 1;
	public int fase = 1;
	public bool isStay;
	public bool isDeadBoxColiderSetOn;
	public bool isDefendOnFacing;
	public bool isCannotAttack;
	public bool charging;
	public bool isChasingType;
	public bool isSpawnPU;
	public bool isFlying;
	public bool isColWithSolid;
	public bool isBleeding;
	public bool isWhiteHit;
	public bool isFacingChar;
	public bool isHitFacingChar;
	public bool isSpawnPowerUp;
	public bool isAlwaysMove;
	public  bool isChasing;
	public  bool isDamaging;
	public  bool isStayRollingClaw;
	public  bool isSubtractHPHellbreak;
	public  bool rollingClawable;
	public  bool hellbreakable;
	public bool inPortal;
	public int batasFaseHp;
	public bool canRollingClaw;
	public bool canHellbreak;
	public bool largeEnemy;
	public bool targetedHellbreak;
	public bool attackPlayerInvincible;
	public bool isAttack;
	public bool isKebal;
	public bool isKebalHellbreak;
	public bool isAntiFire;
	public bool isMoving;
	public bool isGetHit;
	public bool isGetHitDisabled;
    public bool isAttackingPose;
	public bool unDestroyable;
	public bool isSoulReleased;
	public bool isEnemyCategory;
	public bool isBoss;
	public bool isBossPart;
	public bool isMiniBoss;
	public bool isBreakableObject;
    public bool	stopMove;
	public bool ignoreArray;
	public bool colorChanged;
	public bool visibleRender;
	public DurationObj duration;
	public float tempSpeedAnim;
	public bool isHitStop;
	public Animator animator;
	public SpriteRenderer myRender;
	public Rigidbody2D myRigidbody;
	public GameObject powerUp;
	public List<string> speakList = new List<string>();
	public Transform centerPoint;
	public Transform topPoint;
	public Transform defendPoint;
	public BoxMiniBossScene boxMiniBoss;
	public float rangeAttack;
	public float rangeChasing;
	//PAUSE
	public bool timePaused;
	public bool objectPaused;
	/// <summary>
	/// Only values above 0 take effect. Start destroys the enemy on every other stage and in any
	/// challenge.
	/// </summary>
	public int isShowOnlyStage = -1;

	public bool isSpeaking;
	/// <summary>
	/// Holds a queue of speakList indices written as digits. Start builds it, and NextDialog
	/// consumes it and refills it when it is empty.
	/// </summary>
	public string speakStr;	
	public GameObject dialogBox;
	public Text textDialog;
	public GameObject btnNextKeyboard;
	public GameObject btnNextGamepad;
	public bool mirrored;
	public bool isShowOnlyMiniBoss;
	public bool deadByHit;

	/// <summary>
	/// Enabled for the white flash and for the tipe 2 boss flash, and disabled again by
	/// CheckColorToNormal.
	/// </summary>
	_2dxFX_ColorRGB fx2d;
	public EnemyBuff myBuff;

	public GameObject otherObjectRed;
	public Text txtHp;
	public GameObject barHp;

	/// <summary>
	/// Expects a DurationObj and a Rigidbody2D on the same object, because later methods call
	/// duration and myRigidbody directly.
	/// </summary>
	void Awake()
	{		
		duration = GetComponent<DurationObj>();
		animator = GetComponent<Animator>();
		myRender = GetComponent<SpriteRenderer>();
		myRigidbody = GetComponent<Rigidbody2D>();
		fx2d = GetComponent<_2dxFX_ColorRGB>();
		myBuff = GetComponent<EnemyBuff>();
	}

    void Start()
    {
		// Any positive setDmgHellbreak turns both flags on for every enemy kind, before the
		// type-specific setup.
		if(RelicManager.instance.setDmgHellbreak > 0){
			isStayRollingClaw = true;
			isSubtractHPHellbreak = true;
		}

		// Falls back to the enemy's own transform, so damage numbers and effects still get a
		// position.
		if(centerPoint == null){
			centerPoint = transform;
		}
		
		// Config scaling covers ordinary enemies only. A tipe outside 0 to 14 keeps its inspector
		// values but still gets the enemyLessHP cut at the end of this block.
		if(!isMiniBoss && !isBoss && !isBreakableObject){
			if(tipe >= 0 && tipe <= 14){
				if(EnemyCfg.instance.hp[tipe] != 0){
					// A zero entry leaves the inspector value in place. Example: config hp 100 at
					// gameCycle 2 gives 100 * (0.5 + 1.0) = 150, and at cycle 1 it gives 100.
					hp = EnemyCfg.instance.hp[tipe] * (0.5f + GlobalCfg.instance.gameCycle * 0.5f);
				}

				if(EnemyCfg.instance.speed[tipe] != 0){
					maxSpeed = EnemyCfg.instance.speed[tipe];
				}
				if(EnemyCfg.instance.damage[tipe] != 0){
					// Damage scales linearly with the cycle, so config 5 at cycle 2 becomes 10.
					damage = EnemyCfg.instance.damage[tipe] * GlobalCfg.instance.gameCycle;
				}
				if(EnemyCfg.instance.score[tipe] != 0){
					score = EnemyCfg.instance.score[tipe];
				}

				// Example at difficulty 4 with hp 150 and damage 10: hp gains 30 to reach 180,
				// maxSpeed gains 4%, and damage gains round(3.2) = 3 to reach 13.
				if(GlobalCfg.instance.isChallenge){
					hp += hp * ChallengeCfg.instance.difficultySelected * 0.05f;
					maxSpeed += maxSpeed * ChallengeCfg.instance.difficultySelected * 0.01f;
					damage += Mathf.RoundToInt(damage * ChallengeCfg.instance.difficultySelected * 0.08f);
				}else if(GlobalCfg.instance.isWeeklyChallenge){
					damage += Mathf.RoundToInt(damage * GameCfg.instance.addMinionDmg);
				}else{
					damage += Mathf.RoundToInt(damage * GameCfg.instance.addMinionDmg);
				}
				hp += hp * GameCfg.instance.addMinionHp;

				if(newSpawnMiniSoul > -1){
					spawnMiniSoul = newSpawnMiniSoul;
					spawnBigSoul = newSpawnBigSoul;
				}else{	
					spawnMiniSoul = EnemyCfg.instance.miniSoul[tipe];
					spawnBigSoul = EnemyCfg.instance.largeSoul[tipe];
				}

				// Example: 3 mini souls become 1. A single mini soul becomes 0, and if the enemy
				// also drops no big soul it is raised back to 1, so one soul still drops.
				if(RelicManager.instance.subtractSoul){
					spawnMiniSoul -= 2;
					if(spawnMiniSoul <= 0){
						spawnMiniSoul = 0;
						if(spawnBigSoul == 0){
							spawnMiniSoul = 1;
						}		
					}
				}
				// Rounding happens after multiplying. For example, 3 souls at 1.5 give 4.5, and
				// Mathf.RoundToInt rounds halves to the even number, giving 4.
				if(RelicManager.instance.multiplySoul > 0 && !isMiniBoss){
					spawnMiniSoul = Mathf.RoundToInt(RelicManager.instance.multiplySoul	* spawnMiniSoul);	
					spawnBigSoul = Mathf.RoundToInt(RelicManager.instance.multiplySoul * spawnBigSoul);	
				}

			}
			hp -= hp * RelicManager.instance.enemyLessHP;			
		}

		// Gives each enemy a distinct id from the level's running counter. The id stays 0 when no
		// LevelManager exists.
		if(LevelManager.instance != null){
			myID = LevelManager.instance.ctrEnemyID;			
			LevelManager.instance.ctrEnemyID++;
		}

		// Enabling and then at once disabling fx2d leaves the tipe 2 boss effect off at start.
		if(isBoss && tipe == 2){
			if(fx2d != null){
				fx2d.enabled = true;
				fx2d.enabled = false;
			}
		}

		if(isStay){
			maxSpeed = 0;
			speed = 0;
		}

		// Boss scaling runs only when the inspector hp is above 10. Worlds 2 and 4 scale the
		// inspector value, and in world 2 only boss parts are scaled. Worlds 1 and 3 replace it.
		if(isBoss && hp > 10){			
			if(GameManager.instance.world == 1){
				hp = Boss1Cfg.instance.hp * (0.5f + GlobalCfg.instance.gameCycle * 0.5f);
			}else if(GameManager.instance.world == 2){
				if(isBossPart){
					hp *= (0.35f + GlobalCfg.instance.gameCycle * 0.5f);
				}
			}else if(GameManager.instance.world == 3){
				// World 3 ignores the inspector hp: for example, 1400 (700 in challenges) at cycle
				// 2 becomes 1400 * 1.5 = 2100.
				hp = (GlobalCfg.instance.isChallenge) ? 700f : 1400;
				hp *= (0.5f + GlobalCfg.instance.gameCycle * 0.5f);
			}else if(GameManager.instance.world == 4){
				hp *= (0.5f + GlobalCfg.instance.gameCycle * 0.5f);
			}
			// decBossMiniHp is a fractional cut, so 0.1 removes 10% of the scaled hp.
			hp = hp - (hp * CharStatsManager.instance.decBossMiniHp);

			// Boss uses these thresholds as phase breakpoints, set as fractions of the scaled hp.
			// Example for tipe 3 with hp 1000: 800, 600, 300, then 0.
			if(isBoss){
				if(tipe == 1){
					Boss.instance.batasHpFase1 = Mathf.RoundToInt(hp * 0.8f);
					Boss.instance.batasHpFase2 = Mathf.RoundToInt(hp * 0.45f);

					Boss.instance.batasHpFase3 = 0;
				}else if(tipe == 3){
					Boss.instance.batasHpFase1 = Mathf.RoundToInt(hp * 0.8f);
					Boss.instance.batasHpFase2 = Mathf.RoundToInt(hp * 0.6f);
					Boss.instance.batasHpFase3 = Mathf.RoundToInt(hp * 0.3f);

					Boss.instance.batasHpFase4 = 0;

					Boss.instance.totFase = 4;
				}else if(tipe == 4){
					Boss.instance.batasHpFase1 = Mathf.RoundToInt(hp * 0.7f);
					Boss.instance.batasHpFase2 = Mathf.RoundToInt(hp * 0.4f);

					Boss.instance.totFase = 2;
				}
			}

			// Dividing each threshold by hp and multiplying by hp * factor scales it by the same
			// factor as hp, so the breakpoints keep their fractions. Example at difficulty 2: the
			// factor is 1.3, so hp 1000 and threshold 800 become 1300 and 1040.
			if(GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Godslayer" && isBoss){
				float addChDmg2 = 1 + ((float)ChallengeCfg.instance.difficultySelected * 0.15f);
				Boss.instance.batasHpFase1 = Mathf.RoundToInt( Boss.instance.batasHpFase1 / hp * (hp * addChDmg2));
				Boss.instance.batasHpFase2 = Mathf.RoundToInt( Boss.instance.batasHpFase2 / hp * (hp * addChDmg2));
				Boss.instance.batasHpFase3 = Mathf.RoundToInt( Boss.instance.batasHpFase3 / hp * (hp * addChDmg2));
				hp *= addChDmg2;

				// The relic multiplies hp and the thresholds alike, so their proportions stay the
				// same.
				if(RelicManager.instance.hpBossDecreasePercent > 0){
					Boss.instance.batasHpFase1 = Mathf.RoundToInt(Boss.instance.batasHpFase1 * RelicManager.instance.hpBossDecreasePercent);
					Boss.instance.batasHpFase2 = Mathf.RoundToInt(Boss.instance.batasHpFase2 * RelicManager.instance.hpBossDecreasePercent);
					Boss.instance.batasHpFase3 = Mathf.RoundToInt(Boss.instance.batasHpFase3 * RelicManager.instance.hpBossDecreasePercent);
					hp *= RelicManager.instance.hpBossDecreasePercent;
				}

				fullHp = hp;

			}else{
				// The non-Godslayer path uses the same proportional scaling with addBossHp. For
				// example, 0.2 gives a factor of 1.2.
				float add2 = 1 + (GameCfg.instance.addBossHp);
				Boss.instance.batasHpFase1 = Mathf.RoundToInt( Boss.instance.batasHpFase1 / hp * (hp * add2));
				Boss.instance.batasHpFase2 = Mathf.RoundToInt( Boss.instance.batasHpFase2 / hp * (hp * add2));
				Boss.instance.batasHpFase3 = Mathf.RoundToInt( Boss.instance.batasHpFase3 / hp * (hp * add2));
				hp *= add2;

				if(RelicManager.instance.hpBossDecreasePercent > 0){
					Boss.instance.batasHpFase1 = Mathf.RoundToInt(Boss.instance.batasHpFase1 * RelicManager.instance.hpBossDecreasePercent);
					Boss.instance.batasHpFase2 = Mathf.RoundToInt(Boss.instance.batasHpFase2 * RelicManager.instance.hpBossDecreasePercent);
					Boss.instance.batasHpFase3 = Mathf.RoundToInt(Boss.instance.batasHpFase3 * RelicManager.instance.hpBossDecreasePercent);
					hp *= RelicManager.instance.hpBossDecreasePercent;
				}

			}
		}

		// Deathrush shrinks certain ordinary types after all other scaling. For example, tipe 11
		// with hp 400 drops to 60. Tipe 13 also loses isSubtractHPHellbreak.
		if(GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Deathrush"){
			if(tipe == 12 || tipe == 14){
				hp = Mathf.RoundToInt(hp * 0.25f);
				fullHp = hp;
			}
			if(tipe == 13){
				hp = Mathf.RoundToInt(hp * 0.35f);
				fullHp = hp;
				isSubtractHPHellbreak = false;
			}
			if(tipe == 11){
				hp = Mathf.RoundToInt(hp * 0.15f);
				fullHp = hp;
			}

		}

		// Set last, so the bars measure against the final hp after every cut.
		fullHp = hp;

		// Appends each index as text. With three lines and an empty start the queue reads "012".
		if(isSpeaking){
			for(int i=0; i<speakList.Count; i++){
				speakStr += (i);
			}
		}

		// The enemy is removed from arrEnemy before Destroy, so the level list holds no entry for
		// it. Destroy is deferred, so the rest of Start still runs this frame.
		if(isShowOnlyMiniBoss){
			if(GameManager.instance.stagePath != "M" || GlobalCfg.instance.isChallenge){
				LevelManager.instance.arrEnemy.Remove(this);
				Destroy(gameObject);
			}
		}

		if(isShowOnlyStage > 0){
			if(isShowOnlyStage != GameManager.instance.stage || GlobalCfg.instance.isChallenge){
				LevelManager.instance.arrEnemy.Remove(this);
				Destroy(gameObject);
			}
		}		
    }

	void Update()
	{
		// When the DelayHellbreak timer ends, the abilities come back on only for enemies flagged
		// as able.
		if(duration.OnEnded("DelayHellbreak")){
			if(hellbreakable){
				canHellbreak = true;
			}
			if(rollingClawable){
				canRollingClaw = true;
			}
		}

		// CheckBossMiniBossDead restarts these timers with 3 on each hit, so a bar frame hides 3
		// seconds after the last hit.
		if(duration.OnEnded("HideBar")){
			UIManager.instance.frameHpBoss.SetActive(false);
		}
		if(duration.OnEnded("HideBar2")){
			UIManager.instance.frameHpBoss2.SetActive(false);
		}

		if(isSpeaking){
			// The prompt range of 4 is smaller than FixedUpdate's dialog range of 4.5, so a line
			// can open before the next-button prompt appears.
			if(Vector2.Distance(transform.position, CharManager.instance.transform.position) <= 4 && !InGameManager.instance.isPlayScene){
				// The buttons are toggled only when the wanted one is inactive, which avoids
				// calling SetActive every frame.
				if(InputGameManager.instance.deviceType == "Gamepad"){
					if(!btnNextGamepad.activeSelf){
						btnNextKeyboard.SetActive(false);
						btnNextGamepad.SetActive(true);
					}
				}else if(InputGameManager.instance.deviceType == "Keyboard"){
					if(!btnNextKeyboard.activeSelf){
						btnNextKeyboard.SetActive(true);
						btnNextGamepad.SetActive(false);
					}
				}

				// Pressing the action button shows the next queued line at once, without waiting
				// for the ShowDialog timer.
				if(InputGameManager.instance.action.Action.WasPressed){
					NextDialog();
				}

			}else{
				if(btnNextGamepad.activeSelf || btnNextKeyboard.activeSelf){
					btnNextKeyboard.SetActive(false);
					btnNextGamepad.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Runs as the OnComplete of the shrink tween in FixedUpdate, hiding the box once it reaches
	/// scale 0.
	/// </summary>
	void FinishScale()
	{
		dialogBox.SetActive(false);
	}

	/// <summary>
	/// Runs after the grow tween, so the new text appears only once the box is full size.
	/// </summary>
	void FinishIn()
	{
		textDialog.gameObject.SetActive(true);
	}

	/// <summary>
	/// Takes the first digit of speakStr, shows the speakList entry at that index as a localization
	/// term, and removes the digit. When the queue runs empty it refills it, so the lines loop. The
	/// 6-second ShowDialog timer stops FixedUpdate from advancing early.
	/// </summary>
	void NextDialog()
	{
		if(speakStr == ""){
			for(int i=0; i<speakList.Count; i++){
				speakStr += i;
			}
		}

		duration.AddDuration("ShowDialog", 6f);
		dialogBox.SetActive(true);

		// DOKill(false) stops running tweens without completing them, so a pending shrink cannot
		// call FinishScale and hide the box that is opening.
		dialogBox.transform.DOKill(false);
		dialogBox.transform.DOScale(0f, 0f);
		dialogBox.transform.DOScale(1f, 0.2f).SetEase(Ease.Linear).OnComplete(()=>{
			FinishIn();
		});
		int ctr = 0;

		textDialog.gameObject.SetActive(false);
		textDialog.GetComponent<I2.Loc.Localize>().SetTerm(speakList[int.Parse(speakStr.Substring(ctr, 1))]);
		// Replace removes every occurrence of that character, not only the first one.
		speakStr = speakStr.Replace(speakStr.Substring(ctr, 1), "");
	}

	void FixedUpdate()
	{
		CheckColorToNormal();
		CheckHitStop();

		// Auto-advance happens only when no line is running and the enemy is not being hit, so
		// each line lasts about 6 seconds unless the action button skips it.
		if(!TimeScaleManager.instance.pauseEnemyTime && isSpeaking){
			if(Vector2.Distance(transform.position, CharManager.instance.transform.position) <= 4.5f && !InGameManager.instance.isPlayScene){
				if(!duration.IsRunning("ShowDialog") && !isGetHit){				
					NextDialog();
				}
			}else{
				// When the character leaves range, the text hides at once and the box shrinks over
				// 0.2 seconds before FinishScale deactivates it.
				if(textDialog.gameObject.activeSelf){
					textDialog.gameObject.SetActive(false);
					duration.StopDuration("ShowDialog");

					dialogBox.transform.DOKill(false);
					dialogBox.transform.DOScale(1f, 0f);
					dialogBox.transform.DOScale(0f, 0.2f).SetEase(Ease.Linear).OnComplete(()=>{FinishScale();

					});
				}
			}	
		}		

		// The check is edge-triggered, so PauseEnemy and ResumeEnemy fire once per change of
		// pauseEnemyTime and not every physics step.
		if(TimeScaleManager.instance.pauseEnemyTime){
			if(!timePaused){
				timePaused = true;
				PauseEnemy();			
			}
		}else if (!TimeScaleManager.instance.pauseEnemyTime) {
			if(timePaused) {
				timePaused = false;
				ResumeEnemy();
			}
		}
	}

	/// <summary>
	/// Freezes animation, movement, rigidbody tweens and every DurationObj timer. An unDestroyable
	/// enemy keeps its animator enabled, at speed 0.
	/// </summary>
	public void PauseEnemy()
	{
		if(animator != null){
			animator.speed = 0;
		}
		
		if(!unDestroyable){
			if(animator != null){
				animator.enabled = false;
			}
		}

		tempSpeed = speed;
		tempMaxSpeed = maxSpeed;
		// Static bodies skip the velocity and constraint changes.
		if(myRigidbody.bodyType != RigidbodyType2D.Static){
			myRigidbody.velocity = new Vector2(0, 0);
			myRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
		}

		myRigidbody.DOPause();
		duration.SetPauseAll();

		// While paused, canHellbreak and canRollingClaw simply equal hellbreakable and
		// rollingClawable.
		if(hellbreakable){
			canHellbreak = true;
		}else{
			canHellbreak = false;
		}

		if(rollingClawable){
			canRollingClaw = true;
		}else{
			canRollingClaw = false;
		}

		objectPaused = true;
	}

	/// <summary>
	/// Sets constraints to FreezeRotation and animator speed to 1 instead of restoring earlier
	/// values, and restores speed and maxSpeed from the saved copies.
	/// </summary>
	public void ResumeEnemy()
	{
		if(animator != null){
			if(!unDestroyable){
				animator.enabled = true;				
			}
			
		}

		speed = tempSpeed;
		maxSpeed = tempMaxSpeed;

		if(animator != null){
			animator.speed = 1;
		}

		if(myRigidbody.bodyType != RigidbodyType2D.Static){
			myRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
			myRigidbody.velocity = new Vector2(0, 0);
		}

		myRigidbody.DOPlay();
		duration.SetResumeAll();
		objectPaused = false;
	}

	/// <summary>
	/// Freezes the animator and starts a HitStop timer that CheckHitStop later ends. A
	/// non-attacking enemy also loses its movement and falls back to idle. isGetHitDisabled turns
	/// the whole method off.
	/// </summary>
	public void HitStop(float dur)
	{
		if(!isGetHitDisabled){
			if(!timePaused){
				if(animator != null){
					// Saving only positive speeds means a stop that begins during another stop
					// does not record 0, which CheckHitStop would then restore.
					if(animator.speed > 0) {
						tempSpeedAnim = animator.speed;
					}		
					if(!isAttack){
						animator.speed = 0;
					}
				}

				// Mini-bosses get a fixed 0.1-second stop, and none while attacking. Other enemies
				// use dur.
				if(isMiniBoss){
					if(!isAttack){						
						duration.AddDuration("HitStop", 0.1f);
						isHitStop = true;
						isGetHit = true;
					}
				}else {
					duration.AddDuration("HitStop", dur);
					isHitStop = true;
					isGetHit = true;
				}
			}

			// The movement stop runs even when enemy time is paused.
			if(myRigidbody.bodyType != RigidbodyType2D.Static){
				if(!isAttack){
					myRigidbody.DOKill(false);
					myRigidbody.velocity = new Vector2(0, 0);
					duration.StopDuration("RunningMoving");
					isMoving = false;
					// The integer overload of Random.Range excludes the upper bound, so this idle
					// time is always 1 second.
					duration.AddDuration("RunningIdle", UnityEngine.Random.Range(1, 2));
				}
			}
		}
	}

	/// <summary>
	/// Ends the stop when the HitStop timer reaches 0. It restores the saved animator speed and
	/// resumes every timer, including those GetHit paused for ordinary enemies.
	/// </summary>
	public void CheckHitStop()
	{
		if(isHitStop){
			if(duration.GetTimeDuration("HitStop") <= 0){
				if(animator != null){
					animator.speed = tempSpeedAnim;
				}

				isHitStop = false;
				isGetHit = false;
				duration.SetResumeAll();
			}
		}
	}

	/// <summary>
	/// A tipe 4 boss part gets a lighter tint instead of pure red. otherObjectRed is tinted along
	/// with the enemy. CheckColorToNormal clears the tint after dur.
	/// </summary>
	public void ColorToRed(float dur)
	{
		if(isBossPart && tipe == 4){
			myRender.color = new Color(1f, 0.5f, 0.5f);
		}else if(myRender != null){
			myRender.color = new Color(1f, 0f, 0f);
		}
		if(otherObjectRed != null){
			otherObjectRed.GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f);
		}
		colorChanged = true;
		duration.AddDuration("ColorToNormal", dur);
	}

	/// <summary>
	/// Relies on the fx2d component for the flash. CheckColorToNormal disables it again when the
	/// timer ends.
	/// </summary>
	public void ColorToWhite(float dur)
	{
		if(fx2d != null){
			fx2d.enabled = true;
		}
		colorChanged = true;
		duration.AddDuration("ColorToNormal", dur);
	}

	/// <summary>
	/// dur is used only by the tipe 1 or lower and tipe 2 branches. All other tipes get a fixed
	/// 0.3-second red or white flash chosen by isWhiteHit.
	/// </summary>
	public void BossHit(float dur)
	{
		if(tipe <= 1){
			Boss1.instance.boss1GetHit.SetActive(true);
			colorChanged = true;
			duration.AddDuration("ColorToNormal", dur);
		}else if(tipe == 2){
			if(fx2d != null){
				fx2d.enabled = true;		
			}

			if(Boss.instance.bossFase == 2) {
				Boss2.instance.bodyBossFase3.SetActive(true);
				Boss2.instance.armorHeadFase3.GetComponent<_2dxFX_ColorRGB>().enabled = true;
			}

			colorChanged = true;
			duration.AddDuration("ColorToNormal", dur);
		}else {
			if(isWhiteHit){
				ColorToWhite(0.3f);
			}else{
				ColorToRed(0.3f);
			}
		}
	}

	/// <summary>
	/// Resets the renderer to plain white tint rather than any earlier color, then undoes the
	/// boss-specific overlays that BossHit turned on.
	/// </summary>
	public void CheckColorToNormal()
	{
		if(colorChanged && duration.GetTimeDuration("ColorToNormal") <= 0){
			if(myRender != null){
				myRender.color = new Color(1f, 1f, 1f);
			}

			if(otherObjectRed != null){
				otherObjectRed.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
			}

			colorChanged= false;
			if(isBoss){
				if(tipe == 1){
					Boss1.instance.boss1GetHit.SetActive(false);
				}else if(tipe == 2){
					if(fx2d != null){
						fx2d.enabled = false;
					}

					if(Boss.instance.bossFase == 2) {
						Boss2.instance.bodyBossFase3.SetActive(false);
						Boss2.instance.armorHeadFase3.GetComponent<_2dxFX_ColorRGB>().enabled = false;
					}
				}
			}else{
				if(fx2d != null){
					fx2d.enabled = false;
				}
			}

		}
	}

	/// <summary>
	/// Applies damage, updates the numbers and bars, checks the phase, and reports to the boss bar
	/// logic. It does not call Dead.
	/// </summary>
	public void GetHit(int damage, float jumpNumberDamage)
	{
		if(textDialog != null){
			// The roll gives 0, 1 or 2, so each reaction term is equally likely. ShowDialog holds
			// it for 3 seconds.
			int randGetHit = UnityEngine.Random.Range(0, 3);
			duration.AddDuration("ShowDialog", 3f);
			if(randGetHit == 0){
				textDialog.GetComponent<I2.Loc.Localize>().SetTerm("Ouuch");
			}else if(randGetHit == 1){
				textDialog.GetComponent<I2.Loc.Localize>().SetTerm("Awww");
			}else if(randGetHit == 2){
				textDialog.GetComponent<I2.Loc.Localize>().SetTerm("Heyyy");
			}
		}

		// Example: damage 10 with reduceDamagePercent 0.25 gives floor(7.5) = 7. Zero or negative
		// damage is left unchanged.
		if(reduceDamagePercent > 0){
			if(damage > 0){
				damage = Mathf.FloorToInt(damage - (damage * reduceDamagePercent));
			}
		}

		// The damage number shows the reduced amount, and only while the enemy is alive and not
		// isKebal.
		if(hp > 0 && !isKebal){
			if(centerPoint != null){
				LevelManager.instance.ShowDamageNumber(centerPoint.position, damage, jumpNumberDamage, true);
			}else{
				LevelManager.instance.ShowDamageNumber(transform.position, damage, jumpNumberDamage, true);
			}
		}

		if(!isKebal){
			hp -= damage;
			// The oneHit relic zeroes hp on any positive hit, whatever the damage.
			if(RelicManager.instance.oneHit && damage > 0){
				hp = 0;
			}
			if(txtHp != null){
				if(hp <= 0){
					txtHp.text = "0%";
					barHp.transform.localScale = new Vector3(0, 1, 1);
				}else{
					// The percentage is rounded up. For example, hp 33 of 200 is 16.5, which shows
					// as 17%.
					txtHp.text = Mathf.CeilToInt((hp / fullHp) * 100f)+"%";
					barHp.transform.localScale = new Vector3((hp / fullHp), 1, 1);
				}
			}
		}

		if(totFase >= 2){
			if(fase==1){
				if(hp <= batasFaseHp){
					fase = 2;
					animator.SetInteger("fase", fase);
				}
			}
		}
		// Runs after hp changes, so the boss phase check and the bars see the new value.
		CheckBossMiniBossDead();

		// A non-attacking ordinary enemy stops, its pending AttackJump is pushed back 1.5 seconds,
		// and all its timers pause unless isGetHitDisabled is set. ColorToNormal and HitStop are
		// kept running so the flash and stop can end, and CheckHitStop's SetResumeAll then
		// releases the rest.
		if(!isAttack){
			if(!isBoss && !isMiniBoss){			
				if(myRigidbody.bodyType != RigidbodyType2D.Static){
					myRigidbody.velocity = new Vector2(0, 0);
				}
				if(duration.IsRunning("AttackJump")){
					duration.AddDuration("AttackJump", 1.5f);
				}
				if(!isGetHitDisabled){
					duration.SetPauseAll();
				}

				duration.SetPause("ColorToNormal", false);
				duration.SetPause("HitStop", false);
			}
		}
	}

	/// <summary>
	/// Boss.CheckFase runs on every boss hit. Bar updates go to the first frame for idxBoss 1 or
	/// lower and to the second frame otherwise.
	/// </summary>
	public void CheckBossMiniBossDead()
	{
		if(isBoss){
			Boss.instance.CheckFase();

			// hp is clamped to 0. Only a main boss, not a part, with no revive left starts the
			// death scene and the boss-specific cleanup.
			if(hp <= 0){
				hp = 0;
				if(!isBossPart && revive <= 0){
					InGameManager.instance.StartCoroutine(InGameManager.instance.SceneDeadBoss());
					if(tipe == 1){
						Boss1.instance.StopAllCoroutines();
						Boss1.instance.bosslaser.SetActive(false);
						Boss1.instance.chargeLaser.SetActive(false);
						Boss1.instance.chargeBullet2.SetActive(false);
					}else if(tipe == 3){
						Boss3.instance.GetComponent<Animator>().Play("DeadDemon");
						Boss3.instance.bulletHalo.SetActive(false);
						Boss3.instance.bigHalo.SetActive(false);
					}

					// Every object tagged BulletEnemy in the scene is destroyed, not only this
					// boss's bullets.
					GameObject[] arrBulletBoss = GameObject.FindGameObjectsWithTag("BulletEnemy");
					foreach(GameObject obj in arrBulletBoss){
						Destroy(obj);
					}	
				}
				if(idxBoss <= 1){					
					UIManager.instance.txtHpBoss.text = "0%";
					UIManager.instance.barHpBoss.transform.localScale = new Vector3(0, 1, 1);					
				}else{					
					UIManager.instance.txtHpBoss2.text = "0%";
					UIManager.instance.barHpBoss2.transform.localScale = new Vector3(0, 1, 1);
				}

			}else{
				if(idxBoss <= 1){
					UIManager.instance.frameHpBoss.SetActive(true);
					UIManager.instance.txtHpBoss.text = Mathf.CeilToInt((hp / fullHp) * 100f)+"%";
					UIManager.instance.barHpBoss.transform.localScale = new Vector3((hp / fullHp), 1, 1);
					// Restarted on each hit, so the frame stays up while hits keep coming.
					duration.AddDuration("HideBar", 3);
				}else{
					UIManager.instance.frameHpBoss2.SetActive(true);
					UIManager.instance.txtHpBoss2.text = Mathf.CeilToInt((hp / fullHp) * 100f)+"%";
					UIManager.instance.barHpBoss2.transform.localScale = new Vector3((hp / fullHp), 1, 1);
					duration.AddDuration("HideBar2", 3);
				}
			}
		}
		// Mini-bosses always show their bar here, with no clamp or death handling. Their death
		// runs through Dead and DeadMiniBoss.
		if(isMiniBoss) {
			if(idxBoss <= 1){
				UIManager.instance.frameHpBoss.SetActive(true);
				UIManager.instance.txtHpBoss.text = Mathf.CeilToInt((hp / fullHp) * 100f)+"%";
				UIManager.instance.barHpBoss.transform.localScale = new Vector3((hp / fullHp), 1, 1);
				duration.AddDuration("HideBar", 3);
			}else{
				UIManager.instance.frameHpBoss2.SetActive(true);
				UIManager.instance.txtHpBoss2.text = Mathf.CeilToInt((hp / fullHp) * 100f)+"%";
				UIManager.instance.barHpBoss2.transform.localScale = new Vector3((hp / fullHp), 1, 1);
				duration.AddDuration("HideBar2", 3);
			}
		}
	}

	/// <summary>
	/// Grants on-kill effects, then either destroys the object or, when unDestroyable, disables it
	/// and runs the mini-boss sequence. deadType only chooses how the blood splat is oriented.
	/// </summary>
	public void Dead(int deadType)
	{
		if(this != null){
			// While the Hug timer runs the character is held. It gets control and visibility back
			// and is moved to where this enemy stood.
			if(duration.IsRunning("Hug")){
				CharManager.instance.platform.isGetHit = false;
				InGameManager.instance.controlEnable = true;
				if(!RelicManager.instance.invisibleChar){
					CharManager.instance.myRender.DOFade(1f, 0f);
				}
				CharManager.instance.transform.position = transform.position;

				if(GlobalCfg.instance.heroSelected == 3){
					Char3Attack char3Script = CharManager.instance.GetComponent<Char3Attack>();
					for(int i=0; i<6; i++){
						if(char3Script.arrBallChar3[i] != null){
							char3Script.arrBallChar3[i].ballAnim.GetComponent<SpriteRenderer>().enabled = true;
						}
					}
				}
			}

			// Talent effects fire before souls and score. Deathshock requires deadByHit.
			if(CharStatsManager.instance.haveTLChaosbomb){
				CharManager.instance.hellbreak.CheckSpecialHellbreak(true, transform);
			}

			if(CharStatsManager.instance.haveTLDeathshock && deadByHit){
				CharManager.instance.ChainLightning(centerPoint, 2);
			}

			if(RelicManager.instance.killIncAttack){
				CharStatsManager.instance.buffTalentAddDmg += 0.01f;
			}
			if(RelicManager.instance.killIncMaxLife){
				HPManager.instance.AddFullHp(1);
				HPManager.instance.RestoreHp(1, false);
			}
			if(RelicManager.instance.killIncLife){
				HPManager.instance.RestoreHp(1, false);
			}

			// partDestroy is moved up to the enemy's parent before ClearChildren and Destroy run,
			// because those act on this enemy's children.
			if(partDestroy != null){
				partDestroy.SetActive(true);
				partDestroy.transform.parent = transform.parent;
			}
			ScoreManager.instance.demonsKilled++;

			// The kill window starts at the first kill. Example: with a limit of 3, three kills
			// inside durTLReapkill heal bnsPercentHpTLReapkill of full HP and reset the count. A
			// window that expires first resets the count to 0.
			if(CharStatsManager.instance.limitEnemyTLReapkill > 0 && !isBreakableObject){
				if(!InGameManager.instance.duration.IsRunning("Reapkill")){
					CharStatsManager.instance.ctrEnemyTLReapkill = 0;
				}

				if(CharStatsManager.instance.ctrEnemyTLReapkill == 0){
					InGameManager.instance.duration.AddDuration("Reapkill", CharStatsManager.instance.durTLReapkill);
				}

				CharStatsManager.instance.ctrEnemyTLReapkill++;

				if(CharStatsManager.instance.ctrEnemyTLReapkill >= CharStatsManager.instance.limitEnemyTLReapkill){
					if(InGameManager.instance.duration.IsRunning("Reapkill")){
						CharStatsManager.instance.ctrEnemyTLReapkill = 0;
						LevelManager.instance.GreenFlashing(1f, 1f);
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("greensoul-consume"));
						HPManager.instance.RestoreHp(CharStatsManager.instance.bnsPercentHpTLReapkill * HPManager.instance.GetFullHp(), false);
					}
				}

			}

			// Mini-bosses skip this block. DeadMiniBoss drops their souls and score. Bosses only
			// play the sound here.
			if(!isMiniBoss){
				if(isSpawnPowerUp && !isBoss){
					if(CharStatsManager.instance.haveTLDarkgreed){
						SoulManager.instance.SpawnSoul(transform.position, 18, 8, false, true);
					}
				}
				if(!isSoulReleased && !isBoss){
					// Example with everyEnemyTLSoulstrike 5: every fifth kill drops one extra mini
					// soul and one extra big soul, and the counter resets.
					if(CharStatsManager.instance.everyEnemyTLSoulstrike > 0){
						CharStatsManager.instance.ctrEnemyTLSoulstrike++;
						if(CharStatsManager.instance.ctrEnemyTLSoulstrike >= CharStatsManager.instance.everyEnemyTLSoulstrike){
							SoulManager.instance.SpawnSoul(transform.position, spawnMiniSoul +1, spawnBigSoul +1, false, true);
							CharStatsManager.instance.ctrEnemyTLSoulstrike = 0;
						}else {
							SoulManager.instance.SpawnSoul(transform.position, spawnMiniSoul, spawnBigSoul, false, true);
						}
					}else {
						if(this != null){
							SoulManager.instance.SpawnSoul(transform.position, spawnMiniSoul, spawnBigSoul, false, true);
						}
					}

					if(ChallengeCfg.instance.timerOn){
						SoulManager.instance.SpawnTimeExtend(transform.position, 1);
					}
				}

				ScoreManager.instance.AddTargetScore(score);


				if(!isBoss){
					if(this != null){					
						if(largeEnemy){
							Multiexplosion();
						}else{
							if(centerPoint != null){
								DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, centerPoint.position, transform.rotation, CharManager.instance.transform.localScale);
							}else{
								DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, transform.position, transform.rotation, CharManager.instance.transform.localScale);
							}
							LevelManager.instance.whiteFlashGame.enabled = true;
							LevelManager.instance.whiteFlashGame.color = new Color(1f, 1f, 1f, 0.03f);
							LevelManager.instance.whiteFlashGame.DOFade(0f, 0.5f).SetAutoKill();
							SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("enemyDead"));
						}
					}
				}else{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("enemyDead"));
				}
			}	

			//BLOOOD ===============================
			if(isBleeding){
				// deadType 0 spawns the splat rotated -90 degrees at unit scale. Other values face
				// it by the character's scale.
				if(deadType == 0){
					BloodSplatPool.Spawn(LevelManager.instance.bloodSplat, transform.position, new Vector3(0, 0, -90), new Vector3(1, 1, 1));
				}else{
					BloodSplatPool.Spawn(LevelManager.instance.bloodSplat, transform.position, new Vector3(0, 0, 0), CharManager.instance.transform.localScale);
				}
			}

			//SPAWN PowerUp		
			if(isSpawnPowerUp){
				// The power-up is moved under the vfx object so it outlives the enemy, and it bobs
				// in an endless yoyo tween only when its type is set.
				PowerUp powerUpScript = powerUp.GetComponent<PowerUp>();
				if(powerUpScript.type != ""){
					powerUp.transform.DOMove(new Vector2(powerUp.transform.position.x, powerUp.transform.position.y + 0.5f), 2).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
				}
				powerUp.transform.parent = LevelManager.instance.vfx.transform;	
				powerUpScript.StartCoroutine(powerUpScript.SetObtainable());
			}


			if(!unDestroyable){
				if(GlobalCfg.instance.heroSelected == 3){
					Char3Attack char3Script = CharManager.instance.GetComponent<Char3Attack>();
					for(int i=0; i<6; i++){
						if(char3Script.arrBallChar3[i] != null){
							// Hero 3 balls stuck to this enemy detonate: index 0 at once and the
							// others staggered by i * 0.15 seconds, so ball 3 goes at 0.45
							// seconds. Each ball is moved to the character's parent so Destroy
							// does not take it.
							if(char3Script.arrBallChar3[i].transform.parent == transform){
								if(i == 0){
									char3Script.arrBallChar3[i].Explode();									
								}else{
									char3Script.arrBallChar3[i].duration.AddDuration("Explode", i * 0.15f);
								}
								char3Script.arrBallChar3[i].stickEnemy = null;
								char3Script.arrBallChar3[i].transform.parent = CharManager.instance.transform.parent;
							}
						}
					}
				}

				// Random.Range(0, 100) yields 0 to 99, so chanceRestoreWeapon 25 gives a 25%
				// chance.
				if(UnityEngine.Random.Range(0, 100) < CharStatsManager.instance.chanceRestoreWeapon){
					WeaponManager.instance.AddAmmo(CharStatsManager.instance.restoreWeapon);
				}

				// Burning effects are moved out and returned to their pool before the children are
				// destroyed.
				if(myBuff != null){	
					if(myBuff.arrFireDps.Count > 0){
						foreach(GameObject obj in myBuff.arrFireDps){
							obj.transform.parent = LevelManager.instance.vfx.transform;
							FireDPSPool.Despawn(obj);	 
						}				
						myBuff.arrFireDps.Clear();
					}
				}
				ClearChildren();
				// Enemies flagged ignoreArray are left out of the level list cleanup.
				if(!ignoreArray){
					LevelManager.instance.arrEnemy.Remove(this);
				}


				if(targetedHellbreak && SaveDataGame.instance.optionData.manualHellbreak && UIManager.instance.hellbreakIcon.activeSelf){
					UIManager.instance.hellbreakIcon.SetActive(false);
				}

				Destroy(gameObject);
			}else{
				if(GlobalCfg.instance.heroSelected == 3){
					Char3Attack char3Script = CharManager.instance.GetComponent<Char3Attack>();
					for(int i=0; i<6; i++){
						if(char3Script.arrBallChar3[i] != null){
							if(char3Script.arrBallChar3[i].transform.parent == transform){
								if(i == 0){
									char3Script.arrBallChar3[i].Explode();									
								}else{
									char3Script.arrBallChar3[i].duration.AddDuration("Explode", i * 0.15f);
								}
								char3Script.arrBallChar3[i].stickEnemy = null;
								char3Script.arrBallChar3[i].transform.parent = CharManager.instance.transform.parent;
							}
						}
					}
				}

				if(myBuff != null){	
					if(myBuff.arrFireDps.Count > 0){
						foreach(GameObject obj in myBuff.arrFireDps){
							obj.transform.parent = LevelManager.instance.vfx.transform;
							FireDPSPool.Despawn(obj);	 
						}				
						myBuff.arrFireDps.Clear();
					}
				}
				if(!isDeadBoxColiderSetOn){
					if(GetComponent<BoxCollider2D>() != null){
						GetComponent<BoxCollider2D>().enabled = false;
					}
				}
				if(isMiniBoss){
					if(idxBoss <= 1){
						UIManager.instance.frameHpBoss.SetActive(false);
					}else{					
						UIManager.instance.frameHpBoss2.SetActive(false);
					}
					PauseEnemy();
					StartCoroutine(DeadMiniBoss());
				}
			}
		}
	}

	/// <summary>
	/// Spawns three explosions, each offset up to 1 unit on each axis from the center, with a faint
	/// white flash for each.
	/// </summary>
	public void Multiexplosion()
	{
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("enemyDead"));
		for(int i=0; i<3; i++){
			if(centerPoint != null){
				DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, new Vector2(centerPoint.position.x + UnityEngine.Random.Range(-1f,1f), centerPoint.position.y + UnityEngine.Random.Range(-1f,1f)), transform.rotation, CharManager.instance.transform.localScale);
			}else{
				DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, new Vector2(transform.position.x + UnityEngine.Random.Range(-1f,1f), transform.position.y + UnityEngine.Random.Range(-1f,1f)), transform.rotation, CharManager.instance.transform.localScale);				
			}
			LevelManager.instance.whiteFlashGame.enabled = true;
			LevelManager.instance.whiteFlashGame.color = new Color(1f, 1f, 1f, 0.03f);
			LevelManager.instance.whiteFlashGame.DOFade(0f, 0.5f).SetAutoKill();
		}
	}

	/// <summary>
	/// Unlocks save flags for the mini-boss type, plays a staged explosion, drops rewards, releases
	/// the arena held by boxMiniBoss, and finally repeats Dead's cleanup and destroys the object.
	/// </summary>
	public IEnumerator DeadMiniBoss()
	{
		bool unlockGrimoire = false;
		int idxGrim = -1;
		bool unlockChallenge = false;

		if(GlobalCfg.instance.heroSelected == 3){
			Char3Attack char3Script = CharManager.instance.GetComponent<Char3Attack>();
			for(int i=0; i<6; i++){
				if(char3Script.arrBallChar3[i] != null){
					if(char3Script.arrBallChar3[i].transform.parent == transform){
						if(i == 0){
							char3Script.arrBallChar3[i].Explode();									
						}else{
							char3Script.arrBallChar3[i].duration.AddDuration("Explode", i * 0.15f);
						}
						char3Script.arrBallChar3[i].stickEnemy = null;
						char3Script.arrBallChar3[i].transform.parent = CharManager.instance.transform.parent;
					}
				}
			}
		}

		// Each tipe unlocks its own achievement outside challenges, marks one grimoire slot if it
		// is still '0', and marks this world's challenge if it is still '0'.
		if(tipe == 1){
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_MiniBossW1-1");
			}
			if(SaveDataGame.instance.gameData.grimmoire[5] == '0'){
				idxGrim = 5;	
			}

			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}else if(tipe == 2) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_DeadFire");
			}
			if(SaveDataGame.instance.gameData.grimmoire[6] == '0'){
				idxGrim = 6;
			}

			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}else if(tipe == 3) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_Brood");
			}
			if(SaveDataGame.instance.gameData.grimmoire[13] == '0'){
				idxGrim = 13;
			}

			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}if(tipe == 4) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_MiniBossW2-2");
			}
			if(SaveDataGame.instance.gameData.grimmoire[15] == '0'){
				idxGrim = 15;
			}
			
			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}else if(tipe == 6) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_MiniBossW3-1");
			}
			if(SaveDataGame.instance.gameData.grimmoire[20] == '0'){
				idxGrim = 20;	
			}
			
			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}else if(tipe == 7) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_MiniBossW2-3");
			}
			if(SaveDataGame.instance.gameData.grimmoire[23] == '0'){
				idxGrim = 23;
			}
			
			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}else if(tipe == 8) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_MiniBossW1-3");
			}
			if(SaveDataGame.instance.gameData.grimmoire[22] == '0'){
				idxGrim = 22;
			}
			
			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}else if(tipe == 9) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_MiniBossW3-2");
			}
			if(SaveDataGame.instance.gameData.grimmoire[24] == '0'){
				idxGrim = 24;
			}
			
			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}if(tipe == 10) {
			if(!GlobalCfg.instance.isChallenge){
				AchievementCfg.instance.UnlockAchievement("ACH_MiniBossW3-3");
			}

			if(SaveDataGame.instance.gameData.grimmoire[25] == '0'){
				idxGrim = 25;
			}
			
			if(SaveDataGame.instance.gameData.unlockChallenge[GameManager.instance.world - 1] == '0'){
				unlockChallenge = true;
			}
		}

		// The save strings are flag arrays of '0' and '1'. The slot is replaced with "1", and
		// notification slot 1 is raised for grimoires.
		if(idxGrim != -1){
			SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Remove(idxGrim, 1);
			SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Insert(idxGrim, "1");
			SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
			SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "1");

			unlockGrimoire = true;
		}

		// The challenge index is world - 1, so world 2 uses index 1. Notification slot 0 is
		// raised.
		if(unlockChallenge){
			SaveDataGame.instance.gameData.unlockChallenge =  SaveDataGame.instance.gameData.unlockChallenge.Remove(GameManager.instance.world - 1, 1);
			SaveDataGame.instance.gameData.unlockChallenge =  SaveDataGame.instance.gameData.unlockChallenge.Insert(GameManager.instance.world - 1, "1");
			SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(0, 1);
			SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(0, "1");

			unlockGrimoire = true;
		}

		// The flag is shared by both unlocks, so the game saves only when something changed.
		if(unlockGrimoire){
			SaveDataGame.instance.SaveGameData();
		}

		// Seven bursts 0.2 seconds apart give about 1.4 seconds of explosions before the final
		// blast. WaitForSeconds uses scaled time, so PauseEnemy does not hold it.
		for(int i=0; i<7; i++){
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("door"));

			DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, new Vector2(transform.position.x + UnityEngine.Random.Range(-1f,1f), transform.position.y + UnityEngine.Random.Range(-1f,1f)), transform.rotation, CharManager.instance.transform.localScale);
			LevelManager.instance.whiteFlashGame.enabled = true;
			LevelManager.instance.whiteFlashGame.color = new Color(1f, 1f, 1f, 0.03f);
			LevelManager.instance.whiteFlashGame.DOFade(0f, 0.5f).SetAutoKill();


			MainCamera.instance.CamShakePreset(false, "MiniExplode");
			InputGameManager.instance.VibrateGamepad(0.3f, 0.81f, 0.0f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.2f);
		}

		// The shockwave snaps to scale 0.01, then grows to 2 over 1 second while fading from 0.6
		// to 0 over 0.5 seconds.
		LevelManager.instance.shockwaveRenderer.DOFade(0.6f, 0f);
		LevelManager.instance.shockwave.transform.position = new Vector2(transform.position.x, transform.position.y);
		LevelManager.instance.shockwave.transform.DOScale(0.01f, 0f);
		LevelManager.instance.shockwave.transform.DOScale(2f, 1f);
		LevelManager.instance.shockwaveRenderer.DOFade(0f, 0.5f);
		DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, new Vector2(transform.position.x, transform.position.y), transform.rotation, CharManager.instance.transform.localScale);

		MainCamera.instance.CamShakePreset(false, "Explosion");

		InputGameManager.instance.VibrateGamepad(0.3f, 0.81f, 0.0f, 0.0f, 0.0f);

		LevelManager.instance.whiteFlashGame.enabled = true;
		LevelManager.instance.whiteFlashGame.color = new Color(1f, 1f, 1f, 0.5f);
		LevelManager.instance.whiteFlashGame.DOFade(0f, 0.5f).SetAutoKill();

		// tipe 5 passes its green soul count in the first argument. Every other tipe passes it in
		// the second.
		if(tipe == 5){
			SoulManager.instance.SpawnGreenSoul(transform.position, 1, 0);
		}else{
			SoulManager.instance.SpawnGreenSoul(transform.position, 0, 1);
		}

		// Soul counts are rounded up after the multiplier. For example, 3 at 1.5 gives 5.
		SoulManager.instance.SpawnSoul(transform.position, Mathf.CeilToInt(spawnMiniSoul * CharStatsManager.instance.multiplyMiniBossSoul), Mathf.CeilToInt(spawnBigSoul * CharStatsManager.instance.multiplyMiniBossSoul), false, true);

		if(ChallengeCfg.instance.timerOn){
			SoulManager.instance.SpawnTimeExtend(transform.position, 2);
		}

		ScoreManager.instance.AddTargetScore(score);

		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("enemyDead"));
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ExplodeBoss"));


		// Setting ctrEnemy to maxEnemy and lowering ctrMiniBoss tells the arena box that this
		// fight's quota is met.
		boxMiniBoss.ctrEnemy = boxMiniBoss.maxEnemy;					

		boxMiniBoss.ctrMiniBoss--;

		// In a non-quest challenge only the wave timer stops. Otherwise the arena opens once the
		// last mini-boss in the box is gone.
		if(GlobalCfg.instance.isChallenge && !ChallengeCfg.instance.questMode){
			InGameManager.instance.duration.StopDuration("BattleWaveEnemy");
		}else{
			if(boxMiniBoss.ctrMiniBoss <= 0){
				// The gates slide 6 units apart over 3 seconds and the optional platforms move in
				// the opposite directions. The camera returns to following the character.
				boxMiniBoss.gateBattle1.transform.DOLocalMoveX(boxMiniBoss.gateBattle1.transform.localPosition.x - 6, 3f);
				boxMiniBoss.gateBattle2.transform.DOLocalMoveX(boxMiniBoss.gateBattle2.transform.localPosition.x + 6, 3f);
				if(boxMiniBoss.platform2 != null){
					boxMiniBoss.platform2.transform.DOLocalMoveX(boxMiniBoss.platform2.transform.localPosition.x - 6, 3f);
				}
				if(boxMiniBoss.platform1 != null){
					boxMiniBoss.platform1.transform.DOLocalMoveX(boxMiniBoss.platform1.transform.localPosition.x + 6, 3f);
				}

				boxMiniBoss.isActive = false;
				boxMiniBoss.GetComponent<BoxCollider2D>().enabled = false;

				MainCamera.instance.camFollowChar = true;
				MainCamera.instance.camZoomChar = true;

				if(FMODMusicScript.instance != null)
				{
					FMODMusicScript.instance.ChangeParameter("miniboss", 0, 1, 0);
				}
			}
		}




		if(UnityEngine.Random.Range(0, 100) < CharStatsManager.instance.chanceRestoreWeapon){
			WeaponManager.instance.AddAmmo(CharStatsManager.instance.restoreWeapon);
		}

		if(myBuff.arrFireDps.Count > 0){
			foreach(GameObject obj in myBuff.arrFireDps){
				obj.transform.parent = LevelManager.instance.vfx.transform;
				FireDPSPool.Despawn(obj);	 
			}				
			myBuff.arrFireDps.Clear();
		}

		// The cleanup matches Dead's destroyable path so the mini-boss leaves the same state
		// behind.
		ClearChildren();
		if(!ignoreArray){
			LevelManager.instance.arrEnemy.Remove(this);
		}

		if(targetedHellbreak && SaveDataGame.instance.optionData.manualHellbreak && UIManager.instance.hellbreakIcon.activeSelf){
			UIManager.instance.hellbreakIcon.SetActive(false);
		}

		Destroy(gameObject);

	}

	/// <summary>
	/// Hero 3 balls are handled the same way as in Dead, but only those still active. Every child
	/// is then destroyed.
	/// </summary>
	public void ClearChildren()
	{
		if(GlobalCfg.instance.heroSelected == 3){
			Char3Attack char3Script = CharManager.instance.GetComponent<Char3Attack>();
			for(int i=0; i<6; i++){
				if(char3Script.arrBallChar3[i] != null){
					if(char3Script.arrBallChar3[i].transform.parent == transform && char3Script.arrBallChar3[i].gameObject.activeSelf){
						if(i == 0){
							char3Script.arrBallChar3[i].Explode();									
						}else{
							char3Script.arrBallChar3[i].duration.AddDuration("Explode", i * 0.15f);
						}
						char3Script.arrBallChar3[i].stickEnemy = null;
						char3Script.arrBallChar3[i].transform.parent = CharManager.instance.transform.parent;
					}
				}
			}
		}		

		int ctr = 0;
		// Children are collected into an array before any Destroy call, so the second loop works
		// on a fixed list.
		GameObject[] tempArr = new GameObject[transform.childCount];

		foreach(Transform child in transform){
			tempArr[ctr] = child.gameObject;
			ctr++;
		}

		foreach(GameObject child in tempArr){
			Destroy(child.gameObject);
		}
		// The hellbreak icon hides whenever manual hellbreak is on, whether or not this enemy was
		// targeted.
		if(SaveDataGame.instance.optionData.manualHellbreak && UIManager.instance.hellbreakIcon.activeSelf){
			UIManager.instance.hellbreakIcon.SetActive(false);
		}
	}

	void OnBecameInvisible()
	{
	}

	void OnBecameVisible()
	{
	}

	/// <summary>
	/// The dialog box and keyboard prompt are removed whenever this enemy goes, whether through
	/// Dead, DeadMiniBoss or Start's stage filters.
	/// </summary>
	void OnDestroy()
	{
		if(dialogBox != null){
			Destroy(dialogBox);
		}
		if(btnNextKeyboard != null){
			Destroy(btnNextKeyboard);
		}
	}
}
