/// <summary>
/// Hitbox for a melee claw swing. When it enters an enemy's trigger, it rolls damage, checks
/// whether the enemy blocks by facing, and applies the hit. It pauses the character, the claw and
/// the enemy, and spawns an impact effect. It adds weapon effects (chain lightning for weapon 1,
/// fire damage over time for weapon 2), then handles kills, combo count and life steal. With the
/// attackBullet relic it also destroys attackable enemy bullets. Start caches components, and
/// CheckHitStop restores the animator each fixed step once the pause ends. ColiderOn, ColiderOff
/// and EndAnimation are not called here; EndAnimation returns the object to ClawPool.
/// </summary>
public class ClawSide : UnityEngine.MonoBehaviour
{
	private void Start()
	{
		this.duration = base.GetComponent<DurationObj>();
		this.animator = base.GetComponent<UnityEngine.Animator>();
		this.clawColider = base.GetComponent<UnityEngine.Collider2D>();
	}

	private void FixedUpdate()
	{
		this.CheckHitStop();
	}

	public void HitStop(float dur)
	{
		// The speed is saved only when it is above zero. A second hit-stop during a freeze then
		// keeps the real speed instead of saving 0.
		if (this.animator.speed > 0f)
		{
			this.tempSpeed = this.animator.speed;
		}
		this.animator.speed = 0f;
		this.duration.AddDuration("HitStop", dur);
		this.isHitStop = true;
	}

	public void CheckHitStop()
	{
		// Once the "HitStop" timer reaches zero, the saved speed is restored and the flag cleared.
		if (this.isHitStop && this.duration.GetTimeDuration("HitStop") <= 0f)
		{
			this.animator.speed = this.tempSpeed;
			this.isHitStop = false;
		}
	}

	private void ColiderOn()
	{
		this.clawColider.enabled = true;
	}

	private void ColiderOff()
	{
		this.clawColider.enabled = false;
	}

