/*
 * Resolves the hellbreak finisher in two phases joined by isHellbreakStop. OnHellbreakStop runs
 * when a hellbreak lands or misses. On a hit it charges ammo, spawns impact effects, freezes the
 * animator and starts a short "HellbreakStop" timer. On a miss it launches the claw jump at once.
 * Each frame Update calls CheckHellbreakStop, which waits for that timer to end, then restores
 * animation, launches the character and either kills the target outright or deals hero-and-weapon
 * damage. CheckSpecialHellbreak adds weapon follow-ups: a fire burst that spreads burning, or a
 * rolling laser collider that Update later switches off.
 */
using UnityEngine;
using DG.Tweening;

public class CharHellbreak : MonoBehaviour {
	public Animator animator;
	public DurationObj duration;
	/// <summary>
	/// Selects the branch in OnHellbreakStop: null means the hellbreak missed. When it is set,
	/// enemyTarget is dereferenced without a check, so both must be assigned together.
	/// </summary>
	public GameObject targetHellbreak;
	public Enemy enemyTarget;
	/// <summary>
	/// Switched on only by the weaponType 3 branch of CheckSpecialHellbreak. Update switches it off
	/// when "RollingSlash" ends or the character lands.
	/// </summary>
	public GameObject colRollLaser;
	/// <summary>
	/// Set by the hit path of OnHellbreakStop and cleared by CheckHellbreakStop, so the freeze
	/// resolves once per hit.
	/// </summary>
	public bool isHellbreakStop;
	public bool isHellbreak;

	// Use this for initialization
	private void Start () {
		this.animator = this.GetComponent<Animator> ();
		// This is the component's own DurationObj, which holds "HitStop" and "HellbreakStop". It
		// is separate from CharManager.instance.duration, which holds "RollingSlash" and the
		// Deathmonger bonus.
		this.duration = this.GetComponent<DurationObj> ();
	}

	private void Update () {
		// Pending freezes are resolved before the laser checks, so a behemoth follow-up started
		// this frame is checked for landing in the same Update.
		this.CheckHitStop ();
		CheckHellbreakStop ();
		if (CharManager.instance.duration.OnEnded ("RollingSlash")) {
			this.colRollLaser.SetActive (false);
		}
		if (colRollLaser.activeSelf && CharManager.instance.platform.isOnFloor) {
			colRollLaser.SetActive (false);
		}
	}

	//Hit Stop
	public void CheckHitStop (){
		// The hit stop ends once its flag is set and the "HitStop" time is at or below zero. A
		// saved speed of zero is not restored, so the animator keeps its current speed in that
		// case.
		if (CharManager.instance.platform.isHitStop && duration.GetTimeDuration ("HitStop") <= 0) {
			if (CharManager.instance.tempAnimSpeedHit > 0f) {
				this.animator.speed = CharManager.instance.tempAnimSpeedHit;
			}
			CharManager.instance.platform.isHitStop = false;
		}
	}

