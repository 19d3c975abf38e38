/*
 * Runs a three-phase boss. At start it scales attack damage, every physics step it keeps the boss
 * HP frame and laser sprites lined up, and it plays attack and phase-change sequences as
 * coroutines. Boss.instance holds the shared phase number (bossFase) and the attack order strings
 * (initFase, urutanFase). ChangeAttack writes the next attack digit into urutanFase, and each
 * AttackFase1TypeN coroutine ends by calling Boss.instance.CheckAttack. Laser attacks store a
 * raycast in the hit field, which FixedUpdate reads to rotate and stretch the laser sprites. In
 * phase index 2 the third-phase body wanders between two corner transforms through chained DOTween
 * moves, which the swing attack pauses.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Reads its Enemy component in Start. Start, FixedUpdate and the coroutines use other singletons
/// (Boss, LevelManager, UIManager, MainCamera and more) directly through .instance, so those must
/// exist when they run.
/// </summary>
public class Boss2 : MonoBehaviour
{
	/// <summary>
	/// Singleton reference set in Awake; a second Boss2 in the scene destroys its own GameObject.
	/// </summary>
	public static Boss2 instance;
	/// <summary>
	/// Taken from this GameObject in Start; its isBoss flag gates the two damage formulas.
	/// </summary>
	public Enemy myEnemy;
	public GameObject bullet;
	public GameObject toxicGas;
	/// <summary>
	/// The three phase objects. Phase 1 is destroyed and phase 2 enabled when ChangeFase runs with
	/// bossFase 1. Phase 2 is disabled and phase 3 enabled when it runs with bossFase 2.
	/// </summary>
	public GameObject boss2ObjPhase1;
	public GameObject boss2ObjPhase2;
	public GameObject boss2ObjPhase3;
	public GameObject armorHead;
	public GameObject bodyBoss;
	public GameObject armorHeadFase3;
	public GameObject bodyBossFase3;
	public GameObject bodyEnemyFase3;
	/// <summary>
	/// Moved up 1.2 units when phase 2 begins and down 2.4 when phase 3 begins, so it ends 1.2
	/// below its starting local height. Start applies that net -1.2 directly when the fight opens
	/// in phase index 2.
	/// </summary>
	public Transform ToxicBallSpawner;
	public Transform ToxicGasSpawner;
	/// <summary>
	/// laserTarget is the aim preview and laserBoss the damaging beam; FixedUpdate rotates and
	/// stretches both toward hit.point every physics step.
	/// </summary>
	public GameObject laserTarget;
	public GameObject laserBoss;
	public GameObject chargeLaser;
	public GameObject bossBarrier;
	public GameObject impactLaser;
	/// <summary>
	/// Areas whose CheckColider.colidingChar flag tells ChangeAttack where the player is standing.
	/// </summary>
	public GameObject cekLeft;
	public GameObject cekRight;
	public GameObject cekBody;
	public GameObject cekBot;
	/// <summary>
	/// Pre-placed toxic balls; AttackFase1Type0 reads indices 0 to 3, so the list needs at least
	/// four entries.
	/// </summary>
	public List<GameObject> arrBallToxic = new List<GameObject>();
	/// <summary>
	/// Last attack digit chosen by ChangeAttack, used to alternate picks; the side-contact pick "2"
	/// is never stored here.
	/// </summary>
	public string prevAttack;
	public GameObject chargeBulletHell;
	/// <summary>
	/// Corners of the box the phase-3 body wanders in: x is picked between posLeftTop.x and
	/// posRightTop.x, and y between posRightTop.y and posLeftTop.y.
	/// </summary>
	public Transform posLeftTop;
	public Transform posRightTop;
	public GameObject efMuncrat;
	public Transform centerPoint;
	/// <summary>
	/// Shared by two writers: the laser coroutine stores a radian angle for its raycast, and
	/// FixedUpdate overwrites it with the beam angle in degrees.
	/// </summary>
	public float angleDir;
	public LayerMask lyrPlatform;
	/// <summary>
	/// Last laser raycast result, written by AttackFase1Type1 and read in every FixedUpdate;
	/// hit.point is where the beam ends.
	/// </summary>
	public RaycastHit2D hit;
	/// <summary>
	/// Attack damages computed in Start and copied onto each projectile or hitbox when it is fired.
	/// </summary>
	public int dmgLaser;
	public int dmgMiniBullet;
	public int dmgSlimeBullet;
	public int dmgToxin;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			if (instance != this)
			{
				Destroy(gameObject);
			}
		}
		// Fills the bullet and toxic gas pools with 30 instances each so the attacks can spawn
		// from them.
		BulletBoss2Pool.Preload(bullet, 30);
		SemburBoss2Pool.Preload(toxicGas, 30);
	}

	private void Start()
	{
		myEnemy = GetComponent<Enemy>();
		// Sets both Boss order strings to "0".
		Boss.instance.initFase = "0";
		Boss.instance.urutanFase = Boss.instance.initFase;
		// When the fight opens already in phase index 2, this repeats the setup ChangeFase does
		// for that phase: detach Boss from its parent, lower the spawners, start the wander loop,
		// and move the attack anchors under the phase-3 body.
		if (Boss.instance.bossFase == 2)
		{
			// Reparents Boss to its grandparent, lifting it one level in the hierarchy, then
			// clears its local rotation.
			Boss.instance.transform.parent = Boss.instance.transform.parent.transform.parent;
			Boss.instance.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			ToxicBallSpawner.transform.localPosition = new Vector2(ToxicBallSpawner.transform.localPosition.x, (ToxicBallSpawner.transform.localPosition.y - 1.2f));
			efMuncrat.transform.localPosition = new Vector2(efMuncrat.transform.localPosition.x, (efMuncrat.transform.localPosition.y - 1.2f));
			bossBarrier.SetActive(false);
			boss2ObjPhase3.transform.DOKill();
			// Speed-based tween at 2 units per second to a random point inside the corner box; its
			// OnComplete calls FinishMove, which starts the next leg.
			boss2ObjPhase3.transform.DOMove(new Vector2((posLeftTop.position.x + Random.Range(0f, ((1f * posRightTop.position.x) - posLeftTop.position.x))), (posRightTop.position.y - Random.Range(0f, ((1f * posLeftTop.position.y) - posRightTop.position.y)))), 2, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(delegate
			{
				FinishMove();
			}
			);
			boss2ObjPhase3.GetComponent<Animator>().Play("climb");
			// Reparenting these anchors makes the spawners, lasers and centerPoint follow the
			// wandering phase-3 body.
			ToxicBallSpawner.parent = boss2ObjPhase3.transform;
			efMuncrat.transform.parent = boss2ObjPhase3.transform;
			chargeBulletHell.transform.parent = boss2ObjPhase3.transform;
			chargeLaser.transform.parent = boss2ObjPhase3.transform;
			laserBoss.transform.parent = boss2ObjPhase3.transform;
			laserTarget.transform.parent = boss2ObjPhase3.transform;
			centerPoint.transform.parent = boss2ObjPhase3.transform;
		}

		if ((((GlobalCfg.instance.isChallenge == true)
					&& (myEnemy.isBoss == true)) == true))
		{
			// Challenge mode: damage grows 15% per difficulty step. Example: difficultySelected 2
			// gives 1.3, so the laser does 23 * 1.3 = 29.9, rounded to 30.
			float multiplyDmg = 1f + (ChallengeCfg.instance.difficultySelected * 0.15f);
			dmgLaser = Mathf.RoundToInt(23f * multiplyDmg);
			dmgMiniBullet = Mathf.RoundToInt(15f * multiplyDmg);
			dmgSlimeBullet = Mathf.RoundToInt(15f * multiplyDmg);
			dmgToxin = Mathf.RoundToInt(20f * multiplyDmg);
		}
		else
		{
			if ((((GlobalCfg.instance.isChallenge == false)
						&& (myEnemy.isBoss == true)) == true))
			{
				// Normal mode: base damage plus a rounded per-cycle bonus. Example: addBossDmg 0.1
				// and gameCycle 2 give RoundToInt(2.3) = 2, times 2 = 4, so the laser does 27.
				// Toxin uses base 18 here, against 20 in challenge mode.
				dmgLaser = 23 + (Mathf.RoundToInt(23f * GameCfg.instance.addBossDmg) * GlobalCfg.instance.gameCycle);
				dmgMiniBullet = 15 + (Mathf.RoundToInt(15f * GameCfg.instance.addBossDmg) * GlobalCfg.instance.gameCycle);
				dmgSlimeBullet = 15 + (Mathf.RoundToInt(15f * GameCfg.instance.addBossDmg) * GlobalCfg.instance.gameCycle);
				dmgToxin = 18 + (Mathf.RoundToInt(18f * GameCfg.instance.addBossDmg) * GlobalCfg.instance.gameCycle);
			}
		}

		// Relic bonus applied on top of either formula, or on the inspector values when myEnemy is
		// not a boss. Example: laser 27 with increaseDamageBoss 0.2 adds RoundToInt(5.4) = 5,
		// giving 32.
		dmgLaser = dmgLaser + Mathf.RoundToInt(dmgLaser * RelicManager.instance.increaseDamageBoss);
		dmgMiniBullet = dmgMiniBullet + Mathf.RoundToInt(dmgMiniBullet * RelicManager.instance.increaseDamageBoss);
		dmgSlimeBullet = dmgSlimeBullet + Mathf.RoundToInt(dmgSlimeBullet * RelicManager.instance.increaseDamageBoss);
		dmgToxin = dmgToxin + Mathf.RoundToInt(dmgToxin * RelicManager.instance.increaseDamageBoss);
	}

	/// <summary>
	/// Endless wander loop: kills any running tween on the phase-3 body, then tweens to a new
	/// random point in the corner box and calls itself again on completion. Only a DOKill on this
	/// transform stops the loop.
	/// </summary>
	private void FinishMove()
	{
		boss2ObjPhase3.transform.DOKill();
		boss2ObjPhase3.transform.DOMove(new Vector2((posLeftTop.position.x + Random.Range(0f, ((1f * posRightTop.position.x) - posLeftTop.position.x))), (posRightTop.position.y - Random.Range(0f, ((1f * posLeftTop.position.y) - posRightTop.position.y)))), 2, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(delegate
		{
			FinishMove();
		}
		);
	}

	private void FixedUpdate()
	{
		// Keeps the boss HP frame pinned to the active phase's head or body with a fixed offset
		// per phase; in phase 1 the update is skipped once bodyBoss is gone.
		if (Boss.instance.bossFase == 0)
		{
			UIManager.instance.frameHpBoss.transform.position = new Vector2(armorHead.transform.position.x, (armorHead.transform.position.y + 1.4f));
		}
		else
		{
			if ((((Boss.instance.bossFase == 1)
						&& (bodyBoss != null)) == true))
			{
				UIManager.instance.frameHpBoss.transform.position = new Vector2((bodyBoss.transform.position.x + 3.3f), (bodyBoss.transform.position.y - 4f));
			}
			else
			{
				if (Boss.instance.bossFase == 2)
				{
					UIManager.instance.frameHpBoss.transform.position = new Vector2(armorHeadFase3.transform.position.x, (armorHeadFase3.transform.position.y + 2f));
				}
			}
		}

		// Preview length: the distance from centerPoint to the last raycast hit, divided by a
		// fixed constant to turn it into an x scale.
		float distanceLaser = Vector2.Distance(new Vector2(hit.point.x, hit.point.y), centerPoint.position) / 10.16f;
		// Atan2 gives radians; dividing by PI and multiplying by 180 gives degrees. For example, a
		// hit straight above centerPoint yields 90.
		angleDir = (Mathf.Atan2((hit.point.y - centerPoint.position.y), (hit.point.x - centerPoint.position.x)) / Mathf.PI) * 180f;
		laserTarget.transform.eulerAngles = new Vector3(0f, 0f, angleDir);
		laserTarget.transform.localScale = new Vector2(distanceLaser, transform.localScale.y);
		// The damaging beam uses a different divisor and is turned 3 degrees less than the
		// preview; both copy this object's y scale.
		distanceLaser = Vector2.Distance(new Vector2(hit.point.x, hit.point.y), centerPoint.position) / 8f;
		laserBoss.transform.eulerAngles = new Vector3(0f, 0f, (angleDir - 3f));
		laserBoss.transform.localScale = new Vector2(distanceLaser, transform.localScale.y);
	}

	/// <summary>
	/// Branches on Boss.instance.bossFase as it stands when the coroutine runs: 1 swaps phase 1 for
	/// phase 2, and 2 swaps phase 2 for phase 3. Any other value does nothing after the first wait.
	/// </summary>
	public IEnumerator ChangeFase()
	{
		yield return new WaitForSeconds(0.1f);
		if (Boss.instance.bossFase == 1)
		{
			if (ChallengeCfg.instance.timerOn == true)
			{
				SoulManager.instance.SpawnTimeExtend(myEnemy.centerPoint.position, 3);
			}

			// Eight small explosions, one every 0.1 s, scattered within one unit of the phase-1
			// head, each with sound, flash, shake and rumble.
			for (int i = 0; i <= 7; i++)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("door"));
				DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, new Vector2((armorHead.transform.position.x + Random.Range(-1f, 1f)), (armorHead.transform.position.y + Random.Range(-1f, 1f))), transform.rotation, armorHead.transform.localScale);
				LevelManager.instance.WhiteFlash(0.05f, 0.1f);
				MainCamera.instance.CamShakePreset(false, "MiniExplode");
				InputGameManager.instance.VibrateGamepad(0.3f, 0.81f, 0f, 0f, 0f);
				yield return new WaitForSeconds(0.1f);
			}

			LevelManager.instance.WhiteFlash(1f, 1f);
			MainCamera.instance.CamShakePreset(false, "Explosion");
			InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0f, 0f, 0f);
			// Removes phase 1 and clears the level's enemy list, then registers the phase-2 body
			// as its only enemy.
			Destroy(boss2ObjPhase1);
			LevelManager.instance.arrEnemy.Clear();
			// Picks one of four fixed digit sequences for the next attack order; integer
			// Random.Range excludes 4, so cases 0 to 3 cover every outcome.
			int aCase = Random.Range(0, 4);
			if (aCase == 0)
			{
				Boss.instance.initFase = "0123";
			}
			else
			{
				if (aCase == 1)
				{
					Boss.instance.initFase = "1302";
				}
				else
				{
					if (aCase == 2)
					{
						Boss.instance.initFase = "2130";
					}
					else
					{
						if (aCase == 3)
						{
							Boss.instance.initFase = "3120";
						}
					}
				}
			}

			boss2ObjPhase2.SetActive(true);
			LevelManager.instance.arrEnemy.Clear();
			LevelManager.instance.arrEnemy.Add(bodyBoss.GetComponent<Enemy>());
			// Puts phase 2 in front with SortingOrder 6, drops the barrier, and raises the
			// spawners 1.2 units for the phase-2 body.
			boss2ObjPhase2.GetComponent<Spriter2UnityDX.EntityRenderer>().SortingOrder = 6;
			bossBarrier.SetActive(false);
			ToxicBallSpawner.transform.localPosition = new Vector2(ToxicBallSpawner.transform.localPosition.x, (ToxicBallSpawner.transform.localPosition.y + 1.2f));
			efMuncrat.transform.localPosition = new Vector2(efMuncrat.transform.localPosition.x, (efMuncrat.transform.localPosition.y + 1.2f));
			// HP text reset for the new phase's bar.
			UIManager.instance.txtHpBoss.text = "100%";
		}
		else
		{
			if (Boss.instance.bossFase == 2)
			{
				if (ChallengeCfg.instance.timerOn == true)
				{
					SoulManager.instance.SpawnTimeExtend(myEnemy.centerPoint.position, 3);
				}

				for (int i = 0; i <= 7; i++)
				{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("door"));
					// Explosions scatter twice as far vertically (±2) as horizontally (±1) around
					// the phase-2 body's centre point.
					DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, new Vector2((bodyBoss.GetComponent<Enemy>().centerPoint.transform.position.x + Random.Range(-1f, 1f)), (bodyBoss.GetComponent<Enemy>().centerPoint.transform.position.y + Random.Range(-2f, 2f))), transform.rotation, bodyBoss.transform.localScale);
					LevelManager.instance.WhiteFlash(0.05f, 0.1f);
					MainCamera.instance.CamShakePreset(false, "MiniExplode");
					InputGameManager.instance.VibrateGamepad(0.3f, 0.81f, 0f, 0f, 0f);
					yield return new WaitForSeconds(0.1f);
				}

				LevelManager.instance.WhiteFlash(1f, 1f);
				MainCamera.instance.CamShakePreset(false, "Explosion");
				InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0f, 0f, 0f);
				// Five digit sequences for phase 3, cases 0 to 4.
				int aCase = Random.Range(0, 5);
				if (aCase == 0)
				{
					Boss.instance.initFase = "01234";
				}
				else
				{
					if (aCase == 1)
					{
						Boss.instance.initFase = "13241";
					}
					else
					{
						if (aCase == 2)
						{
							Boss.instance.initFase = "20431";
						}
						else
						{
							if (aCase == 3)
							{
								Boss.instance.initFase = "34201";
							}
							else
							{
								if (aCase == 4)
								{
									Boss.instance.initFase = "43210";
								}
							}
						}
					}
				}

				boss2ObjPhase2.SetActive(false);
				boss2ObjPhase3.SetActive(true);
				boss2ObjPhase3.GetComponent<Spriter2UnityDX.EntityRenderer>().SortingOrder = 6;
				// Same detach, spawner offset and wander setup as the phase-index-2 branch of
				// Start, except that the spawner shift here is -2.4 because phase 2 had added
				// +1.2.
				Boss.instance.transform.parent = Boss.instance.transform.parent.transform.parent;
				Boss.instance.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				ToxicBallSpawner.transform.localPosition = new Vector2(ToxicBallSpawner.transform.localPosition.x, (ToxicBallSpawner.transform.localPosition.y - 2.4f));
				efMuncrat.transform.localPosition = new Vector2(efMuncrat.transform.localPosition.x, (efMuncrat.transform.localPosition.y - 2.4f));
				boss2ObjPhase3.transform.DOKill();
				boss2ObjPhase3.transform.DOMove(new Vector2((posLeftTop.position.x + Random.Range(0f, ((1f * posRightTop.position.x) - posLeftTop.position.x))), (posRightTop.position.y - Random.Range(0f, ((1f * posLeftTop.position.y) - posRightTop.position.y)))), 2, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(delegate
				{
					FinishMove();
				}
				);
				boss2ObjPhase3.GetComponent<Animator>().Play("climb");
				ToxicBallSpawner.parent = boss2ObjPhase3.transform;
				efMuncrat.transform.parent = boss2ObjPhase3.transform;
				chargeBulletHell.transform.parent = boss2ObjPhase3.transform;
				chargeLaser.transform.parent = boss2ObjPhase3.transform;
				laserBoss.transform.parent = boss2ObjPhase3.transform;
				laserTarget.transform.parent = boss2ObjPhase3.transform;
				centerPoint.transform.parent = boss2ObjPhase3.transform;
				// The phase-3 body's Enemy becomes the only entry in the level's enemy list.
				LevelManager.instance.arrEnemy.Clear();
				LevelManager.instance.arrEnemy.Add(bodyEnemyFase3.GetComponent<Enemy>());
				UIManager.instance.txtHpBoss.text = "100%";
			}
		}
	}

	/// <summary>
	/// Fires the four pre-placed toxic balls one after another from ToxicBallSpawner, 0.3 s apart,
	/// then waits 3 s before asking Boss for the next attack.
	/// </summary>
	public IEnumerator AttackFase1Type0()
	{
		// Toggling off and on restarts the splash effect for each shot.
		efMuncrat.SetActive(false);
		efMuncrat.SetActive(true);
		arrBallToxic[0].SetActive(true);
		// Each ball gets the current slime damage and is moved to the spawner as it is shown.
		arrBallToxic[0].GetComponent<ToxicBall>().damage = dmgSlimeBullet;
		arrBallToxic[0].transform.position = ToxicBallSpawner.position;
		MainCamera.instance.CamShakePreset(false, "MiniExplode");
		LevelManager.instance.WhiteFlash(0.05f, 0.5f);
		yield return new WaitForSeconds(0.3f);
		efMuncrat.SetActive(false);
		efMuncrat.SetActive(true);
		arrBallToxic[1].SetActive(true);
		arrBallToxic[1].GetComponent<ToxicBall>().damage = dmgSlimeBullet;
		arrBallToxic[1].transform.position = ToxicBallSpawner.position;
		MainCamera.instance.CamShakePreset(false, "MiniExplode");
		LevelManager.instance.WhiteFlash(0.05f, 0.5f);
		yield return new WaitForSeconds(0.3f);
		efMuncrat.SetActive(false);
		efMuncrat.SetActive(true);
		arrBallToxic[2].SetActive(true);
		arrBallToxic[2].GetComponent<ToxicBall>().damage = dmgSlimeBullet;
		arrBallToxic[2].transform.position = ToxicBallSpawner.position;
		MainCamera.instance.CamShakePreset(false, "MiniExplode");
		LevelManager.instance.WhiteFlash(0.05f, 0.5f);
		yield return new WaitForSeconds(0.3f);
		efMuncrat.SetActive(false);
		efMuncrat.SetActive(true);
		arrBallToxic[3].SetActive(true);
		arrBallToxic[3].GetComponent<ToxicBall>().damage = dmgSlimeBullet;
		arrBallToxic[3].transform.position = ToxicBallSpawner.position;
		MainCamera.instance.CamShakePreset(false, "MiniExplode");
		LevelManager.instance.WhiteFlash(0.05f, 0.5f);
		yield return new WaitForSeconds(3f);
		Boss.instance.CheckAttack();
	}

	/// <summary>
	/// Three aimed laser shots. Each one aims at a point 0.8 above the player, raycasts up to 30
	/// units against lyrPlatform, shows the preview for 0.6 s, then fires the beam and places the
	/// impact effect at the hit point.
	/// </summary>
	public IEnumerator AttackFase1Type1()
	{
		// Radians here; the 0.8 offset is added to the y difference before Atan2.
		angleDir = Mathf.Atan2((CharManager.instance.transform.position.y - centerPoint.position.y + 0.8f), (CharManager.instance.transform.position.x - centerPoint.position.x));
		// The hit found here drives FixedUpdate's beam rotation and length until the next raycast.
		hit = Physics2D.Raycast(centerPoint.position, new Vector3(Mathf.Cos(angleDir), Mathf.Sin(angleDir), 0f), 30f, lyrPlatform);
		yield return new WaitForSeconds(0.1f);
		chargeLaser.SetActive(true);
		MainCamera.instance.CamShakePreset(false, "Boss1Charging");
		laserBoss.SetActive(false);
		laserTarget.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		laserBoss.SetActive(true);
		// Damage is set only on the first shot; the component keeps that value for the other two
		// shots.
		laserBoss.GetComponent<OverlapHitChar>().damage = dmgLaser;
		MainCamera.instance.CamShakePreset(false, "Explosion");
		InputGameManager.instance.VibrateGamepad(0.5f, 0.9f, 0f, 0f, 0f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_laser"));
		LevelManager.instance.WhiteFlash(0.2f, 1f);
		impactLaser.SetActive(true);
		impactLaser.transform.position = hit.point;
		// Runs after the impact effect is moved to hit.point, because the check reads its
		// position.
		CheckImpactLaserBoss2();
		laserTarget.SetActive(false);
		// Turns on the beam's BoxCollider2D once the preview is hidden.
		laserBoss.GetComponent<BoxCollider2D>().enabled = true;
		yield return new WaitForSeconds(0.6f);
		angleDir = Mathf.Atan2((CharManager.instance.transform.position.y - centerPoint.position.y + 0.8f), (CharManager.instance.transform.position.x - centerPoint.position.x));
		hit = Physics2D.Raycast(centerPoint.position, new Vector3(Mathf.Cos(angleDir), Mathf.Sin(angleDir), 0f), 30f, lyrPlatform);
		yield return new WaitForSeconds(0.1f);
		chargeLaser.SetActive(true);
		MainCamera.instance.CamShakePreset(false, "Boss1Charging");
		laserBoss.SetActive(false);
		laserTarget.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		laserBoss.SetActive(true);
		MainCamera.instance.CamShakePreset(false, "Explosion");
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_laser"));
		InputGameManager.instance.VibrateGamepad(0.5f, 0.9f, 0f, 0f, 0f);
		LevelManager.instance.WhiteFlash(0.2f, 1f);
		impactLaser.SetActive(true);
		impactLaser.transform.position = hit.point;
		CheckImpactLaserBoss2();
		laserTarget.SetActive(false);
		laserBoss.GetComponent<BoxCollider2D>().enabled = true;
		yield return new WaitForSeconds(0.6f);
		angleDir = Mathf.Atan2((CharManager.instance.transform.position.y - centerPoint.position.y + 0.8f), (CharManager.instance.transform.position.x - centerPoint.position.x));
		hit = Physics2D.Raycast(centerPoint.position, new Vector3(Mathf.Cos(angleDir), Mathf.Sin(angleDir), 0f), 30f, lyrPlatform);
		yield return new WaitForSeconds(0.1f);
		chargeLaser.SetActive(true);
		MainCamera.instance.CamShakePreset(false, "Boss1Charging");
		laserBoss.SetActive(false);
		laserTarget.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		laserBoss.SetActive(true);
		MainCamera.instance.CamShakePreset(false, "Explosion");
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_laser"));
		InputGameManager.instance.VibrateGamepad(0.5f, 0.9f, 0f, 0f, 0f);
		LevelManager.instance.WhiteFlash(0.2f, 1f);
		impactLaser.SetActive(true);
		impactLaser.transform.position = hit.point;
		CheckImpactLaserBoss2();
		laserTarget.SetActive(false);
		laserBoss.GetComponent<BoxCollider2D>().enabled = true;
		yield return new WaitForSeconds(0.5f);
		// The charge effect is hidden only after the third shot.
		chargeLaser.SetActive(false);
		yield return new WaitForSeconds(1f);
		Boss.instance.CheckAttack();
	}

	/// <summary>
	/// Rotates the impact effect by where it landed, tested in order: y at or below -1 gives 0°;
	/// otherwise x at or below 101 gives 270°, x at or above 115 gives 90°, and anything else gives
	/// 180°. Example: a hit at (100, 3) gets 270°.
	/// </summary>
	public void CheckImpactLaserBoss2()
	{
		if (impactLaser.transform.position.y <= -1f)
		{
			impactLaser.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
		else
		{
			if (impactLaser.transform.position.x <= 101f)
			{
				impactLaser.transform.eulerAngles = new Vector3(0f, 0f, 270f);
			}
			else
			{
				if (impactLaser.transform.position.x >= 115f)
				{
					impactLaser.transform.eulerAngles = new Vector3(0f, 0f, 90f);
				}
				else
				{
					impactLaser.transform.eulerAngles = new Vector3(0f, 0f, 180f);
				}
			}
		}
	}

	/// <summary>
	/// Swing toward the player's side. It reads the active phase object's position; in phase index
	/// 2 it also stops the wander tween, so the body holds still during the swing.
	/// </summary>
	public IEnumerator AttackFase1Type2()
	{
		Vector3 phasePosition = new Vector3(0f, 0f, 0f);
		if (Boss.instance.bossFase == 0)
		{
			phasePosition = boss2ObjPhase1.transform.position;
		}
		else
		{
			if (Boss.instance.bossFase == 1)
			{
				phasePosition = boss2ObjPhase2.transform.position;
			}
			else
			{
				if (Boss.instance.bossFase == 2)
				{
					phasePosition = boss2ObjPhase3.transform.position;
					boss2ObjPhase3.transform.DOKill();
				}
			}
		}

		// If the boss is to the right of the player it plays swingL; otherwise, equal x included,
		// it plays swingR.
		if (phasePosition.x > CharManager.instance.transform.position.x)
		{
			if (Boss.instance.bossFase == 0)
			{
				boss2ObjPhase1.GetComponent<Animator>().Play("swingL");
			}
			else
			{
				if (Boss.instance.bossFase == 1)
				{
					boss2ObjPhase2.GetComponent<Animator>().Play("swingL");
				}
				else
				{
					if (Boss.instance.bossFase == 2)
					{
						boss2ObjPhase3.GetComponent<Animator>().Play("swingL");
					}
				}
			}
		}
		else
		{
			if (Boss.instance.bossFase == 0)
			{
				boss2ObjPhase1.GetComponent<Animator>().Play("swingR");
			}
			else
			{
				if (Boss.instance.bossFase == 1)
				{
					boss2ObjPhase2.GetComponent<Animator>().Play("swingR");
				}
				else
				{
					if (Boss.instance.bossFase == 2)
					{
						boss2ObjPhase3.GetComponent<Animator>().Play("swingR");
					}
				}
			}
		}

		yield return new WaitForSeconds(1.5f);
		// CheckAttack runs before the wander restarts; in phase index 2 the body then starts a new
		// random leg with the climb animation.
		Boss.instance.CheckAttack();

		if (Boss.instance.bossFase == 2)
		{
			boss2ObjPhase3.transform.DOKill();
			boss2ObjPhase3.transform.DOMove(new Vector2((posLeftTop.position.x + Random.Range(0f, ((1f * posRightTop.position.x) - posLeftTop.position.x))), (posRightTop.position.y - Random.Range(0f, ((1f * posLeftTop.position.y) - posRightTop.position.y)))), 2, false).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(delegate
			{
				FinishMove();
			}
			);
			boss2ObjPhase3.GetComponent<Animator>().Play("climb");
		}
	}

	/// <summary>
	/// Bullet ring: after a 1.5 s charge it fires three volleys 0.8 s apart, each with twelve
	/// bullets from centerPoint, 36 bullets in all.
	/// </summary>
	public IEnumerator AttackFase1Type3()
	{
		chargeBulletHell.SetActive(true);
		MainCamera.instance.CamShakePreset(false, "Boss1Charging");
		InputGameManager.instance.VibrateGamepad(0.1f, 0.3f, 1f, 0f, 0f);
		yield return new WaitForSeconds(1.5f);
		MainCamera.instance.CamShakePreset(false, "HitShake");
		InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0f, 0f, 0f);
		LevelManager.instance.WhiteFlash(0.1f, 0.5f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
		// Four directions 90° apart, each a fan at -10, 0 and +10 degrees: -10, 0, 10, 80, 90, 100
		// and so on. The spawn angle is also written to each bullet's local rotation.
		for (int i = 0; i < 4; i++)
		{
			GameObject a = BulletBoss2Pool.Spawn(bullet, centerPoint.position, ((i * 90) - 10)
					, 1);
			a.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			a.transform.localEulerAngles = new Vector3(0f, 0f, ((i * 90) - 10));
			GameObject b = BulletBoss2Pool.Spawn(bullet, centerPoint.position, (i * 90), 1);
			b.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			b.transform.localEulerAngles = new Vector3(0f, 0f, (i * 90));
			GameObject c = BulletBoss2Pool.Spawn(bullet, centerPoint.position, ((i * 90) + 10)
					, 1);
			c.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			c.transform.localEulerAngles = new Vector3(0f, 0f, ((i * 90) + 10));
		}

		yield return new WaitForSeconds(0.8f);
		MainCamera.instance.CamShakePreset(false, "HitShake");
		InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0f, 0f, 0f);
		LevelManager.instance.WhiteFlash(0.1f, 0.5f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
		// The second volley is the same pattern turned 45° (35, 45, 55, 125 and so on), filling
		// the gaps left by the first.
		for (int i = 0; i < 4; i++)
		{
			GameObject a = BulletBoss2Pool.Spawn(bullet, centerPoint.position, ((i * 90) + 35)
					, 1);
			a.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			a.transform.localEulerAngles = new Vector3(0f, 0f, ((i * 90) + 35));
			GameObject b = BulletBoss2Pool.Spawn(bullet, centerPoint.position, ((i * 90) + 45)
					, 1);
			b.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			b.transform.localEulerAngles = new Vector3(0f, 0f, ((i * 90) + 45));
			GameObject c = BulletBoss2Pool.Spawn(bullet, centerPoint.position, ((i * 90) + 55)
					, 1);
			c.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			c.transform.localEulerAngles = new Vector3(0f, 0f, ((i * 90) + 55));
		}

		yield return new WaitForSeconds(0.8f);
		MainCamera.instance.CamShakePreset(false, "HitShake");
		InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0f, 0f, 0f);
		LevelManager.instance.WhiteFlash(0.1f, 0.5f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
		// The third volley repeats the first volley's angles.
		for (int i = 0; i < 4; i++)
		{
			GameObject a = BulletBoss2Pool.Spawn(bullet, centerPoint.position, ((i * 90) - 10)
					, 1);
			a.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			a.transform.localEulerAngles = new Vector3(0f, 0f, ((i * 90) - 10));
			GameObject b = BulletBoss2Pool.Spawn(bullet, centerPoint.position, (i * 90), 1);
			b.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			b.transform.localEulerAngles = new Vector3(0f, 0f, (i * 90));
			GameObject c = BulletBoss2Pool.Spawn(bullet, centerPoint.position, ((i * 90) + 10)
					, 1);
			c.GetComponent<BulletBehavior>().damage = dmgMiniBullet;
			c.transform.localEulerAngles = new Vector3(0f, 0f, ((i * 90) + 10));
		}

		chargeBulletHell.SetActive(false);
		yield return new WaitForSeconds(3f);
		Boss.instance.CheckAttack();
	}

	/// <summary>
	/// Gas sweep. It turns the phase-3 head to 45°, then sweeps it to 135° over 2 s while emitting
	/// 16 gas puffs 0.05 s apart. It sweeps back to 45° with another 16 puffs and finally returns
	/// the head to 90°.
	/// </summary>
	public IEnumerator AttackFase1Type4()
	{
		armorHeadFase3.transform.DOLocalRotate(new Vector3(0f, 0f, 45f), 1f, RotateMode.Fast);
		yield return new WaitForSeconds(1f);
		armorHeadFase3.transform.DOLocalRotate(new Vector3(0f, 0f, 135f), 2f, RotateMode.Fast);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_burstloop"));
		for (int i = 0; i < 16; i++)
		{
			// Each puff's angle is the head's current local z plus 135°, read while the rotation
			// tween is running; the return sweep uses minus 135°.
			GameObject gas = SemburBoss2Pool.Spawn(toxicGas, ToxicGasSpawner.position, (armorHeadFase3.transform.localEulerAngles.z + 135f)
					, 1);
			gas.GetComponent<BulletBehavior>().damage = dmgToxin;
			gas.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			// Puffs start at 0.4 scale and grow to full size over 1 s.
			gas.transform.localScale = new Vector2(0.4f, 0.4f);
			gas.transform.DOScale(1f, 1f);
			yield return new WaitForSeconds(0.05f);
		}

		yield return new WaitForSeconds(1f);
		armorHeadFase3.transform.DOLocalRotate(new Vector3(0f, 0f, 45f), 2f, RotateMode.Fast);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_burstloop"));
		for (int i = 0; i < 16; i++)
		{
			GameObject gas = SemburBoss2Pool.Spawn(toxicGas, ToxicGasSpawner.position, (armorHeadFase3.transform.localEulerAngles.z - 135f)
					, 1);
			gas.GetComponent<BulletBehavior>().damage = dmgToxin;
			gas.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			gas.transform.localScale = new Vector2(0.4f, 0.4f);
			gas.transform.DOScale(1f, 1f);
			yield return new WaitForSeconds(0.05f);
		}

		yield return new WaitForSeconds(0.5f);
		armorHeadFase3.transform.DOLocalRotate(new Vector3(0f, 0f, 90f), 1f, RotateMode.Fast);
		yield return new WaitForSeconds(1f);
		Boss.instance.CheckAttack();
	}

	/// <summary>
	/// Picks the next attack digit from where the player is standing, writes it to
	/// Boss.instance.urutanFase, and records it in prevAttack so later picks alternate. Side
	/// contact forces "2" and returns early without touching prevAttack.
	/// </summary>
	public void ChangeAttack()
	{
		int b = 0;

		if (Boss.instance.bossFase == 0)
		{
			// Phase index 0: side contact wins; otherwise 0 and 1 alternate, with the first pick
			// chosen at random.
			if ((((cekLeft.GetComponent<CheckColider>().colidingChar == true)
						|| (cekRight.GetComponent<CheckColider>().colidingChar == true)) == true))
			{
				Boss.instance.urutanFase = "2";
				return;
			}
			else
			{
				if (prevAttack == "")
				{
					b = Random.Range(0, 2);
				}
				else
				{
					if (prevAttack == "0")
					{
						b = 1;
					}
					else
					{
						b = 0;
					}
				}

				Boss.instance.urutanFase = b.ToString();
				prevAttack = b.ToString();
			}
		}
		else
		{
			if (Boss.instance.bossFase == 1)
			{
				// Phase index 1, in priority order: the side checks, then the body check, then the
				// default 0/1 alternation.
				if ((((cekLeft.GetComponent<CheckColider>().colidingChar == true)
							|| (cekRight.GetComponent<CheckColider>().colidingChar == true)) == true))
				{
					Boss.instance.urutanFase = "2";
					return;
				}
				else
				{
					if (cekBody.GetComponent<CheckColider>().colidingChar == true)
					{
						// Player on the body: 1 and 3 alternate. Example: prevAttack "1" gives 3,
						// then "3" gives 1; any other previous value, such as "0", also gives 1.
						if (prevAttack == "")
						{
							b = Random.Range(0, 2);
						}
						else
						{
							if (prevAttack == "1")
							{
								b = 3;
							}
							else
							{
								b = 1;
							}
						}

						Boss.instance.urutanFase = b.ToString();
						prevAttack = b.ToString();
					}
					else
					{
						if (prevAttack == "")
						{
							b = Random.Range(0, 1);
						}
						else
						{
							if (prevAttack == "0")
							{
								b = 1;
							}
							else
							{
								b = 0;
							}
						}

						Boss.instance.urutanFase = b.ToString();
						prevAttack = b.ToString();
					}
				}
			}
			else
			{
				if (Boss.instance.bossFase == 2)
				{
					// Phase index 2 checks the bottom area before anything else; there 4 and 1
					// alternate, starting at 4.
					if (cekBot.GetComponent<CheckColider>().colidingChar == true)
					{
						if (prevAttack == "")
						{
							b = 4;
						}
						else
						{
							if (prevAttack == "4")
							{
								b = 1;
							}
							else
							{
								b = 4;
							}
						}

						Boss.instance.urutanFase = b.ToString();
						prevAttack = b.ToString();
					}
					else
					{
						// Without bottom contact, phase index 2 follows the same side, body and
						// default rules as phase index 1.
						if ((((cekLeft.GetComponent<CheckColider>().colidingChar == true)
									|| (cekRight.GetComponent<CheckColider>().colidingChar == true)) == true))
						{
							Boss.instance.urutanFase = "2";
							return;
						}
						else
						{
							if (cekBody.GetComponent<CheckColider>().colidingChar == true)
							{
								if (prevAttack == "")
								{
									b = Random.Range(0, 2);
								}
								else
								{
									if (prevAttack == "1")
									{
										b = 3;
									}
									else
									{
										b = 1;
									}
								}

								Boss.instance.urutanFase = b.ToString();
								prevAttack = b.ToString();
							}
							else
							{
								if (prevAttack == "")
								{
									b = Random.Range(0, 1);
								}
								else
								{
									if (prevAttack == "0")
									{
										b = 1;
									}
									else
									{
										b = 0;
									}
								}

								Boss.instance.urutanFase = b.ToString();
								prevAttack = b.ToString();
							}
						}
					}
				}
			}
		}
	}
}
