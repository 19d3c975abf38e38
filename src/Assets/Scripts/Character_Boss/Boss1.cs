/*
 * Runs the first boss: it sets itself up as the single instance, preloads its two bullet pools and
 * works out its damage values once in Start. On every physics step it turns the eye toward the
 * player and polls the enemy-wave timers. Three attack coroutines (a sweeping laser, eye bullet
 * volleys timed to crown animations, and a charged big bullet) each end by calling
 * Boss.instance.CheckAttack, which hands control back to the shared Boss controller. The charging
 * flag is shared by the laser and big-bullet coroutines and by FixedUpdate; while it is set, the
 * eye and its aim angle stay frozen. ChangeFase starts the "SpawnWaveEnemy" and "SpawningEnemy"
 * durations, CheckSpawnEnemy opens portals until the wave ends, and BackToFase then resumes
 * attacking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>Handles Boss 1 behaviors and attacks.</summary>
public class Boss1 : MonoBehaviour {
	// Public class instances
	public static Boss1 instance;

	// Public class objects
	public Enemy			myEnemy;
	// Public class variables
	public float	angleDir;
	// Public unity objects
	public GameObject						crownLeft, crownRight, bossEyeLid, bossEye, bullet1Boss1, bullet2Boss1, platformLiftBoss, boss1GetHit, bosslaser, chargeBullet2, chargeLaser, chargeRelease;
	/// <summary>
	/// Plays the half-close and half-open eyelid states during phase changes.
	/// </summary>
	public Animator							animBossEyeLid;
	/// <summary>
	/// The two lists are paired by index: the volley fired from arrBossEye[i] lights
	/// arrBossEyeFire[i], so both need the same length and order.
	/// </summary>
	public List<GameObject>					arrBossEye = new List<GameObject>(), arrBossEyeFire = new List<GameObject>();
	/// <summary>
	/// Set during a laser or big-bullet charge; while true, FixedUpdate stops moving the eye and
	/// stops updating angleDir.
	/// </summary>
	public bool								charging;
	/// <summary>
	/// World position of the eye captured in Start; FixedUpdate measures the aim angle from this
	/// fixed point.
	/// </summary>
	public Vector2							posIniteye;
	// Public unity transforms
	public Transform						topLeftPos, botRightPos;
	/// <summary>
	/// Worked out once in Start. The laser value is pushed to its hit component there, and bullets
	/// receive theirs each time one is spawned.
	/// </summary>
	public int								dmgLaser, dmgMiniBullet, dmgBigBullet;
	/// <summary>
	/// Holds only the most recent SpawnEnemy coroutine, which is the one CheckSpawnEnemy stops when
	/// the wave ends.
	/// </summary>
	Coroutine spawning;

	void Awake() {
		// Check for instance
		if (instance == null) {
			// A later duplicate is destroyed instead, but Unity defers Destroy to the end of the
			// frame, so the preloads below still run for it.
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}

		// Preload boss 1 bullets
		BulletBoss1Pool.Preload(bullet1Boss1, 30);
		// Preloads 30 small bullets for the eye volleys and 2 big bullets for the cannon attack.
		Bullet2Boss1Pool.Preload(bullet2Boss1, 2);
	}

	void Start() {
		// Get my enemy component
		myEnemy = this.GetComponent<Enemy>();
		// Get position of my boss eye
		posIniteye = bossEye.transform.position;

		// Set phase will happen
		Boss.instance.urutanFase 	= "012";
		// urutanFase and initFase both start as "012"; ChangeAttack later rewrites urutanFase with
		// another ordering of the same three digits.
		Boss.instance.initFase 		= "012";
		// bossFase picks the variant of each attack: -1 for single-eye volleys, 0 or 1 for normal
		// and 2 for crazy.
		Boss.instance.bossFase 		= 0;

		// Boss damages
		dmgLaser 	= Boss1Cfg.instance.dmgLaser + Mathf.RoundToInt(Boss1Cfg.instance.dmgLaser * RelicManager.instance.increaseDamageBoss);
		// Each damage is base plus RoundToInt(base × relic bonus); for example, base 10 with
		// increaseDamageBoss 0.2 gives 10 + 2 = 12.
		dmgMiniBullet 	= Boss1Cfg.instance.dmgMiniBullet + Mathf.RoundToInt(Boss1Cfg.instance.dmgMiniBullet * RelicManager.instance.increaseDamageBoss);
		dmgBigBullet 	= Boss1Cfg.instance.dmgBigBullet + Mathf.RoundToInt(Boss1Cfg.instance.dmgBigBullet * RelicManager.instance.increaseDamageBoss);
		// Calculate base damage with challenge cycle also boost with selected difficulty
		if (GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Godslayer" && myEnemy.isBoss) {
			// The Godslayer challenge replaces the relic-boosted values with base × (1 +
			// difficulty × 0.15); difficulty 2 gives 1.3, so base 10 becomes 13. A challenge with
			// any other title keeps the relic values.
			float dmgCycle = 1f + (ChallengeCfg.instance.difficultySelected * 0.15f);
			dmgLaser 		= Mathf.RoundToInt(Boss1Cfg.instance.dmgLaser * dmgCycle);
			dmgMiniBullet 	= Mathf.RoundToInt(Boss1Cfg.instance.dmgMiniBullet * dmgCycle);
			dmgBigBullet  	= Mathf.RoundToInt(Boss1Cfg.instance.dmgBigBullet * dmgCycle);
		}
		// Normal boss get damage boost
		else if (!GlobalCfg.instance.isChallenge && myEnemy.isBoss) {
			// Outside challenges, RoundToInt(base × addBossDmg) is added once per game cycle. Base
			// 10, addBossDmg 0.1 and cycle 2 give 12 + 1 × 2 = 14. Rounding happens before the
			// cycle multiplication.
			dmgLaser += Mathf.RoundToInt(Boss1Cfg.instance.dmgLaser * GameCfg.instance.addBossDmg) * GlobalCfg.instance.gameCycle;
			dmgMiniBullet += Mathf.RoundToInt(Boss1Cfg.instance.dmgMiniBullet * GameCfg.instance.addBossDmg) * GlobalCfg.instance.gameCycle;
			dmgBigBullet += Mathf.RoundToInt(Boss1Cfg.instance.dmgBigBullet * GameCfg.instance.addBossDmg) * GlobalCfg.instance.gameCycle;
		}
		// Assign damage
		bosslaser.GetComponent<OverlapHitChar>().damage = dmgLaser;
	}

	/// <summary>
	/// Keeps the boss HP frame 1.4 units above the boss.
	/// </summary>
	void FixedUpdate() {
		// Set HP bar position
		UIManager.instance.frameHpBoss.transform.position = new Vector2(instance.transform.position.x, instance.transform.position.y + 1.4f);

		// Boss eye follow char
		if (!charging) {
			// The eye goes back to its start point first, so the angle is always measured from the
			// same place and not from last step's offset position.
			bossEye.transform.position = posIniteye;
			// angleDir is in radians. SpawnLaser and SpawnBullet1Type2 also aim with it, so
			// freezing it while charging makes them fire where the player was when the charge
			// began.
			angleDir = Mathf.Atan2(CharManager.instance.transform.position.y - bossEye.transform.position.y, CharManager.instance.transform.position.x - bossEye.transform.position.x);
			// Places the eye 0.3 units from the boss's current position along the aim direction.
			bossEye.transform.position = new Vector3(this.transform.position.x + (0.3f * Mathf.Cos(angleDir)), this.transform.position.y + (0.3f * Mathf.Sin(angleDir)), this.transform.position.z);
		}

		// Check spawn enemy
		CheckSpawnEnemy();
	}

	#region Fase attack
	// Attack phase 1 type 0
	public IEnumerator AttackFase1Type0() {
		// Normal
		if (Boss.instance.bossFase <= 1) {
			// Used when bossFase is 1 or below. The 4 s wait is shorter than SpawnLaser's own 6.9
			// s run, so CheckAttack is called while that laser's tail is still running.
			StartCoroutine(SpawnLaser());
			yield return new WaitForSeconds(4f);
		}
		// Crazy
		else {
			// Loop 2 laser
			for (int i = 0; i < 2; i++) {
				// In the crazy phase two lasers start 4 s apart, so the second charge begins while
				// the first sequence is still going.
				StartCoroutine(SpawnLaser());
				yield return new WaitForSeconds(4f);
			}
		}
		// Boss check attack
		Boss.instance.CheckAttack();
	}

	// Attack phase 1 type 1
	public IEnumerator AttackFase1Type1() {
		// All boss eye off
		foreach (GameObject findBossEye in instance.arrBossEye) {
			// All eyes fade out for 1 s before any volley so that each one visibly fades back in.
			findBossEye.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
		}
		yield return new WaitForSeconds(1f);

		// Index into arrBossEyeFire that stays in step with the arrBossEye loop.
		int ctr = 0;
		// Only 1 eye
		if (Boss.instance.bossFase == -1) {
			// The single-eye variant fires from the eyes one after another, 0.4 s apart, with 3
			// bullets each 0.3 s apart, and every eye plays the shot sound.
			foreach (GameObject findBossEye in instance.arrBossEye) {
				findBossEye.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);

				// Spawn bullets
				StartCoroutine(SpawnBullet1Type1(findBossEye, 3, 0.3f, 15, true, ctr));
				yield return new WaitForSeconds(0.4f);

				ctr++;
			}
		}
		// Normal
		else if (Boss.instance.bossFase <= 1) {
			// Crowns slide to local x 0 before the volley and return to -0.5 and 0.5 at its end.
			instance.crownLeft.transform.DOLocalMoveX(0f, 1f);
			instance.crownRight.transform.DOLocalMoveX(0f, 1f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
			yield return new WaitForSeconds(1f);

			foreach (GameObject findBossEye in instance.arrBossEye) {
				findBossEye.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);
			}
			yield return new WaitForSeconds(1f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 0.5f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 0.5f).SetEase(Ease.Linear);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
			
			foreach (GameObject findBossEye in instance.arrBossEye) {
				findBossEye.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);

				// Spawn bullets
				if (ctr == 0) {
					// Only the first eye's volley plays the shot sound, so every eye firing
					// together gives one sound per shot. Six bullets at 0.5 s take 3 s, the same
					// length as the crown swing below (0.5 + 1 + 1 + 0.5).
					StartCoroutine(SpawnBullet1Type1(findBossEye, 6, 0.5f, 15, true, ctr));
				} else {
					StartCoroutine(SpawnBullet1Type1(findBossEye, 6, 0.5f, 15, false, ctr));
				}

				ctr++;
			}
			yield return new WaitForSeconds(0.5f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, -30f), 1f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, -30f), 1f).SetEase(Ease.Linear);
			yield return new WaitForSeconds(1f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 1f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 1f).SetEase(Ease.Linear);
			yield return new WaitForSeconds(1f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.5f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.5f).SetEase(Ease.Linear);
			yield return new WaitForSeconds(0.5f);

			instance.crownLeft.transform.DOLocalMoveX(-0.5f, 1f);
			instance.crownRight.transform.DOLocalMoveX(0.5f, 1f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
		}
		// Crazy
		else if (Boss.instance.bossFase == 2) {
			instance.crownLeft.transform.DOLocalMoveX(0f, 1f);
			instance.crownRight.transform.DOLocalMoveX(0f, 1f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
			yield return new WaitForSeconds(1f);

			foreach (GameObject findBossEye in instance.arrBossEye) {
				findBossEye.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);
			}
			yield return new WaitForSeconds(1f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 180f), 1f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 180f), 1f).SetEase(Ease.Linear);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
			
			foreach (GameObject findBossEye in instance.arrBossEye) {
				findBossEye.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f);

				// Spawn bullets
				if (ctr == 0) {
					// Eight bullets at 0.5 s take 4 s, matching the four 1 s crown rotations of
					// the crazy variant.
					StartCoroutine(SpawnBullet1Type1(findBossEye, 8, 0.5f, 15, true, ctr));
				} else {
					StartCoroutine(SpawnBullet1Type1(findBossEye, 8, 0.5f, 15, false, ctr));
				}

				ctr++;
			}
			yield return new WaitForSeconds(1f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 1f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 1f).SetEase(Ease.Linear);
			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0f);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0f);
			yield return new WaitForSeconds(1f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 180f), 1f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 180f), 1f).SetEase(Ease.Linear);
			yield return new WaitForSeconds(1f);

			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 1f).SetEase(Ease.Linear);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 1f).SetEase(Ease.Linear);
			yield return new WaitForSeconds(1f);

			// The rotation snaps back to 0 before the crowns slide apart.
			instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0f);
			instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0f);

			instance.crownLeft.transform.DOLocalMoveX(-0.5f, 1f);
			instance.crownRight.transform.DOLocalMoveX(0.5f, 1f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
		}

		// Boss check attack
		Boss.instance.CheckAttack();

		// CheckAttack has already been called, so the eyes fade out 1 s later while the next
		// attack may be starting.
		yield return new WaitForSeconds(1f);
		foreach (GameObject findBossEye in instance.arrBossEye) {
			findBossEye.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
		}
	}

	// Attack phase 1 type 2
	public IEnumerator AttackFase1Type2() {
		// 1 cannon
		if (Boss.instance.bossFase == 0) {
			// With one cannon, the 3.6 s wait equals SpawnBullet1Type2's full run (1 + 2 + 0.1 +
			// 0.5).
			StartCoroutine(SpawnBullet1Type2());
			yield return new WaitForSeconds(3.6f);
		}
		// Crazy
		else {
			// Loop 2 cannon
			for (int i = 0; i < 2; i++) {
				// The 3.2 s spacing starts the second cannon 0.4 s before the first one finishes.
				// The extra 0.4 s after the loop brings the total to 3.2 + 3.6 = 6.8 s.
				StartCoroutine(SpawnBullet1Type2());
				yield return new WaitForSeconds(3.2f);
			}
			// Additional delay
			yield return new WaitForSeconds(0.4f);
		}
		// Boss check attack
		Boss.instance.CheckAttack();
	}
	#endregion

	// Spawn laser type 1
	IEnumerator SpawnLaser() {
		// Small delay
		yield return new WaitForSeconds(1f);

		// Spawn particle laser
		chargeLaser.SetActive(true);
		// Freezes the eye and angleDir for the whole charge and the sweep.
		charging = true;
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_charge"));
		MainCamera.instance.CamShakePreset(false, "Boss1Charging");
		yield return new WaitForSeconds(1.5f);
		// Deactivate particle charge
		chargeLaser.SetActive(false);
		// Activate particle release
		chargeRelease.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		// Fire a laser
		bosslaser.SetActive(true);
		// Converts angleDir to degrees and starts the beam 35° behind the aim. After a 0.2 s delay
		// it sweeps over 0.5 s to 35° past it; a player straight to the right (angle 0) is swept
		// from -35° to +35°.
		bosslaser.transform.eulerAngles = new Vector3(0f, 0f, (angleDir / Mathf.PI * 180f) - 35);
		bosslaser.transform.DOLocalRotate(new Vector3(0f, 0f, (angleDir / Mathf.PI * 180f) + 35), 0.5f).SetDelay(0.2f);
		InputGameManager.instance.VibrateGamepad(0.8f, 0.91f, 0f, 0f, 0f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_laser"));
		LevelManager.instance.WhiteFlash(0.2f, 2f);
		yield return new WaitForSeconds(1.3f);
		// The eye resumes tracking 1.3 s after the beam fires; the coroutine then idles 3 s more.
		charging = false;
		yield return new WaitForSeconds(3f);
	}

	// Spawn type 1 bullets
	IEnumerator SpawnBullet1Type1(GameObject spawner, int totalBullet, float bulletWait, int randomAngle, bool sfxPlay, int ctr) {
		float bulletAngle = 0f;
		// Each bullet flies outward from the boss centre through the eye, plus a random integer
		// offset. Random.Range with ints excludes the maximum, so 15 gives offsets from -15° to
		// 14°.
		for (int i = 0; i < totalBullet; i++) {
			// Direction
			bulletAngle = Mathf.Atan2(spawner.transform.position.y - transform.position.y, spawner.transform.position.x - transform.position.x) + (Random.Range(-randomAngle, randomAngle) * Mathf.Deg2Rad);
			// Bullets come from the pool, so damage is set again on every spawn.
			GameObject Bullet = BulletBoss1Pool.Spawn(bullet1Boss1, spawner.transform.position, bulletAngle, 1);
			Bullet.GetComponent<BulletBehavior>().damage = dmgMiniBullet;

			// Particle charge
			arrBossEyeFire[ctr].SetActive(true);

			// Sfx
			if (sfxPlay) {
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
			}
			// Delay
			yield return new WaitForSeconds(bulletWait);
		}
	}

	// Spawn self type 2 bullets
	IEnumerator SpawnBullet1Type2() {
		// Small delay
		yield return new WaitForSeconds(1f);

		// Spawn particle charge
		chargeBullet2.SetActive(true);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_charge"));
		MainCamera.instance.CamShakePreset(false, "Boss1Charging");
		charging = true;
		// A 2 s charge with the aim frozen.
		yield return new WaitForSeconds(2f);
		// Deactivate particle charge
		chargeBullet2.SetActive(false);
		// Activate particle release
		chargeRelease.SetActive(true);
		// Fire a bullet
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
		InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0f, 0f, 0f);
		LevelManager.instance.WhiteFlash(0.2f, 1f);
		yield return new WaitForSeconds(0.1f);
		// The big bullet is fired along the aim frozen at the start of the charge.
		GameObject Bullet = Bullet2Boss1Pool.Spawn(bullet2Boss1, this.transform.position, angleDir, 2);
		Bullet.GetComponent<BulletBehavior>().damage = dmgBigBullet;
		yield return new WaitForSeconds(0.5f);
		// Tracking resumes 0.5 s after the shot.
		charging = false;
	}

	// Check spawning enemy
	public void CheckSpawnEnemy() {
		// Not dead yet
		if (myEnemy.hp > 0) {
			// Spawn the pre-enemy
			if (myEnemy.duration.IsRunning("SpawnWaveEnemy") && myEnemy.duration.OnEnded("SpawningEnemy")) {
				// Picks one of four portals. A roll equal to the last portal moves on to the next
				// one, wrapping 3 to 0 (last 3, roll 3 gives 0), so the same portal never opens
				// twice in a row.
				int portalRD = Random.Range(0, 4);
				// Prevent same portal with last spawned
				if (portalRD == Boss.instance.lastPortal) {
					portalRD++;
					if (portalRD > 3) {
						portalRD = 0;
					}
				}
				// Counts through the portals to reach the one at index portalRD.
				int portalCtr = 0;
				// Search random portal
				foreach (GameObject portal in Boss.instance.portal) {
					if (portalCtr == portalRD) {
						spawning = StartCoroutine(SpawnEnemy(portal));
						Boss.instance.lastPortal = portalCtr;
					}
					portalCtr++;
				}
				// The next portal opens 1.5 s later, for as long as the wave duration is still
				// running.
				myEnemy.duration.AddDuration("SpawningEnemy", 1.5f);
			}
			// Duration up
			if (myEnemy.duration.OnEnded("SpawnWaveEnemy")) {
				// When the wave ends, the last portal's tweens are killed, its spawn coroutine is
				// stopped and it is hidden, and then the boss returns to attacking.
				Boss.instance.portal[Boss.instance.lastPortal].transform.DOKill();
				StopCoroutine(spawning);
				Boss.instance.portal[Boss.instance.lastPortal].SetActive(false);
				StartCoroutine(BackToFase());
			}
		}
	}

	// Spawn enemy
	public IEnumerator SpawnEnemy(GameObject spawner) {
		// Activate spawner object
		spawner.SetActive(true);
		// Snaps the scale to 0 and grows it to 1 over 0.2 s so the portal pops in.
		spawner.transform.DOScale(0f, 0f);
		spawner.transform.DOScale(1f, 0.2f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalShowed"));
		yield return new WaitForSeconds(1f);

		// Random enemy
		string[] enemiesOnWorld = LevelManager.instance.enemiesFlyWorld[GameManager.instance.world, GameManager.instance.stage].Split(","[0]);
		// The world and stage entry is a comma-separated list of ids; the chosen id completes the
		// "Enemies/Enemy" resource path.
		int rdEnemy = Random.Range(0, enemiesOnWorld.Length);
		GameObject enemyINS = null;
		// Power Up
		if (Boss.instance.bossFase == 1 && !Boss.instance.powerUpShowed) {
			// If no relic no power ups
			if (RelicManager.instance.noArtifact) {
				// In phase 1 the first portal yields the power-up enemy once. When noArtifact is
				// set, a normal enemy spawns instead and powerUpShowed stays false, so later
				// spawns in that phase check again.
				enemyINS = Instantiate(Resources.Load("Enemies/Enemy" + enemiesOnWorld[rdEnemy]), new Vector2(spawner.transform.position.x, spawner.transform.position.y), default(Quaternion), LevelManager.instance.parentEnemies) as GameObject;
			}
			else {
				enemyINS = Instantiate(Resources.Load("Enemies/EnemyPU"), new Vector2(spawner.transform.position.x, spawner.transform.position.y), default(Quaternion), LevelManager.instance.parentEnemies) as GameObject;
				Boss.instance.powerUpShowed = true;
			}
		}
		// Normal spawn
		else {
			enemyINS = Instantiate(Resources.Load("Enemies/Enemy" + enemiesOnWorld[rdEnemy]), new Vector2(spawner.transform.position.x, spawner.transform.position.y), default(Quaternion), LevelManager.instance.parentEnemies) as GameObject;
		}
		// Registers the spawned enemy with the level's enemy list.
		LevelManager.instance.arrEnemy.Add(enemyINS.GetComponent<Enemy>());

		// Enable color effect on spawn
		if (enemyINS.GetComponent<_2dxFX_ColorRGB>() != null) {
			// The colour effect stays on for the 0.3 s release window.
			enemyINS.GetComponent<_2dxFX_ColorRGB>().enabled = true;
		}

		// Particle released
		LevelManager.instance.portalEnemyPart.SetActive(true);
		LevelManager.instance.portalEnemyPart.transform.position = spawner.transform.position;

		yield return new WaitForSeconds(0.3f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalReleased"));

		// Disable color effect
		if (enemyINS != null && enemyINS.GetComponent<_2dxFX_ColorRGB>() != null) {
			// The enemy may already have been destroyed during the wait, so it is checked for null
			// again.
			enemyINS.GetComponent<_2dxFX_ColorRGB>().enabled = false;
		}
		
		// Deactivate portal
		spawner.transform.DOScale(0f, 0.2f);
		// Waits for the 0.2 s shrink to finish before hiding the portal.
		yield return new WaitForSeconds(0.2f);
		spawner.SetActive(false);
	}

	// When boss is changing a fase
	public IEnumerator ChangeFase() {
		// During the interlude the eyelid half closes and incoming damage is reduced by half;
		// BackToFase undoes both.
		instance.animBossEyeLid.Play("Boss1EyeHalfClose");
		myEnemy.reduceDamagePercent = 0.5f;
		instance.crownLeft.transform.DOLocalMoveX(0f, 1f);
		instance.crownRight.transform.DOLocalMoveX(0f, 1f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
		yield return new WaitForSeconds(1f);
		instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 90f), 1f);
		instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 90f), 1f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
		yield return new WaitForSeconds(1f);

		// Start spawning small enemies
		myEnemy.duration.AddDuration("SpawnWaveEnemy", 7.6f);
		// A 0.1 s SpawningEnemy duration makes the first portal open almost at once, inside the
		// 7.6 s wave.
		myEnemy.duration.AddDuration("SpawningEnemy", 0.1f);
	}

	// When boss back to fase
	public IEnumerator BackToFase() {
		// Reverses ChangeFase's crown moves, then restores the eyelid and full damage before
		// handing control back to the Boss controller.
		instance.crownLeft.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f);
		instance.crownRight.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
		yield return new WaitForSeconds(1f);
		instance.crownLeft.transform.DOLocalMoveX(-0.5f, 1f);
		instance.crownRight.transform.DOLocalMoveX(0.5f, 1f);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open1"));
		instance.animBossEyeLid.Play("Boss1EyeHalfOpen");
		myEnemy.reduceDamagePercent = 0f;
		yield return new WaitForSeconds(1f);

		// Boss check attack
		Boss.instance.CheckAttack();
	}

	public void ChangeAttack() {
		// Random.Range with ints excludes 6, so each of the six orderings of "012" has an equal
		// chance.
		int boss1NewUrutan = Random.Range(0, 6);
		// 1
		if (boss1NewUrutan == 0) {
			Boss.instance.urutanFase = "012";
		}
		// 2
		else if (boss1NewUrutan == 1) {
			Boss.instance.urutanFase = "021";
		}
		// 3
		else if (boss1NewUrutan == 2) {
			Boss.instance.urutanFase = "120";
		}
		// 4
		else if (boss1NewUrutan == 3) {
			Boss.instance.urutanFase = "102";
		}
		// 5
		else if (boss1NewUrutan == 4) {
			Boss.instance.urutanFase = "201";
		}
		// 6
		else if (boss1NewUrutan == 5) {
			Boss.instance.urutanFase = "210";
		}
	}
}