	private void OnTriggerEnter2D(UnityEngine.Collider2D other)
	{
		if (other.gameObject.tag == "Enemies" && other.GetComponent<Enemy>() != null)
		{
			Enemy enemy = other.GetComponent<Enemy>();
			// An enemy whose "DelayCannotGetHit" timer is running ignores the claw completely: no
			// sound, zoom or damage.
			if (!enemy.duration.IsRunning("DelayCannotGetHit"))
			{
				bool isDefended = false;
				MainCamera.instance.ZoomTransition(FeelCfg.instance.zoomLvlAttackHit, FeelCfg.instance.speedZoomAttackHit);
				LevelManager.instance.duration.AddDuration("BackToIdleZoom", 1.5f);
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("PlayerScratch" + UnityEngine.Mathf.FloorToInt(UnityEngine.Random.Range(1, 4))), 0f);
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"), 0f);
				InputGameManager.instance.VibrateGamepad(0.25f, 0.6f, 0f, 0f, 0f);
				// Damage is the combo step's base plus Random.Range(-1, 3), an integer from -1 to
				// 2. A base of 10 gives 9 to 12.
				int damage = UnityEngine.Mathf.FloorToInt(DamageManager.instance.CharDamageByType(CharManager.instance.currentAttackType) + UnityEngine.Random.Range(-1, 3));
				// Blocking is checked only for enemies that defend by facing and are not
				// attacking. mirrored flips which scale sign counts as facing the character. A
				// non-mirrored enemy with scale x ≥ 1 and the character to its right blocks.
				if (enemy.isDefendOnFacing && !enemy.isAttack)
				{
					if (enemy.mirrored)
					{
						if (CharManager.instance.transform.position.x < enemy.transform.position.x && enemy.transform.localScale.x >= 1f)
						{
							isDefended = true;
						}
						if (CharManager.instance.transform.position.x > enemy.transform.position.x && enemy.transform.localScale.x <= -1f)
						{
							isDefended = true;
						}
					}
					else
					{
						if (CharManager.instance.transform.position.x > enemy.transform.position.x && enemy.transform.localScale.x >= 1f)
						{
							isDefended = true;
						}
						if (CharManager.instance.transform.position.x < enemy.transform.position.x && enemy.transform.localScale.x <= -1f)
						{
							isDefended = true;
						}
					}
					if (isDefended)
					{
						enemy.animator.SetTrigger("Defend");
						// A blocked hit still goes through GetHit, but with 0 damage.
						damage = 0;
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("spiderShield"), 0f);
					}
				}
				if (!isDefended)
				{
					damage = CharStatsManager.instance.AddingBonusDamage(damage, other.gameObject, false);
					if (WeaponManager.instance.weaponType != 0)
					{
						// Non-default weapons add bnsDmgAllWeapon × the ceiling of the base
						// damage, rounded. With a bonus of 0.2 and a base of 10.4, that is 0.2 ×
						// 11 = 2.2, which rounds to 2.
						damage += UnityEngine.Mathf.RoundToInt(CharStatsManager.instance.bnsDmgAllWeapon * UnityEngine.Mathf.CeilToInt(DamageManager.instance.CharDamageByType(CharManager.instance.currentAttackType)));
					}
				}
				enemy.GetHit(damage, 3f);
				if (!isDefended)
				{
					if (enemy.isBoss)
					{
						enemy.BossHit(0.2f);
					}
					else if (enemy.isWhiteHit)
					{
						enemy.ColorToWhite(0.3f);
					}
					else
					{
						enemy.ColorToRed(0.3f);
					}
				}
				CharManager.instance.HitStop(this.durHitStop);
				// An airborne hit stops the character's motion and gravity. "attackFlyDelay" (0.3
				// s for hero 4, otherwise 0.35 s) times the pause, which
				// Char3Attack.CheckAttackFly ends by restoring gravity.
				if (!CharManager.instance.platform.isOnFloor && !this.disableCharStop)
				{
					if (GlobalCfg.instance.heroSelected == 4)
					{
						CharManager.instance.duration.AddDuration("attackFlyDelay", 0.3f);
					}
					else
					{
						CharManager.instance.duration.AddDuration("attackFlyDelay", 0.35f);
					}
					CharManager.instance.myRigidbody.velocity = new UnityEngine.Vector3(0f, 0f, 0f);
					CharManager.instance.myRigidbody.gravityScale = 0f;
				}
				this.HitStop(this.durHitStop);
				enemy.HitStop(0.5f);
				// A blocked hit spawns impact variant 4 at defendPoint. Otherwise variant 1 or 2
				// spawns at the enemy's centre, or at the collider's position when the enemy has
				// no centre point.
				if (enemy.centerPoint != null)
				{
					if (isDefended)
					{
						ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, enemy.defendPoint.position, base.transform.rotation, CharManager.instance.transform.localScale, 4);
					}
					else
					{
						ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, enemy.centerPoint.transform.position, base.transform.rotation, CharManager.instance.transform.localScale, UnityEngine.Random.Range(1, 3));
					}
				}
				else if (isDefended)
				{
					ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, enemy.defendPoint.position, base.transform.rotation, CharManager.instance.transform.localScale, 4);
				}
				else
				{
					ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, other.transform.position, base.transform.rotation, CharManager.instance.transform.localScale, UnityEngine.Random.Range(1, 3));
				}
				if (WeaponManager.instance.weaponType == 1)
				{
					// The third combo step passes 3 to ChainLightning, and the other steps pass 1.
					if (CharManager.instance.currentAttackType == 3)
					{
						CharManager.instance.ChainLightning(enemy.centerPoint, 3);
					}
					else
					{
						CharManager.instance.ChainLightning(enemy.centerPoint, 1);
					}
				}
				else if (WeaponManager.instance.weaponType == 2)
				{
					// Fire effects spawn only when the enemy is not fire-immune and has none yet,
					// at up to three set points. The "fireDPS" timer is added on every weapon 2
					// hit, twice as long for bosses and mini-bosses.
					if (!enemy.isAntiFire && enemy.myBuff.arrFireDps.Count <= 0)
					{
						if (enemy.isBoss || enemy.isMiniBoss)
						{
							enemy.duration.AddDuration("dmgFireDPS", 0.5f);
						}
						else
						{
							enemy.duration.AddDuration("dmgFireDPS", 0.25f);
						}
						for (int i = 0; i < 3; i++)
						{
							if (enemy.myBuff.arrPosFireDps[i] != null)
							{
								enemy.myBuff.arrFireDps.Add(FireDPSPool.Spawn(LevelManager.instance.fireDps, enemy.myBuff.arrPosFireDps[i].position, other.transform));
							}
						}
					}
					if (enemy.isBoss || enemy.isMiniBoss)
					{
						enemy.duration.AddDuration("fireDPS", Char1Cfg.instance.c1FireDpsDur * 2f);
					}
					else
					{
						enemy.duration.AddDuration("fireDPS", Char1Cfg.instance.c1FireDpsDur);
					}
				}
				// A kill is recorded in stats by weapon (0 versus any other), plus a separate stat
				// for the third combo step with weapon 3, before Dead is called.
				if (enemy.hp <= 0f)
				{
					if (WeaponManager.instance.weaponType == 0)
					{
						AchievementCfg.instance.SubmitStats("STA_DemonsKilled0", 1);
					}
					if (WeaponManager.instance.weaponType != 0)
					{
						AchievementCfg.instance.SubmitStats("STA_DemonsKilled1", 1);
					}
					if (WeaponManager.instance.weaponType == 3 && CharManager.instance.currentAttackType == 3)
					{
						AchievementCfg.instance.SubmitStats("STA_Slaughter", 1);
					}
					MainCamera.instance.CamShakePreset(false, "DeadShake");
					enemy.deadByHit = true;
					enemy.Dead(1);
				}
				else
				{
					MainCamera.instance.CamShakePreset(false, "HitShake");
				}
				if (!isDefended)
				{
					// Only unblocked hits raise the combo counter.
					ComboHitManager.instance.IncreaseCounterComboHit(10);
				}
				if (CharStatsManager.instance.chanceNecropyre > 0)
				{
					// Random.Range(0, 100) returns 0 to 99, so a chance of 25 heals on 25 of the
					// 100 values. It restores damage × percentNecropyre, and only when the hit did
					// damage.
					int chance = UnityEngine.Random.Range(0, 100);
					if (CharStatsManager.instance.chanceNecropyre > chance && damage > 0)
					{
						HPManager.instance.RestoreHp((float)damage * CharStatsManager.instance.percentNecropyre, false);
					}
				}
			}
		}
		// With the attackBullet relic, the claw cancels enemy bullets marked attackable and not
		// cantDestroyed, playing their impact animation when they have one.
		if (RelicManager.instance.attackBullet && other.gameObject.tag == "BulletEnemy" && other.GetComponent<BulletBehavior>() != null)
		{
			BulletBehavior bullet = other.GetComponent<BulletBehavior>();
			if (bullet.attackable && !bullet.cantDestroyed)
			{
				if (other.GetComponent<BulletEnemy>() != null && !other.GetComponent<BulletEnemy>().dontHaveImpact)
				{
					bullet.animator.Play("ImpactBullet" + bullet.tipe);
					other.transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
				}
				bullet.isDestroyed = true;
			}
		}
	}

	private void EndAnimation()
	{
		ClawPool.Despawn(base.gameObject);
	}

	public UnityEngine.Animator animator;

	public float shakeAmpNoHit;

	public float shakeFreqNoHit;

	public float shakeDurNoHit;

	public float shakeAmpGetHit;

	public float shakeFreqGetHit;

	public float shakeDurGetHit;

	public float shakeAmpExplode;

	public float shakeFreqExplode;

	public float shakeDurExplode;

	/// <summary>
	/// One length used for the pause of both the character and the claw.
	/// </summary>
	public float durHitStop;

	public bool isHitStop;

	/// <summary>
	/// Animator speed saved before a hit-stop, restored by CheckHitStop.
	/// </summary>
	private float tempSpeed;

	/// <summary>
	/// When set, an airborne hit does not freeze the character in the air.
	/// </summary>
	public bool disableCharStop;

	public DurationObj duration;

	private UnityEngine.Collider2D clawColider;
}