	//Hellbreak Stop
	public void OnHellbreakStop() {
		// Ammo cost is looked up by hero (1 to 3) and current weaponType. Any other heroSelected
		// value charges nothing.
		if (GlobalCfg.instance.heroSelected == 1) {
			WeaponManager.instance.SubtractAmmo (Char1Cfg.instance.c1SubHlbrkWpnAmmo [WeaponManager.instance.weaponType]);
		} else if (GlobalCfg.instance.heroSelected == 2) {
			WeaponManager.instance.SubtractAmmo (Char2Cfg.instance.c2SubHlbrkWpnAmmo [WeaponManager.instance.weaponType]);
		} else if (GlobalCfg.instance.heroSelected == 3) {
			WeaponManager.instance.SubtractAmmo (Char3Cfg.instance.c3SubHlbrkWpnAmmo [WeaponManager.instance.weaponType]);
		}
			
		if (CharStatsManager.instance.haveTLDeathmonger) {
			CharManager.instance.duration.AddDuration ("BonusDamageAfterHellbreak", CharStatsManager.instance.durTLDeathmonger);
		}

		if (this.targetHellbreak != null) {
			// The impact appears at the enemy's centerPoint when it has one, otherwise at its
			// origin. When isKebalHellbreak is set, the scale is negated and the last argument
			// becomes 4 instead of 0.
			if (targetHellbreak.GetComponent<Enemy> ().centerPoint != null) {
				if (!enemyTarget.isKebalHellbreak) {
					ImpactClawHitPool.Spawn (LevelManager.instance.impactClawHit, targetHellbreak.GetComponent<Enemy> ().centerPoint.position, this.transform.rotation, CharManager.instance.transform.localScale, 0);
				} else {
					ImpactClawHitPool.Spawn (LevelManager.instance.impactClawHit, targetHellbreak.GetComponent<Enemy> ().centerPoint.position, this.transform.rotation, -CharManager.instance.transform.localScale, 4);
				}
			} else {
				if (!enemyTarget.isKebalHellbreak) {
					ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, this.targetHellbreak.transform.position, this.transform.rotation, CharManager.instance.transform.localScale, 0);
				} else {
					ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, this.targetHellbreak.transform.position, this.transform.rotation, -CharManager.instance.transform.localScale, 4);
				}
			}

