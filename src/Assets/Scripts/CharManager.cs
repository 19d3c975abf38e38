/*
 * Drives the player character's combat reactions: incoming damage, revival, the rolling-claw grab
 * on enemies and chain lightning. Awake registers one shared instance, caches the sibling
 * components and preloads claws. GetHit filters hits through invincibility flags and timers,
 * drains shield before HP, and on a lethal hit with a revive source plays a revive sequence that
 * freezes the body and takes away control. Revive later undoes that freeze. RollingClaw and
 * RollingClawManual apply the same platformer-state gates before handing an enemy to
 * RollingClawEnemy, which passes the target to the hellbreak component. Most timing is shared
 * through string-keyed DurationObj timers.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharManager : MonoBehaviour
{
	private void Awake()
	{
		// The first CharManager becomes the shared instance and a duplicate destroys its own
		// GameObject. Destroy is deferred to the end of the frame, so the rest of Awake still runs
		// on a duplicate.
		if (CharManager.instance == null)
		{
			CharManager.instance = this;
		}
		else if (CharManager.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.platform = base.GetComponent<CharPlatformer>();
		this.hellbreak = base.GetComponent<CharHellbreak>();
		this.animator = base.GetComponent<Animator>();
		this.myRigidbody = base.GetComponent<Rigidbody2D>();
		this.myRender = base.GetComponent<SpriteRenderer>();
		// The sprite starts hidden.
		this.myRender.enabled = false;
		if (this.platform != null)
		{
			// The claw-check collider starts disabled, and only when a CharPlatformer is attached.
			this.platform.rollingClawCheck.GetComponent<BoxCollider2D>().enabled = false;
		}
		this.colider = base.GetComponent<BoxCollider2D>();
		this.duration = base.GetComponent<DurationObj>();
		if (RelicManager.instance != null && RelicManager.instance.invisibleChar)
		{
			// A zero-length DOFade sets alpha to 0 at once, so the invisibleChar relic leaves the
			// renderer's enabled state alone but draws nothing.
			this.myRender.DOFade(0f, 0f);
		}
		// Needs LevelManager.instance to be assigned before this Awake runs; three claws of the
		// level's clawSide are pooled ahead of use.
		ClawPool.Preload(LevelManager.instance.clawSide, 3);
		// Keeps the parent the character started under.
		this.transformParent = base.transform.parent;
	}

	private void Start()
	{
	}

	public void HitStop(float dur)
	{
		// The speed is saved only while the animator is still running, so a second HitStop during
		// a freeze does not overwrite tempAnimSpeedHit with 0.
		if (this.animator.speed > 0f)
		{
			this.tempAnimSpeedHit = this.animator.speed;
			this.animator.speed = 0f;
		}
		this.duration.AddDuration("HitStop", dur);
		this.platform.isHitStop = true;
	}

	public void CharUpgradeTalent()
	{
		// Upgrades talents by one, passing whether the character is in the secret room.
		TalentManager.instance.OnUpgrade(this.inSecretRoom, 1);
	}

	public void Revive()
	{
		// Acts only if some revive source remains. HP is zeroed and then one source is spent,
		// checked in the order revivePercent2, revivePercent, relic revive. The spent source is
		// zeroed so it works once. Example: revivePercent2 = 0.5 and full HP 200 leaves HP at 100.
		if (CharStatsManager.instance.revivePercent > 0f || CharStatsManager.instance.revivePercent2 > 0f || RelicManager.instance.revive > 0f)
		{
			// Undoes the Static body type set by GetHit's revive branch.
			CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Dynamic;
			HPManager.instance.SetHp(0f);
			if (CharStatsManager.instance.revivePercent2 > 0f)
			{
				HPManager.instance.RestoreHp(CharStatsManager.instance.revivePercent2 * HPManager.instance.GetFullHp(), false);
				CharStatsManager.instance.revivePercent2 = 0f;
			}
			else if (CharStatsManager.instance.revivePercent > 0f)
			{
				HPManager.instance.RestoreHp(CharStatsManager.instance.revivePercent * HPManager.instance.GetFullHp(), false);
				CharStatsManager.instance.revivePercent = 0f;
			}
			else if (RelicManager.instance.revive > 0f)
			{
				HPManager.instance.RestoreHp(RelicManager.instance.revive * HPManager.instance.GetFullHp(), false);
				RelicManager.instance.revive = 0f;
			}
			LevelManager.instance.GreenFlashing(1f, 1f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("greensoul-consume"), 0f);
			// Reverses the isPlayScene and controlEnable values that GetHit's revive branch set.
			InGameManager.instance.isPlayScene = false;
			InGameManager.instance.controlEnable = true;
			if (RelicManager.instance.disableHeal)
			{
				HPManager.instance.SubtractHp(0f, 0f, false, true);
			}
		}
	}

	public void RollingClawEnemy(Enemy enemyTarget, bool moveToTarget = false)
	{
		// Skips enemies already dead, not claw-able, or still in their DelayHellbreak timer.
		if (!enemyTarget.duration.IsRunning("DelayHellbreak") && enemyTarget.hp > 0f && enemyTarget.canRollingClaw && enemyTarget.rollingClawable)
		{
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokHellbreak"), 0f);
			// The int Random.Range excludes its maximum, so this yields 1 to 3 and the extra claw
			// voice plays two times in three. Range(0, 2) picks variant 0 or 1, suffixed with the
			// selected hero number.
			if (UnityEngine.Random.Range(1, 4) <= 2)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("vfxClaw" + UnityEngine.Random.Range(0, 2) + "-" + GlobalCfg.instance.heroSelected), 0f);
			}
			// Staying enemies, or a forced move, pull the character to the enemy over 0.3 s after
			// earlier tweens are killed. Otherwise the enemy is snapped onto the character and
			// gravity is turned off so the character hangs in place.
			if (enemyTarget.isStayRollingClaw | moveToTarget)
			{
				this.myRigidbody.DOKill(false);
				if (enemyTarget.centerPoint != null)
				{
					this.myRigidbody.DOMove(enemyTarget.centerPoint.transform.position, 0.3f, false);
				}
				else
				{
					this.myRigidbody.DOMove(enemyTarget.transform.position, 0.3f, false);
				}
			}
			else
			{
				enemyTarget.gameObject.transform.position = CharManager.instance.transform.position;
				this.myRigidbody.gravityScale = 0f;
			}
			this.platform.rollixClawBox.enabled = false;
			this.platform.isClawJump = false;
			this.platform.isRollingClaw = true;
			this.myRigidbody.velocity = new Vector3(0f, 0f, 0f);
			// The hellbreak component reads its target from these two fields.
			this.hellbreak.targetHellbreak = enemyTarget.gameObject;
			this.hellbreak.enemyTarget = enemyTarget;
			enemyTarget.HitStop(2f);
			// The clip name comes from weaponType + 1, so weaponType 0 plays "RollingClaw1".
			this.animator.Play("RollingClaw" + Mathf.RoundToInt((float)(WeaponManager.instance.weaponType + 1)), -1, 0f);
			// Enemies flagged isSubtractHPHellbreak keep acting instead of being paused.
			if (!enemyTarget.isSubtractHPHellbreak)
			{
				enemyTarget.PauseEnemy();
			}
			AchievementCfg.instance.ctrHellbreak++;
		}
	}

	public void RollingClawManual(Collider2D other)
	{
		// Called with a collider contact. It first keeps the hellbreak prompt icon above the
		// enemy's topPoint, then grabs only when the action input is pressed.
		if (other.gameObject.tag == "Enemies" && InGameManager.instance.controlEnable && HPManager.instance.GetHp() > 0f)
		{
			Enemy enemy = other.GetComponent<Enemy>();
			if (UIManager.instance.hellbreakIcon.activeSelf && enemy.topPoint != null)
			{
				UIManager.instance.hellbreakIcon.transform.position = new Vector2(enemy.topPoint.position.x, enemy.topPoint.position.y);
			}
			// Uses the same state gates as RollingClaw but does not check the manualHellbreak
			// option.
			if (InputGameManager.instance.action.Action && !this.platform.isGetHit && !this.platform.isDashing && !this.platform.isAttacking && !this.hellbreak.isHellbreak && !this.platform.isRollingClaw && this.platform.isClawJump)
			{
				this.RollingClawEnemy(enemy, false);
			}
		}
	}

	public void RollingClaw(Collider2D other)
	{
		// The automatic grab runs only while the manualHellbreak option is off. The cheap flag
		// checks come before the tag and component lookups.
		if (!SaveDataGame.instance.optionData.manualHellbreak && InGameManager.instance.controlEnable && !this.platform.isGetHit && !this.platform.isDashing && !this.platform.isAttacking && !this.hellbreak.isHellbreak && !this.platform.isRollingClaw && this.platform.isClawJump && HPManager.instance.GetHp() > 0f && other.gameObject.tag == "Enemies")
		{
			Enemy enemy = other.gameObject.GetComponent<Enemy>();
			this.RollingClawEnemy(enemy, false);
		}
	}

	public void GetHit(int damage, bool throughinvinscible = false)
	{
		// Mathf.RoundToInt rounds halves to even: 10 × 0.25 = 2.5 becomes 2, while 10 × 0.5 = 5.
		if (CharStatsManager.instance.decDmgHarmless > 0f)
		{
			damage = Mathf.RoundToInt((float)damage * CharStatsManager.instance.decDmgHarmless);
		}
		bool takeHit = false;
		// A normal hit lands only when every invincibility timer and flag is clear, no grab or
		// hellbreak is running, and the scene is not one of the intro scenes. throughinvinscible
		// bypasses all of this, and otherwise the invincible flag always blocks the hit.
		if (!throughinvinscible && !this.duration.IsRunning("Invincible") && !this.platform.isFlashing && !this.platform.isGetHit && !this.hellbreak.isHellbreak && !this.platform.isRollingClaw && !CharManager.instance.invincible && InGameManager.instance.sceneName != "Intro1" && InGameManager.instance.sceneName != "Intro2" && InGameManager.instance.sceneName != "IntroGlobal")
		{
			takeHit = true;
		}
		if (throughinvinscible)
		{
			takeHit = true;
		}
		else if (this.invincible)
		{
			takeHit = false;
		}
		if (takeHit)
		{
			// Any accepted hit refreshes the Chaosguard timer, including hits the shield absorbs.
			if (CharStatsManager.instance.durChaosguard > 0f)
			{
				CharManager.instance.duration.AddDuration("ShieldChaosguard", CharStatsManager.instance.durChaosguard);
			}
			if (HPManager.instance.shieldHp > 0f)
			{
				ComboHitManager.instance.ResetCounterComboHit();
				MainCamera.instance.CamShakePreset(false, "HitShake");
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"), 0f);
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("shieldHit"), 0f);
				VfxCharGetHit.instance.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 1f, 0f);
				VfxCharGetHit.instance.myRenderer.enabled = true;
				VfxCharGetHit.instance.myAnimator.Play("VfxHitOnChar1", -1, 0f);
				VfxCharGetHit.instance.transform.localScale = base.transform.localScale;
				// increaseDamageTaken is a fraction added on top, applied on the shield path only:
				// 10 damage at 0.2 becomes 12 shield loss.
				damage += Mathf.RoundToInt((float)damage * RelicManager.instance.increaseDamageTaken);
				HPManager.instance.shieldHp -= (float)damage;
				if (RelicManager.instance.oneHit)
				{
					HPManager.instance.shieldHp = 0f;
				}
				this.duration.AddDuration("Invincible", 1.5f);
				// When the shield breaks, it is clamped to 0, its timer is stopped, the break
				// animation plays and the Shield power-up is removed.
				if (HPManager.instance.shieldHp <= 0f)
				{
					this.duration.StopDuration("durationShield");
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ShieldOver"), 0f);
					HPManager.instance.shieldHp = 0f;
					this.shieldVFX.GetComponent<Animator>().Play("PUEffectShieldExplode");
					PowerUpManager.instance.RemovePowerUp("Shield", "Item");
				}
			}
			else if (HPManager.instance.GetHp() > 0f)
			{
				if (CharStatsManager.instance.haveTLCombustion)
				{
					// The Combustion and Shockwrath talents fire from the claw-check point before
					// the damage is applied.
					CharManager.instance.hellbreak.CheckSpecialHellbreak(true, this.platform.rollingClawCheck);
				}
				if (CharStatsManager.instance.haveTLShockwrath)
				{
					CharManager.instance.ChainLightning(this.platform.rollingClawCheck, 3);
				}
				HPManager.instance.SubtractHp(damage, CharStatsManager.instance.reduceDmgTLDemonhide, false, true);
				// The number shown comes from lastDamage, so it reflects what SubtractHp applied
				// after the Demonhide reduction.
				LevelManager.instance.ShowDamageNumberChar(new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 1f), Mathf.RoundToInt(HPManager.instance.lastDamage), 3f);
				VfxCharGetHit.instance.transform.position = new Vector3(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 1f, 0f);
				VfxCharGetHit.instance.myRenderer.enabled = true;
				VfxCharGetHit.instance.myAnimator.Play("VfxHitOnChar1", -1, 0f);
				VfxCharGetHit.instance.transform.localScale = CharManager.instance.transform.localScale;
				InputGameManager.instance.VibrateGamepad(0.3f, 0.8f, 0f, 0f, 0f);
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"), 0f);
				if (CharStatsManager.instance.haveTLRagingsoul)
				{
					CharManager.instance.duration.AddDuration("RagingsoulDur", CharStatsManager.instance.durTLRagingsoul);
				}
				LevelManager.instance.bloodScreen.enabled = true;
				LevelManager.instance.bloodScreen.color = new Color(1f, 1f, 1f, 1f);
				// The blood overlay appears at full alpha, holds for 2 s, then fades out over 2 s.
				LevelManager.instance.bloodScreen.DOFade(0f, 2f).SetDelay(2f).SetAutoKill(true);
				MainCamera.instance.CamShakePreset(false, "HitShake");
				// HP is read again after the subtraction to separate surviving from lethal hits.
				if (HPManager.instance.GetHp() > 0f)
				{
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("getHit" + GlobalCfg.instance.heroSelected), 0f);
					CharManager.instance.platform.rigibody.DOKill(false);
					ComboHitManager.instance.ResetCounterComboHit();
					this.platform.isGetHit = true;
					this.platform.isFalling = false;
					this.platform.isJumping = true;
					// Knockback is a 7-unit upward velocity on a dynamic body. The GetHit and
					// Invincible timers both last 0.6 s.
					this.platform.rigibody.velocity = new Vector3(0f, 7f, 0f);
					this.platform.rigibody.bodyType = RigidbodyType2D.Dynamic;
					this.duration.AddDuration("GetHit", 0.6f);
					this.duration.AddDuration("Invincible", 0.6f);
					// A hit cancels wall sliding and hides both wall-slide dust effects.
					if (CharManager.instance.platform.isWallSlide)
					{
						this.platform.isWallSlide = false;
						this.platform.isLeftWallSlide = false;
						this.platform.isRightWallSlide = false;
						DustWallSlide1.instance.myRenderer.enabled = false;
						DustWallSlide2.instance.myRenderer.enabled = false;
						return;
					}
				}
				else
				{
					// A lethal hit with a revive source left does not restore HP here. It plays
					// the revive effects, grows the shockwave from 0.01 to 3 scale over 1 s while
					// fading it out, makes the body Static, disables control and grants 2 s of
					// invincibility.
					if (CharStatsManager.instance.revivePercent > 0f || CharStatsManager.instance.revivePercent2 > 0f || RelicManager.instance.revive > 0f)
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar2"), 0f);
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);
						MainCamera.instance.CamShakePreset(false, "UpgradingTalent");
						LevelManager.instance.WhiteFlash(0.5f, 0.2f);
						LevelManager.instance.shockwaveRenderer.DOFade(1f, 0f);
						LevelManager.instance.shockwave.transform.position = new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 1.5f);
						LevelManager.instance.shockwave.transform.DOScale(0.01f, 0f);
						LevelManager.instance.shockwave.transform.DOScale(3f, 1f);
						LevelManager.instance.shockwaveRenderer.DOFade(0f, 1f);
						this.animator.Play("Revive");
						InGameManager.instance.isPlayScene = true;
						InGameManager.instance.controlEnable = false;
						this.duration.AddDuration("Invincible", 2f);
						CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Static;
						return;
					}
					// A lethal hit with no revive source left only plays the hit voice here.
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("getHit" + GlobalCfg.instance.heroSelected), 0f);
				}
			}
		}
	}

	public void ChainLightning(Transform posInit, int maxCharge)
	{
		// Walks arrEnemy in order and charges the first maxCharge living enemies within 8 units of
		// posInit. An enemy whose aim point, centerPoint or else its transform, sits exactly at
		// posInit is skipped.
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("chainLightning"), 0f);
		int ctrCharge = 0;
		int ctrDead = 0;
		// ctrDead never exceeds ctrCharge, which never exceeds maxCharge, so six slots hold every
		// kill while maxCharge is at most 6. GetHit passes 3.
		Enemy[] arrDeadEnemy = new Enemy[6];
		foreach (Enemy enemy in LevelManager.instance.arrEnemy)
		{
			if (enemy != null && ctrCharge < maxCharge && enemy.hp > 0f && Vector2.Distance(posInit.position, enemy.transform.position) <= 8f && posInit.position != (enemy.centerPoint != null ? enemy.centerPoint.position : enemy.transform.position))
			{
				Vector3 targetPos = (enemy.centerPoint != null) ? enemy.centerPoint.position : enemy.transform.position;
				// Atan2 converted to degrees: a target 3 right and 3 up of posInit gives 45°. The
				// bolt is stretched to the distance between the two points.
				float angle = Mathf.Atan2(targetPos.y - posInit.position.y, targetPos.x - posInit.position.x) / Mathf.PI * 180f;
				if (enemy.centerPoint != null)
				{
					ChainLightningPool.Spawn(LevelManager.instance.chainLightning, posInit.position, new Vector3(0f, 0f, angle), Vector2.Distance(posInit.position, enemy.centerPoint.position));
					ImpactLightningPool.Spawn(LevelManager.instance.impactLightning, enemy.centerPoint.position);
				}
				else
				{
					ChainLightningPool.Spawn(LevelManager.instance.chainLightning, posInit.position, new Vector3(0f, 0f, angle), Vector2.Distance(posInit.position, enemy.transform.position));
					ImpactLightningPool.Spawn(LevelManager.instance.impactLightning, enemy.transform.position);
				}
				// Bolt damage comes from the selected hero's config. Hero 1 and hero 2 have their
				// own, and any other value uses hero 3's.
				if (GlobalCfg.instance.heroSelected == 1)
				{
					enemy.GetHit(Char1Cfg.instance.c1LghtDmg, 3f);
				}
				else if (GlobalCfg.instance.heroSelected == 2)
				{
					enemy.GetHit(Char2Cfg.instance.c2LghtDmg, 3f);
				}
				else
				{
					enemy.GetHit(Char3Cfg.instance.c3LghtDmg, 3f);
				}
				enemy.ColorToRed(0.3f);
				enemy.HitStop(0.5f);
				ctrCharge++;
				// Killed enemies are collected, and Dead is deferred until the scan of arrEnemy
				// has finished.
				if (enemy.hp <= 0f)
				{
					AchievementCfg.instance.SubmitStats("STA_Thunder", 1);
					MainCamera.instance.CamShakePreset(false, "DeadShake");
					arrDeadEnemy[ctrDead] = enemy;
					ctrDead++;
				}
			}
		}
		for (int i = 0; i < ctrDead; i++)
		{
			arrDeadEnemy[i].Dead(1);
		}
	}

	/// <summary>
	/// Assigned in Awake by the first CharManager to wake.
	/// </summary>
	public static CharManager instance;

	public Animator clawAnimator;

	public DurationObj duration;

	public BoxCollider2D colider;

	public SpriteRenderer myRender;

	public Animator animator;

	public Rigidbody2D myRigidbody;

	public CharPlatformer platform;

	public CharHellbreak hellbreak;

	public bool attackEnable;

	/// <summary>
	/// Blocks every hit except those passed with throughinvinscible.
	/// </summary>
	public bool invincible;

	public float tempAnimSpeedHellbreak;

	/// <summary>
	/// The animator speed saved by HitStop before freezing.
	/// </summary>
	public float tempAnimSpeedHit;

	public GameObject regenHpVfx;

	/// <summary>
	/// Plays its explode clip when the shield is used up.
	/// </summary>
	public GameObject shieldVFX;

	public GameObject multiplyVFX;

	public GameObject lightningDash;

	/// <summary>
	/// The parent recorded in Awake.
	/// </summary>
	public Transform transformParent;

	public int currentAttackType = 1;

	public int attackType = 1;

	public int maxCombo = 3;

	public float scaleImage = 1f;

	public bool inTalentRoom;

	/// <summary>
	/// Forwarded to TalentManager when talents are upgraded.
	/// </summary>
	public bool inSecretRoom;
}
