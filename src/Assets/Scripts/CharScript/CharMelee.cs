/*
 * Drives the character's melee combo. Each frame, ControlAttack turns the attack button into one
 * press per hold and sets platform.isAttacking, either directly or through CheckJumpAttack, which
 * may dash the character onto the nearest enemy in front. ShowClawSide, AttackStart and AttackEnd
 * are not called in this file. They spawn the claw hitbox, move the body for the current combo
 * step, and end or chain the swing. The combo step lives in CharManager.attackType: ShowClawSide
 * advances it, and FixedUpdate resets it to 1 when the 2.5 s timer started in AttackStart ends.
 * All shared state goes through the CharManager, WeaponManager and InputGameManager singletons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class CharMelee : MonoBehaviour
{
	/// <summary>
	/// This is the prefab handed to ClawPool.Spawn for every swing.
	/// </summary>
	public GameObject clawSide;

	/// <summary>
	/// Edge state of the attack button: 0 means released, 1 means just pressed and consumed in the
	/// same call, 2 means still held after consumption.
	/// </summary>
	public int attackPressed;

	/// <summary>
	/// When false, CheckJumpAttack skips the enemy search and dash, and only sets isAttacking.
	/// </summary>
	public bool firstAttackDashEnemy;

	/// <summary>
	/// Set when a dash toward an enemy starts and cleared when CheckJumpAttack chooses a plain
	/// attack. While it is true, no new dash starts, and only then does CompleteJumpAttack act.
	/// </summary>
	public bool isJumpAttack;

	/// <summary>
	/// Its position is the centre of the 3 by 1.5 overlap box that detects an enemy already in
	/// reach.
	/// </summary>
	public BoxCollider2D colEnemy;

	public LayerMask lyrEnemy;

	/// <summary>
	/// Platform layers; a hit on them between the character and the target cancels the dash.
	/// </summary>
	public LayerMask lyrPlatform;

	private void Start()
	{
		attackPressed = 0;
	}

	private void Update()
	{
		ControlAttack();
	}

	private void FixedUpdate()
	{
		SetAnimatorChar1();
		CheckAttackFly();
		// When the AttackStyleReset timer ends, the next swing is step 1 again.
		if (CharManager.instance.duration.OnEnded("AttackStyleReset"))
		{
			CharManager.instance.attackType = 1;
			CharManager.instance.currentAttackType = 1;
		}
	}

	public void ControlAttack()
	{
		// No attack input is read while control is locked, attacks are disabled, the game is
		// paused, or the character is hit, rolling or in a hellbreak.
		if (!InGameManager.instance.controlEnable || !CharManager.instance.attackEnable || InGameManager.instance.isPaused || CharManager.instance.platform.isGetHit || CharManager.instance.platform.isRollingClaw || CharManager.instance.hellbreak.isHellbreak)
		{
			return;
		}
		// Trace: on the first pressed frame 0 becomes 1 and then 2 below, and the code continues.
		// On later held frames it stays 2 and returns. Releasing resets it to 0, so holding never
		// repeats attacks.
		if (InputGameManager.instance.action.Attack && attackPressed == 0)
		{
			attackPressed = 1;
		}
		if (!InputGameManager.instance.action.Attack)
		{
			attackPressed = 0;
		}
		if (attackPressed != 1)
		{
			return;
		}
		attackPressed = 2;
		// The press is buffered for 0.1 s before the busy check, so a press during a swing lets
		// AttackEnd chain the next one.
		CharManager.instance.duration.AddDuration("PressingButton", 0.1f);
		if (CharManager.instance.platform.isAttacking)
		{
			return;
		}
		if (CharManager.instance.platform.isOnFloor)
		{
			CheckJumpAttack();
		}
		else
		{
			// Airborne without a wall slide, the attack goes through the dash check; on the floor
			// the call above does the same.
			if (!CharManager.instance.platform.isWallSlide)
			{
				CheckJumpAttack();
				return;
			}
			// With noWallSlide, the first enemy within 3 units gets a rolling claw after the wall
			// slide is cleared. rolledToEnemy keeps the later enemies in the loop from also
			// triggering one.
			if (CharStatsManager.instance.noWallSlide)
			{
				bool rolledToEnemy = false;
				foreach (Enemy enemy in LevelManager.instance.arrEnemy)
				{
					if (Vector2.Distance(enemy.transform.position, CharManager.instance.transform.position) < 3f && !rolledToEnemy)
					{
						rolledToEnemy = true;
						CharManager.instance.platform.rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;
						CharManager.instance.platform.isWallSlide = false;
						CharManager.instance.platform.isRightWallSlide = false;
						CharManager.instance.platform.isLeftWallSlide = false;
						DustWallSlide1.instance.myRenderer.enabled = false;
						DustWallSlide2.instance.myRenderer.enabled = false;
						CharManager.instance.duration.StopDuration("delayFromWall");
						CharManager.instance.platform.animator.SetBool("isWallSlide", CharManager.instance.platform.isWallSlide);
						CharManager.instance.RollingClawEnemy(enemy);
					}
				}
				// If no enemy was close, the character leaves the wall and starts a plain attack.
				if (!rolledToEnemy)
				{
					CharManager.instance.platform.rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;
					CharManager.instance.platform.isWallSlide = false;
					CharManager.instance.platform.isLeftWallSlide = false;
					CharManager.instance.platform.isRightWallSlide = false;
					DustWallSlide1.instance.myRenderer.enabled = false;
					DustWallSlide2.instance.myRenderer.enabled = false;
					CharManager.instance.platform.isAttacking = true;
				}
			}
			else
			{
				// A normal wall slide also detaches and attacks, but it skips CheckJumpAttack, so
				// no dash starts from a wall.
				CharManager.instance.platform.rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;
				CharManager.instance.platform.isWallSlide = false;
				CharManager.instance.platform.isLeftWallSlide = false;
				CharManager.instance.platform.isRightWallSlide = false;
				DustWallSlide1.instance.myRenderer.enabled = false;
				DustWallSlide2.instance.myRenderer.enabled = false;
				CharManager.instance.platform.isAttacking = true;
			}
		}
	}

	/// <summary>
	/// Spends ammo by weapon type, shakes the camera and spawns the hitbox for the current step. It
	/// records that step in currentAttackType, then advances attackType.
	/// </summary>
	public void ShowClawSide()
	{
		WeaponManager.instance.SubtractAmmo(Char1Cfg.instance.c1SubNormWpnAmmo[WeaponManager.instance.weaponType]);
		MainCamera.instance.CamShakePreset(false, "ClawShake");
		if (CharManager.instance.attackType == 1)
		{
			CharManager.instance.currentAttackType = 1;
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ArokMelee_0" + Random.Range(0, 3)));
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawSide"));
			// Facing comes from the sign of localScale.x. Step 1 spawns 0.7 forward and 0.6 up.
			if (base.transform.localScale.x > 0f)
			{
				// Weapon 3 spawns with isSlash false and slides the claw 1.5 units forward over
				// 0.3 s.
				if (WeaponManager.instance.weaponType == 3)
				{
					GameObject claw = ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x + 0.7f, base.transform.position.y + 0.6f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType, isSlash: false);
					claw.transform.DOMoveX(claw.transform.position.x + 1.5f, 0.3f).SetEase(Ease.Linear);
				}
				else
				{
					ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x + 0.7f, base.transform.position.y + 0.6f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType);
				}
			}
			else if (WeaponManager.instance.weaponType == 3)
			{
				GameObject claw = ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x - 0.7f, base.transform.position.y + 0.6f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType, isSlash: false);
				claw.transform.DOMoveX(claw.transform.position.x - 1.5f, 0.3f).SetEase(Ease.Linear);
			}
			else
			{
				ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x - 0.7f, base.transform.position.y + 0.6f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType);
			}
		}
		else if (CharManager.instance.attackType == 2)
		{
			CharManager.instance.currentAttackType = 2;
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ArokMelee_0" + Random.Range(0, 3)));
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawSide"));
			// Step 2 spawns 1 forward and 1.2 up, with the same weapon 3 slide.
			if (base.transform.localScale.x > 0f)
			{
				if (WeaponManager.instance.weaponType == 3)
				{
					GameObject claw = ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x + 1f, base.transform.position.y + 1.2f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType, isSlash: false);
					claw.transform.DOMoveX(claw.transform.position.x + 1.5f, 0.3f).SetEase(Ease.Linear);
				}
				else
				{
					ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x + 1f, base.transform.position.y + 1.2f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType);
				}
			}
			else if (WeaponManager.instance.weaponType == 3)
			{
				GameObject claw = ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x - 1f, base.transform.position.y + 1.2f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType, isSlash: false);
				claw.transform.DOMoveX(claw.transform.position.x - 1.5f, 0.3f).SetEase(Ease.Linear);
			}
			else
			{
				ClawPool.Spawn(clawSide, new Vector3(base.transform.position.x - 1f, base.transform.position.y + 1.2f, base.transform.position.z), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType);
			}
		}
		else
		{
			CharManager.instance.currentAttackType = 3;
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ArokMelee_03"));
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawFinish"));
			float facing;
			if (base.transform.localScale.x > 0f)
			{
				facing = 1f;
			}
			else
			{
				facing = -1f;
			}
			if (WeaponManager.instance.weaponType == 0)
			{
				ClawPool.Spawn(clawSide, new Vector2(base.transform.position.x + 0.7f * facing, base.transform.position.y + 1f), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType);
			}
			else if (WeaponManager.instance.weaponType == 1)
			{
				ClawPool.Spawn(clawSide, new Vector2(base.transform.position.x + 1.3f * facing, base.transform.position.y + 1f), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType);
			}
			else if (WeaponManager.instance.weaponType == 2)
			{
				ClawPool.Spawn(clawSide, new Vector2(base.transform.position.x, base.transform.position.y + 1f), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType, isSlash: true);
			}
			else if (WeaponManager.instance.weaponType == 3)
			{
				ClawPool.Spawn(clawSide, new Vector2(base.transform.position.x + 1.7f * facing, base.transform.position.y + 1f), base.transform.rotation, CharManager.instance.attackType, WeaponManager.instance.weaponType);
			}
		}
		// This wraps past maxCombo. With maxCombo 3 the steps run 1, 2, 3, 1. With maxCombo 2 the
		// finisher branch is never reached.
		CharManager.instance.attackType++;
		if (CharManager.instance.attackType > CharManager.instance.maxCombo)
		{
			CharManager.instance.attackType = 1;
		}
	}

	/// <summary>
	/// Each swing restarts the 2.5 s combo reset timer and copies the step to WeaponManager before
	/// any movement.
	/// </summary>
	public void AttackStart()
	{
		CharManager.instance.duration.AddDuration("AttackStyleReset", 2.5f);
		WeaponManager.instance.attackType = CharManager.instance.attackType;
		// A rolling claw keeps its own motion, so no facing change or lunge is applied.
		if (CharManager.instance.platform.isRollingClaw)
		{
			return;
		}
		if (CharManager.instance.platform.isOnFloor)
		{
			// On the floor, a held direction turns the character and nudges it 0.8 that way over
			// 0.15 s. Step 3 is left out here because it moves below.
			if (InputGameManager.instance.action.Left)
			{
				base.transform.localScale = new Vector3(-1f, 1f, 1f);
				if (CharManager.instance.attackType != 3)
				{
					CharManager.instance.platform.rigibody.DOMoveX(CharManager.instance.platform.rigibody.position.x - 0.8f, 0.15f);
				}
			}
			else if (InputGameManager.instance.action.Right)
			{
				base.transform.localScale = new Vector3(1f, 1f, 1f);
				if (CharManager.instance.attackType != 3)
				{
					CharManager.instance.platform.rigibody.DOMoveX(CharManager.instance.platform.rigibody.position.x + 0.8f, 0.15f);
				}
			}
		}
		// The finisher moves the body according to the weapon. Facing is read after the turn
		// above, so holding Left on the floor lunges left.
		if (CharManager.instance.attackType == 3)
		{
			float facing;
			if (base.transform.localScale.x > 0f)
			{
				facing = 1f;
			}
			else
			{
				facing = -1f;
			}
			if (WeaponManager.instance.weaponType == 0)
			{
				// Weapons 0 and 3 lunge 0.8 forward on the floor, or pop upward at 7 units per
				// second in the air.
				if (CharManager.instance.platform.isOnFloor)
				{
					CharManager.instance.platform.rigibody.DOMoveX(CharManager.instance.platform.rigibody.position.x + 0.8f * facing, 0.15f);
				}
				else
				{
					CharManager.instance.platform.rigibody.velocity = new Vector2(0f, 7f);
				}
			}
			else if (WeaponManager.instance.weaponType == 1)
			{
				// Weapon 1 lunges 1.5 forward over 0.25 s whether grounded or airborne.
				CharManager.instance.platform.rigibody.DOMoveX(CharManager.instance.platform.rigibody.position.x + 1.5f * facing, 0.25f);
			}
			else if (WeaponManager.instance.weaponType == 2)
			{
				// Weapon 2 rises 1.5 units over 0.9 s, shifted 1.5 sideways if a direction is
				// held. This follows the input rather than facing.
				CharManager.instance.myRigidbody.velocity = new Vector2(0f, 0f);
				if (InputGameManager.instance.action.Left)
				{
					CharManager.instance.platform.rigibody.DOMove(new Vector2(CharManager.instance.platform.rigibody.position.x - 1.5f, CharManager.instance.platform.rigibody.position.y + 1.5f), 0.9f).OnComplete(delegate
					{
						FinishAttack2();
					});
				}
				else if (InputGameManager.instance.action.Right)
				{
					CharManager.instance.platform.rigibody.DOMove(new Vector2(CharManager.instance.platform.rigibody.position.x + 1.5f, CharManager.instance.platform.rigibody.position.y + 1.5f), 0.9f).OnComplete(delegate
					{
						FinishAttack2();
					});
				}
				else
				{
					CharManager.instance.platform.rigibody.DOMoveY(CharManager.instance.platform.rigibody.position.y + 1.5f, 0.9f).OnComplete(delegate
					{
						FinishAttack2();
					});
				}
				// Gravity, control and invincibility stay changed until the tween's OnComplete
				// calls FinishAttack2.
				CharManager.instance.platform.rigibody.gravityScale = 0f;
				InGameManager.instance.controlEnable = false;
				CharManager.instance.invincible = true;
			}
			else if (WeaponManager.instance.weaponType == 3)
			{
				if (CharManager.instance.platform.isOnFloor)
				{
					CharManager.instance.platform.rigibody.DOMoveX(CharManager.instance.platform.rigibody.position.x + 0.8f * facing, 0.15f);
				}
				else
				{
					CharManager.instance.platform.rigibody.velocity = new Vector2(0f, 7f);
				}
			}
		}
	}

	/// <summary>
	/// Undoes the weapon 2 finisher. The gravity value 5.8 matches the one CheckAttackFly restores.
	/// </summary>
	public void FinishAttack2()
	{
		InGameManager.instance.controlEnable = true;
		CharManager.instance.invincible = false;
		CharManager.instance.myRigidbody.gravityScale = 5.8f;
	}

	public void AttackEnd()
	{
		if (CharManager.instance.attackType == 1 && WeaponManager.instance.weaponType == 2)
		{
			CharManager.instance.myRigidbody.velocity = new Vector2(0f, 0f);
		}
		// Facing is re-read from the raw Horizontal axis rather than InputGameManager; zero input
		// keeps the current facing.
		if (Input.GetAxisRaw("Horizontal") > 0f)
		{
			base.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else if (Input.GetAxisRaw("Horizontal") < 0f)
		{
			base.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		// A pending switch back to the normal weapon is applied between swings, never mid-swing.
		if (WeaponManager.instance.changeWeaponToNormal)
		{
			WeaponManager.instance.weaponType = RelicManager.instance.defaultWeapon;
			WeaponManager.instance.changeWeaponToNormal = false;
		}
		// A press buffered within the last 0.1 s chains straight into the next attack; otherwise
		// the attack state is cleared.
		if (CharManager.instance.duration.GetTimeDuration("PressingButton") > 0f)
		{
			CheckJumpAttack();
		}
		else
		{
			CharManager.instance.platform.isAttacking = false;
		}
	}

	/// <summary>
	/// Sets isAttacking in every path. When the dash is enabled and no enemy is already in reach,
	/// it dashes onto the nearest valid enemy in front.
	/// </summary>
	public void CheckJumpAttack()
	{
		if (!firstAttackDashEnemy)
		{
			CharManager.instance.platform.isAttacking = true;
			return;
		}
		// An enemy inside the 3 by 1.5 box at colEnemy means it is already reachable, so the
		// search is skipped.
		bool enemyNear = Physics2D.OverlapBox(colEnemy.transform.position, new Vector2(3f, 1.5f), 0f, lyrEnemy);
		bool isDash = false;
		if (!enemyNear)
		{
			int rangeY = 3;
			int targetIndex = -1;
			// Positive infinity makes the first eligible enemy the nearest; targetIndex stays -1
			// if none qualify.
			float nearestDistance = float.PositiveInfinity;
			Vector3 position = CharManager.instance.transform.position;
			for (int i = 0; i < LevelManager.instance.arrEnemy.Count; i++)
			{
				// Breakable objects are skipped unless they are bleeding.
				if (LevelManager.instance.arrEnemy[i].isBreakableObject && !LevelManager.instance.arrEnemy[i].isBleeding)
				{
					continue;
				}
				// Facing right requires the enemy's centre x to be at or right of the character;
				// the mirrored branch below requires it at or to the left.
				if (CharManager.instance.transform.localScale.x > 0f)
				{
					isDash = true;
					rangeY = 3;
					// The vertical reach is 3, or 5 with weapon 2.
					if (WeaponManager.instance.weaponType == 2)
					{
						rangeY = 5;
					}
					// Trace: the character is at (0, 0) facing right. An enemy at (5, 2) is 5
					// across and 2 up, so it qualifies at distance about 5.39. One at (6, 4) fails
					// the vertical reach of 3 unless weapon 2 is used. One at (-2, 0) is behind
					// and is skipped.
					if (LevelManager.instance.arrEnemy[i] != null && !LevelManager.instance.arrEnemy[i].duration.IsRunning("invi") && LevelManager.instance.arrEnemy[i].centerPoint.position.x >= CharManager.instance.transform.position.x && Mathf.Abs(LevelManager.instance.arrEnemy[i].centerPoint.position.x - CharManager.instance.transform.position.x) <= 8f && Mathf.Abs(LevelManager.instance.arrEnemy[i].centerPoint.position.y - CharManager.instance.transform.position.y) <= (float)rangeY && LevelManager.instance.arrEnemy[i].hp > 0f)
					{
						float distance = Vector3.Distance(LevelManager.instance.arrEnemy[i].centerPoint.position, position);
						if (distance < nearestDistance)
						{
							targetIndex = i;
							nearestDistance = distance;
						}
					}
					continue;
				}
				isDash = true;
				rangeY = 3;
				if (WeaponManager.instance.weaponType == 2)
				{
					rangeY = 5;
				}
				if (LevelManager.instance.arrEnemy[i] != null && !LevelManager.instance.arrEnemy[i].duration.IsRunning("invi") && LevelManager.instance.arrEnemy[i].centerPoint.position.x <= CharManager.instance.transform.position.x && Mathf.Abs(LevelManager.instance.arrEnemy[i].centerPoint.position.x - CharManager.instance.transform.position.x) <= 8f && Mathf.Abs(LevelManager.instance.arrEnemy[i].centerPoint.position.y - CharManager.instance.transform.position.y) <= (float)rangeY && LevelManager.instance.arrEnemy[i].hp > 0f)
				{
					float distance = Vector3.Distance(LevelManager.instance.arrEnemy[i].centerPoint.position, position);
					if (distance < nearestDistance)
					{
						targetIndex = i;
						nearestDistance = distance;
					}
				}
			}
			if (targetIndex != -1 && !isJumpAttack && isDash)
			{
				// The dash is cancelled into a plain attack if any platform lies on the line from
				// wallCheck to the target's centre.
				float distance = Vector3.Distance(LevelManager.instance.arrEnemy[targetIndex].centerPoint.position, CharManager.instance.platform.wallCheck.position);
				RaycastHit2D wallHit = Physics2D.Raycast(CharManager.instance.platform.wallCheck.position, (LevelManager.instance.arrEnemy[targetIndex].centerPoint.position - CharManager.instance.platform.wallCheck.position).normalized, distance, lyrPlatform);
				if (wallHit.collider)
				{
					isJumpAttack = false;
					CharManager.instance.platform.isAttacking = true;
					return;
				}
				// Killing the rigidbody's tweens stops the AttackStart nudge from fighting the
				// dash.
				CharManager.instance.platform.rigibody.DOKill();
				isJumpAttack = true;
				CharManager.instance.myRigidbody.gravityScale = 0f;
				CharManager.instance.myRigidbody.velocity = new Vector2(0f, 0f);
				// Reaches the enemy's centre in a fixed 0.2 s whatever the distance, with gravity
				// and velocity zeroed for the flight, then CompleteJumpAttack runs.
				CharManager.instance.platform.rigibody.DOMove(new Vector2(LevelManager.instance.arrEnemy[targetIndex].centerPoint.transform.position.x, LevelManager.instance.arrEnemy[targetIndex].centerPoint.transform.position.y), 0.2f).SetEase(Ease.Linear).OnComplete(CompleteJumpAttack);
				CharManager.instance.platform.isAttacking = true;
				CharManager.instance.animator.Play("DashAttack" + CharManager.instance.attackType);
				GetComponent<SpriteTrailRenderer.SpriteTrailRenderer>().enabled = true;
			}
			else
			{
				isJumpAttack = false;
				CharManager.instance.platform.isAttacking = true;
			}
		}
		else
		{
			isJumpAttack = false;
			CharManager.instance.platform.isAttacking = true;
		}
	}

	/// <summary>
	/// Lands the dash. It reads isJumpAttack from the CharMelee on the CharManager object, so a
	/// dash already cancelled does nothing here.
	/// </summary>
	public void CompleteJumpAttack()
	{
		if (CharManager.instance.GetComponent<CharMelee>().isJumpAttack)
		{
			CharManager.instance.platform.rigibody.DOKill();
			CharManager.instance.GetComponent<SpriteTrailRenderer.SpriteTrailRenderer>().enabled = false;
			CharManager.instance.myRigidbody.velocity = new Vector2(0f, 0f);
			if (CharManager.instance.animator.GetBool("isOnFloor"))
			{
				// The state name uses weapon plus one and the step, for example weapon 2, step 3
				// on the floor gives "Attack3-3".
				CharManager.instance.animator.Play("Attack" + Mathf.RoundToInt(WeaponManager.instance.weaponType + 1) + "-" + CharManager.instance.attackType);
			}
			else
			{
				CharManager.instance.animator.Play("AttackFly" + Mathf.RoundToInt(WeaponManager.instance.weaponType + 1) + "-" + CharManager.instance.attackType);
			}
			// Gravity stays zero after the dash until this 0.35 s timer ends and CheckAttackFly
			// restores it.
			CharManager.instance.duration.AddDuration("attackFlyDelay", 0.35f);
		}
	}

	/// <summary>
	/// Keeps the animator's attackType parameter in sync with the combo step on every physics step.
	/// </summary>
	public void SetAnimatorChar1()
	{
		CharManager.instance.animator.SetInteger("attackType", CharManager.instance.attackType);
	}

	public void CheckAttackFly()
	{
		// Gravity is not restored while a hellbreak is running, since that hellbreak holds it at
		// zero.
		if (CharManager.instance.duration.OnEnded("attackFlyDelay") && !CharManager.instance.hellbreak.isHellbreak)
		{
			CharManager.instance.myRigidbody.gravityScale = 5.8f;
		}
	}
}