			//kebal Effect
			if (enemyTarget.isKebalHellbreak) {
				SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("spiderShield"), 0);
			}

			// Speed is saved only while positive, so a call during an existing freeze keeps the
			// earlier saved speed instead of overwriting it with 0.
			if (animator.speed > 0f) {
				CharManager.instance.tempAnimSpeedHellbreak = this.animator.speed;
				this.animator.speed = 0; 
			}

			// The freeze lasts 0.1 s. After that, CheckHellbreakStop in Update picks up the flag
			// and finishes the hellbreak.
			this.duration.AddDuration ("HellbreakStop", 0.1f);
			this.isHellbreakStop = true;
			// Bosses take BossHit and skip the red flash, the hellbreak counter and the claw
			// heals.
			if (this.enemyTarget.GetComponent<Enemy> ().isBoss) {
				enemyTarget.GetComponent<Enemy> ().BossHit (0.2f);
			} else if (!enemyTarget.isKebalHellbreak) {
				this.enemyTarget.ColorToRed (0.5f);
				CharStatsManager.instance.totHellbreakEnemy ++;
				// Every bloodClawHellbreak-th hellbreak heals a fraction of full HP. For example,
				// with bloodClawHellbreak 5, bloodclawHp 0.1 and full HP 200, the 5th, 10th and
				// 15th hellbreaks each restore 20 HP.
				if (CharStatsManager.instance.bloodclawHp > 0f && CharStatsManager.instance.totHellbreakEnemy % CharStatsManager.instance.bloodClawHellbreak == 0 ) {
					HPManager.instance.RestoreHp(CharStatsManager.instance.bloodclawHp * HPManager.instance.GetFullHp());
					LevelManager.instance.GreenFlashing (1f, 1f);
				}
				if (CharStatsManager.instance.devourclawHp > 0f && CharStatsManager.instance.totHellbreakEnemy % CharStatsManager.instance.devourclawHellbreak == 0 ) {
					// Raises max HP by a fraction rounded up. For example, 0.05 × 210 = 10.5
					// becomes 11.
					HPManager.instance.AddFullHp (Mathf.CeilToInt (CharStatsManager.instance.devourclawHp * HPManager.instance.GetFullHp()));
					if (UIManager.instance != null) {
						// barHp2 snaps to the new ratio of HP to full HP times maxWidth, while
						// BarHp tweens to the same width over 0.3 s with DOTween.
						UIManager.instance.barHp2.transform.localScale = new Vector2 (HPManager.instance.GetHp () / HPManager.instance.GetFullHp () * BarHp.instance.maxWidth, UIManager.instance.barHp2.transform.localScale.y);
						BarHp.instance.transform.DOScaleX (HPManager.instance.GetHp () / HPManager.instance.GetFullHp () * BarHp.instance.maxWidth, 0.3f);
						UIManager.instance.txtHpChar.text = HPManager.instance.GetHp () + "/" + HPManager.instance.GetFullHp ();
					}
				}
			}
			MainCamera.instance.ZoomTransition (FeelCfg.instance.zoomLvlHellbreak1, 0.2f);
		} else {
			// A miss has no freeze or damage. It zooms differently and applies the same claw-jump
			// launch as CheckHellbreakStop straight away, keeping horizontal velocity and setting
			// vertical velocity to 0.78 × baseClawJumpChar.
			MainCamera.instance.ZoomTransition (FeelCfg.instance.zoomLvlHellbreak2, 0.2f);

			this.isHellbreakStop = false;
			CharManager.instance.platform.isFalling = false;
			this.isHellbreak = false;
			CharManager.instance.platform.isRollingClaw = false;

			CharManager.instance.platform.isJumping = true;
			CharManager.instance.platform.rigibody.velocity = new Vector3 (CharManager.instance.platform.rigibody.velocity.x, SpeedManager.instance.baseClawJumpChar * 0.78f, 0f);
			CharManager.instance.platform.alreadyDoubleJump = false;
			CharManager.instance.platform.isClawJump = true;
			CharManager.instance.platform.rollingClawCheck.GetComponent<BoxCollider2D> ().enabled = true;
			CharManager.instance.myRigidbody.gravityScale = 5.8f;
			CharManager.instance.platform.alreadyDoubleJump = false;

			MainCamera.instance.CamShakePreset (false, "DeadShake");
		}
		// Runs on both hit and miss, so a pending reset returns the weapon to the relic default
		// after any hellbreak.
		if (WeaponManager.instance.changeWeaponToNormal) {
			WeaponManager.instance.weaponType = RelicManager.instance.defaultWeapon;
			WeaponManager.instance.changeWeaponToNormal = false;
		}
		// Netherblaze on hero 2 fires 9 bullets 40° apart, covering 0° to 320°. Angles are
		// converted to radians; for example, i = 2 gives 80/180 × π ≈ 1.396.
		if (CharStatsManager.instance.haveNetherblaze && GlobalCfg.instance.heroSelected == 2) {
			SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("zelosbullet0"), 0f);
			SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load ("hit"), 0f);
			for (int i = 0; i < 9; i++) {
				//spawn bullet
				float angleDir = i*40/180f*Mathf.PI;
				float posXPointer = this.transform.position.x;
				float posYPointer = this.transform.position.y;
				GameObject newBullet = BulletCharPool.Spawn (LevelManager.instance.bulletChar, new Vector2 (posXPointer, posYPointer), angleDir, 1, 1.2f, true, false);
				// Damage starts from the floored c2WpnDmg0 and then gets the character's bonus
				// damage.
				int _wpnDmg = Mathf.FloorToInt ((float)Char2Cfg.instance.c2WpnDmg0);
				_wpnDmg = CharStatsManager.instance.AddingBonusDamage (_wpnDmg);
				newBullet.GetComponent<BulletChar> ().damage = _wpnDmg;
				newBullet.GetComponent<BulletBehavior> ().speed = Char2Cfg.instance.c2WpnSpeed0;
				newBullet.GetComponent<BulletBehavior> ().tipe = 1;
				// The burst is told not to target the hellbreak victim; on a miss no exclusion is
				// set.
				if (enemyTarget != null) {
					newBullet.GetComponent<BulletBehavior> ().cannotTarget = enemyTarget.myID;
				}
				newBullet.GetComponent<BulletBehavior> ().animator.Play ("Bullet" + newBullet.GetComponent<BulletBehavior> ().tipe);
				// Bullet lifetime is 0.3 s plus increaseRange, so range upgrades lengthen how far
				// the burst travels.
				newBullet.GetComponent<BulletBehavior> ().duration.AddDuration ("fade", 0.3f + CharStatsManager.instance.increaseRange);
			}
		}
	}

	//Check Hellbreak Stop
	public void CheckHellbreakStop() {
		// The body runs once, on the first frame after the "HellbreakStop" timer stops.
		if (this.isHellbreakStop && !this.duration.IsRunning ("HellbreakStop")) {
			MainCamera.instance.ZoomTransition (FeelCfg.instance.zoomLvlJump, 0.05f);
			// The saved hellbreak counter stops increasing at 9999.
			if (SaveDataGame.instance.gameData.ctrHellbreak < 9999) {
				SaveDataGame.instance.gameData.ctrHellbreak++;
			}
			ComboHitManager.instance.IncreaseComboHellbreak ();

			if (CharManager.instance.tempAnimSpeedHellbreak > 0) {
				this.animator.speed = CharManager.instance.tempAnimSpeedHellbreak;
			}

			this.isHellbreakStop = false;
			CharManager.instance.platform.isRollingClaw = false;
			this.isHellbreak = false;
			CharManager.instance.platform.isFalling = false;

			CharManager.instance.platform.isJumping = true;
			CharManager.instance.platform.rigibody.velocity = new Vector3 (CharManager.instance.platform.rigibody.velocity.x, SpeedManager.instance.baseClawJumpChar * 0.78f, 0f);
			CharManager.instance.platform.alreadyDoubleJump = false;
			CharManager.instance.platform.isClawJump = true;
			CharManager.instance.platform.rollingClawCheck.GetComponent<BoxCollider2D> ().enabled = true;
			CharManager.instance.myRigidbody.gravityScale = 5.8f;
			CharManager.instance.platform.alreadyDoubleJump = false;
			// Called after the 0.78 launch is set, so the behemoth branch's 0.98 launch replaces
			// it.
			this.CheckSpecialHellbreak ();
			MainCamera.instance.CamShakePreset (false, "DeadShake");

			if (this.enemyTarget != null) {
				if (WeaponManager.instance.weaponType == 1) {	//laser
					CharManager.instance.ChainLightning (this.enemyTarget.centerPoint, 6);
				}
				// When isSubtractHPHellbreak is false, the enemy dies outright through hp = 0 and
				// Dead(0). With Chaosgrip, soul drops are scaled with RoundToInt, which rounds
				// halves to even: 3 mini souls × 1.5 = 4.5 gives 4.
				if (!this.enemyTarget.isSubtractHPHellbreak) {
					this.enemyTarget.hp = 0; 
					if (CharStatsManager.instance.haveTLChaosgrip && !this.enemyTarget.isMiniBoss && !this.enemyTarget.isSoulReleased) {
						if (this.enemyTarget.spawnMiniSoul > 0) {
							this.enemyTarget.spawnMiniSoul = Mathf.RoundToInt (this.enemyTarget.spawnMiniSoul * CharStatsManager.instance.increaseSpawnChaosGrip);
						}
						if (this.enemyTarget.spawnBigSoul > 0) {
							this.enemyTarget.spawnBigSoul = Mathf.RoundToInt (this.enemyTarget.spawnBigSoul * CharStatsManager.instance.increaseSpawnChaosGrip);
						}
					}
					// Both relic effects can apply on the same kill and are fractions of full HP:
					// heal first, then the life cost.
					if (RelicManager.instance.hellbreakHeal > 0f) {
						HPManager.instance.RestoreHp (RelicManager.instance.hellbreakHeal * HPManager.instance.GetFullHp ());
					}
					if (RelicManager.instance.hellbreakCostLife > 0f) {
						HPManager.instance.SubtractHp (RelicManager.instance.hellbreakCostLife * HPManager.instance.GetFullHp ());
					}
					AchievementCfg.instance.SubmitStats ("STA_DemonsKilled2", 1);
					this.enemyTarget.deadByHit = true;
					this.enemyTarget.Dead (0);
					if (SaveDataGame.instance.optionData.manualHellbreak && UIManager.instance.hellbreakIcon.activeSelf) {
						UIManager.instance.hellbreakIcon.SetActive (false);
					}
					if (WeaponManager.instance.weaponType == 2) {
						AchievementCfg.instance.SubmitStats ("STA_Scorcher", 1);
					}
				} else {
					// Damage order: the hero and weapon table value, then bonus damage, then zero
					// for isKebalHellbreak, then setDmgHellbreak overrides all. For example, table
					// 30 boosted to 45 on an isKebalHellbreak target becomes 0, but a
					// setDmgHellbreak of 50 still deals 50. An unknown hero starts from 0.
					int _hellbreakDmg = 0;
					if (GlobalCfg.instance.heroSelected == 1) {
						_hellbreakDmg = Char1Cfg.instance.c1HlbrkDmg [WeaponManager.instance.weaponType];
					} else if (GlobalCfg.instance.heroSelected == 2) {
						_hellbreakDmg = Char2Cfg.instance.c2HlbrkDmg [WeaponManager.instance.weaponType];
					} else if (GlobalCfg.instance.heroSelected == 3) {
						_hellbreakDmg = Char3Cfg.instance.c3HlbrkDmg [WeaponManager.instance.weaponType];
					}

					_hellbreakDmg = CharStatsManager.instance.AddingBonusDamage (_hellbreakDmg, this.enemyTarget.gameObject, true);
					if (this.enemyTarget.isKebalHellbreak) { //kebal
						_hellbreakDmg = 0;
					}
					if (RelicManager.instance.setDmgHellbreak > 0) {
						_hellbreakDmg = RelicManager.instance.setDmgHellbreak;
					}

					this.enemyTarget.GetHit (_hellbreakDmg, 3f);
					InputGameManager.instance.VibrateGamepad (0.3f, 0.7f, 0, 0, 0); 
					this.enemyTarget.canHellbreak = false;
					this.enemyTarget.duration.AddDuration ("DelayHellbreak", 1f);
					// If the hit itself brought hp to zero or below, the enemy dies through
					// Dead(1) rather than the Dead(0) used by the outright kill.
					if (this.enemyTarget.hp <= 0) {
						AchievementCfg.instance.SubmitStats ("STA_DemonsKilled2", 1);
						MainCamera.instance.CamShakePreset (false, "DeadShake");
						this.enemyTarget.deadByHit = true;
						this.enemyTarget.Dead (1);
						if (SaveDataGame.instance.optionData.manualHellbreak && UIManager.instance.hellbreakIcon.activeSelf) {
							UIManager.instance.hellbreakIcon.SetActive (false);
						}
					}
				}
			}

			CharManager.instance.platform.hellbreakCheck.GetComponent<BoxCollider2D> ().enabled = false;
			CharManager.instance.platform.hellbreakCheck.GetComponent<BoxCollider2D> ().enabled = true;
			// Each resolved hellbreak adds 10 to the combo counter, alongside the separate
			// IncreaseComboHellbreak call above.
			ComboHitManager.instance.IncreaseCounterComboHit (10);
		}
	}

	/// <summary>
	/// With fireExplode true, the fire burst runs regardless of weapon and is centred on posTarget,
	/// which must then be non-null. Otherwise weaponType 2 centres it on this object.
	/// </summary>
	public void CheckSpecialHellbreak(bool fireExplode = false, Transform posTarget = null) {
		if(WeaponManager.instance.weaponType == 2 || fireExplode){ //fire
			LevelManager.instance.fireExplosion.SetActive (true);
			Transform _targetTrans;
			if (fireExplode) {
				_targetTrans = posTarget;
			} else {
				_targetTrans = this.transform;
			}
			LevelManager.instance.fireExplosion.transform.position = _targetTrans.position;
			foreach (Enemy ene in LevelManager.instance.arrEnemy) {
				// Only enemies within 4.5 units that are bleeding, alive, not isAntiFire and not
				// the burst's own centre are ignited.
				if (ene != null && ene.isBleeding && !ene.isAntiFire && ene.transform != _targetTrans && ene.hp > 0 && Vector2.Distance (_targetTrans.position, ene.transform.position) <= 4.5f) {
					// The three fire effects spawn only when "fireDPS" is not already running, so
					// re-igniting a burning enemy adds time with AddDuration but no extra effects.
					if (!ene.duration.IsRunning ("fireDPS")) {
						ene.duration.AddDuration ("dmgFireDPS", 0.25f);
						if (ene.centerPoint != null) {
							ene.GetComponent<EnemyBuff> ().arrFireDps.Add (FireDPSPool.Spawn (LevelManager.instance.fireDps, ene.GetComponent<Enemy> ().centerPoint.position, ene.transform));
							ene.GetComponent<EnemyBuff> ().arrFireDps.Add (FireDPSPool.Spawn (LevelManager.instance.fireDps, ene.GetComponent<Enemy> ().centerPoint.position, ene.transform));
							ene.GetComponent<EnemyBuff> ().arrFireDps.Add (FireDPSPool.Spawn (LevelManager.instance.fireDps, ene.GetComponent<Enemy> ().centerPoint.position, ene.transform));
						} else {
							ene.GetComponent<EnemyBuff> ().arrFireDps.Add (FireDPSPool.Spawn (LevelManager.instance.fireDps, ene.transform.position, ene.transform));
							ene.GetComponent<EnemyBuff> ().arrFireDps.Add (FireDPSPool.Spawn (LevelManager.instance.fireDps, ene.transform.position, ene.transform));
							ene.GetComponent<EnemyBuff> ().arrFireDps.Add (FireDPSPool.Spawn (LevelManager.instance.fireDps, ene.transform.position, ene.transform));
						}
					}
					// Bosses and minibosses get double the hero's burn time; for example, a
					// c1FireDpsDur of 3 gives 6.
					if (GlobalCfg.instance.heroSelected == 1) {
						if (ene.isBoss || ene.isMiniBoss) {
							ene.duration.AddDuration ("fireDPS", Char1Cfg.instance.c1FireDpsDur * 2);
						} else {
							ene.duration.AddDuration ("fireDPS", Char1Cfg.instance.c1FireDpsDur);
						}
					} else if (GlobalCfg.instance.heroSelected == 2) {
						if (ene.isBoss || ene.isMiniBoss) {
							ene.duration.AddDuration ("fireDPS", Char2Cfg.instance.c2FireDpsDur * 2);
						} else {
							ene.duration.AddDuration ("fireDPS", Char2Cfg.instance.c2FireDpsDur);
						}
					} else if (GlobalCfg.instance.heroSelected == 3) {
						if (ene.isBoss || ene.isMiniBoss) {
							ene.duration.AddDuration ("fireDPS", Char3Cfg.instance.c3FireDpsDur * 2);
						} else {
							ene.duration.AddDuration ("fireDPS", Char3Cfg.instance.c3FireDpsDur);
						}
					}
				}
			}
		} else if(WeaponManager.instance.weaponType == 3){ //behemoth
			// The behemoth follow-up enables the laser at zero rotation and restarts the claw-jump
			// animation. It launches harder (0.98 × baseClawJumpChar) and starts the 0.8 s
			// "RollingSlash" that Update uses to switch the laser off.
			this.colRollLaser.SetActive (true);
			this.colRollLaser.transform.eulerAngles = Vector3.zero;
			CharManager.instance.animator.Play ("Char1ClawJump42", -1, 0f);
			CharManager.instance.platform.rigibody.velocity = new Vector3 (CharManager.instance.platform.rigibody.velocity.x, SpeedManager.instance.baseClawJumpChar * 0.98f, 0f);
			CharManager.instance.platform.isClawJump = false;
			CharManager.instance.duration.AddDuration ("RollingSlash", 0.8f);
		}
	}
}
