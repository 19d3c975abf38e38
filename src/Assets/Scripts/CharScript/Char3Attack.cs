/*
 * Runs a character's thrown-ball attack. A pool of up to six BallChar3 objects orbits while idle.
 * Each attack throws one ball, either homing on the nearest enemy in range or flying straight
 * ahead, and sets off, one after another, the balls already stuck to enemies. Update reads input
 * through ControlAttack, which only checks that a ball is free, starts the fire-rate timers and
 * marks the character as attacking. The public AttackStart, ShowClawSide and AttackEnd are not
 * called in this class, and ShowClawSide relies on the ctrIdle count left by the latest
 * ControlAttack pass. The combo step in attackType goes 1, 2, 3 and back to 1, and it also resets
 * to 1 when the "AttackStyleReset" timer ends.
 */
using DG.Tweening;

public class Char3Attack : UnityEngine.MonoBehaviour
{
	private void Start()
	{
		// attackPressed works as a latch: 1 means a press came in while not attacking, and 2 means
		// a throw was committed, so holding the button during an attack does not queue another
		// throw.
		this.attackPressed = 0;
		// Moving these objects under the character's parent stops them inheriting the character's
		// position and its flipped scale.
		base.transform.parent = CharManager.instance.transform.parent;
		this.ballPos2.transform.parent = CharManager.instance.transform.parent;
		// totBullet limits every later loop over arrBallChar3, so the list must hold at least that
		// many entries (6 for weapon 2, otherwise 3).
		if (WeaponManager.instance.weaponType == 2)
		{
			this.totBullet = 6;
		}
		else
		{
			this.totBullet = 3;
		}
		for (int i = 0; i < 6; i++)
		{
			if (this.arrBallChar3[i] != null)
			{
				this.arrBallChar3[i].transform.parent = CharManager.instance.transform.parent;
				this.arrBallChar3[i].explodeEffect.transform.parent = CharManager.instance.transform.parent;
				this.arrBallChar3[i].gameObject.SetActive(false);
				// All slots are switched off first, then only the first totBullet are switched
				// back on, and none are on stage 1.
				if (GameManager.instance.stage != 1 && i < this.totBullet)
				{
					this.arrBallChar3[i].gameObject.SetActive(true);
					// The animation state name comes from the weapon type; weapon 2, for example,
					// plays "Weapon2".
					CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].ballAnim.Play("Weapon" + WeaponManager.instance.weaponType);
				}
			}
		}
	}

	private void Update()
	{
		// ballPos2 was taken out of the hierarchy in Start, so it is snapped to its anchor every
		// frame to keep following the character.
		this.ballPos2.position = this.ballPos2Init.position;
		this.ControlAttack();
	}

	private void FixedUpdate()
	{
		this.SetAnimatorChar1();
		this.CheckAttackFly();
		// OnEnded reports that the 2.5 s window started by AttackStart has run out, so a pause
		// that long restarts the combo at its first step.
		if (CharManager.instance.duration.OnEnded("AttackStyleReset"))
		{
			this.attackType = 1;
			this.currentAttackType = 1;
		}
	}

	public void ControlAttack()
	{
		if (InGameManager.instance.controlEnable && CharManager.instance.attackEnable && !InGameManager.instance.isPaused && !CharManager.instance.platform.isGetHit && !CharManager.instance.platform.isRollingClaw && !CharManager.instance.hellbreak.isHellbreak)
		{
			if (InputGameManager.instance.action.Attack && !CharManager.instance.platform.isAttacking)
			{
				this.attackPressed = 1;
			}
			// Holding attack while already attacking in a fall caps the vertical speed at -0.5, a
			// slow descent.
			if (InputGameManager.instance.action.Attack && CharManager.instance.platform.isAttacking && CharManager.instance.platform.isFalling)
			{
				CharManager.instance.myRigidbody.velocity = new UnityEngine.Vector2(CharManager.instance.myRigidbody.velocity.x, -0.5f);
			}
			// DelayAttack is the fire-rate timer, and a press stays latched at 1 until that timer
			// has finished.
			if (this.attackPressed == 1 && !CharManager.instance.duration.IsRunning("DelayAttack"))
			{
				this.ctrIdle = 0;
				this.ctrStick = 0;
				for (int i = 0; i < this.totBullet; i++)
				{
					if (this.arrBallChar3[i].idle && this.arrBallChar3[i].rotation)
					{
						this.ctrIdle++;
					}
					if (this.arrBallChar3[i].stickEnemy != null)
					{
						this.ctrStick++;
					}
				}
				// A throw needs at least one idle, orbiting ball, and at least one ball not stuck
				// to an enemy. With totBullet 3, one idle ball and two stuck balls fire, while
				// three stuck balls do not.
				if (this.ctrIdle >= 1 && this.ctrStick < this.totBullet)
				{
					this.attackPressed = 2;
					// The fire rate is looked up by weapon type. The 0.1 s "PressingButton" window
					// is read by AttackEnd to chain straight into the next attack.
					CharManager.instance.duration.AddDuration("DelayAttack", Char3Cfg.instance.c3WpnFiRate[WeaponManager.instance.weaponType]);
					CharManager.instance.duration.AddDuration("PressingButton", 0.1f);
					if (!CharManager.instance.platform.isAttacking)
					{
						if (CharManager.instance.platform.isOnFloor)
						{
							CharManager.instance.platform.isAttacking = true;
						}
						else if (CharManager.instance.platform.isWallSlide)
						{
							if (CharStatsManager.instance.noWallSlide)
							{
								// With noWallSlide, attacking from a wall slide rolls the
								// character into an enemy within 3 units. The flag lets only the
								// first match in list order roll, though the loop still visits the
								// rest.
								bool rolledToEnemy = false;
								foreach (Enemy enemy in LevelManager.instance.arrEnemy)
								{
									if (UnityEngine.Vector2.Distance(enemy.transform.position, CharManager.instance.transform.position) < 3f && !rolledToEnemy)
									{
										rolledToEnemy = true;
										CharManager.instance.platform.rigibody.constraints = UnityEngine.RigidbodyConstraints2D.FreezeRotation;
										CharManager.instance.platform.isWallSlide = false;
										CharManager.instance.platform.isRightWallSlide = false;
										CharManager.instance.platform.isLeftWallSlide = false;
										DustWallSlide1.instance.myRenderer.enabled = false;
										DustWallSlide2.instance.myRenderer.enabled = false;
										CharManager.instance.duration.StopDuration("delayFromWall");
										CharManager.instance.platform.animator.SetBool("isWallSlide", CharManager.instance.platform.isWallSlide);
										CharManager.instance.RollingClawEnemy(enemy, true);
									}
								}
								// If no enemy was close enough, the character leaves the wall and
								// attacks in place, as in the branch without noWallSlide.
								if (!rolledToEnemy)
								{
									CharManager.instance.platform.rigibody.constraints = UnityEngine.RigidbodyConstraints2D.FreezeRotation;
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
								CharManager.instance.platform.rigibody.constraints = UnityEngine.RigidbodyConstraints2D.FreezeRotation;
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
							CharManager.instance.platform.isAttacking = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Spends ammo, plays the swing sounds, moves the combo on, and sets off the stuck balls at
	/// staggered times, then throws a ball if ControlAttack counted an idle one.
	/// </summary>
	public void ShowClawSide()
	{
		WeaponManager.instance.SubtractAmmo(Char3Cfg.instance.c3SubNormWpnAmmo[WeaponManager.instance.weaponType]);
		if (this.attackType == 1)
		{
			this.currentAttackType = 1;
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("sydna atk" + UnityEngine.Random.Range(1, 5)), 0f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawSide"), 0f);
		}
		else if (this.attackType == 2)
		{
			this.currentAttackType = 2;
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("sydna atk" + UnityEngine.Random.Range(1, 5)), 0f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawSide"), 0f);
		}
		else if (this.attackType == 3)
		{
			this.currentAttackType = 3;
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("sydna atk" + UnityEngine.Random.Range(1, 5)), 0f);
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawSide"), 0f);
		}
		// Advances the combo 1→2→3. The step to 4 is wrapped back to 1 just below, after the
		// detonation loop.
		this.attackType++;
		int explodeOrder = 0;
		for (int i = 0; i < this.totBullet; i++)
		{
			if (this.arrBallChar3[i] != null && this.arrBallChar3[i].stickEnemy != null && !this.arrBallChar3[i].isExplode)
			{
				this.arrBallChar3[i].GetComponent<BallChar3>().duration.StopDuration("FinishThrow");
				// Each stuck ball explodes 0.15 s after the one before it: the first at 0.6 s, the
				// second at 0.75 s, the third at 0.9 s.
				this.arrBallChar3[i].duration.AddDuration("Explode", 0.6f + (float)explodeOrder * 0.15f);
				explodeOrder++;
			}
		}
		if (this.attackType >= 4)
		{
			this.attackType = 1;
		}
		if (this.ctrIdle >= 1)
		{
			this.ThrowBall();
		}
	}

	/// <summary>
	/// Throws only the first idle, orbiting ball it finds. The thrown flag skips every later ball
	/// in the same call.
	/// </summary>
	public void ThrowBall()
	{
		bool thrown = false;
		int rangeY = 3;
		int direction = 1;
		int targetIndex = -1;
		for (int i = 0; i < this.totBullet; i++)
		{
			if (this.arrBallChar3[i].idle && this.arrBallChar3[i].GetComponent<BallChar3>().rotation && !thrown)
			{
				if (RelicManager.instance.invisibleChar)
				{
					this.arrBallChar3[i].ballAnim.GetComponent<UnityEngine.SpriteRenderer>().enabled = true;
				}
				this.arrBallChar3[i].idle = false;
				this.arrBallChar3[i].rotation = false;
				direction = 1;
				targetIndex = -1;
				float nearestDistance = UnityEngine.Mathf.Infinity;
				UnityEngine.Vector3 position = CharManager.instance.transform.position;
				// An enemy counts as a target when it is not null, its "invi" timer is not running
				// and it has hp left. It must be on the facing side (weapon 2 ignores side),
				// within 5 units across, and within rangeY up or down (3, or 5 for weapon 2). The
				// nearest one to the character wins.
				for (int j = 0; j < LevelManager.instance.arrEnemy.Count; j++)
				{
					if (CharManager.instance.transform.localScale.x > 0f)
					{
						rangeY = 3;
						if (WeaponManager.instance.weaponType == 2)
						{
							rangeY = 5;
						}
						if (LevelManager.instance.arrEnemy[j] != null && !LevelManager.instance.arrEnemy[j].duration.IsRunning("invi") && (LevelManager.instance.arrEnemy[j].centerPoint.position.x >= CharManager.instance.transform.position.x || WeaponManager.instance.weaponType == 2) && UnityEngine.Mathf.Abs(LevelManager.instance.arrEnemy[j].centerPoint.position.x - CharManager.instance.transform.position.x) <= 5f && UnityEngine.Mathf.Abs(LevelManager.instance.arrEnemy[j].centerPoint.position.y - CharManager.instance.transform.position.y) <= (float)rangeY && LevelManager.instance.arrEnemy[j].hp > 0f)
						{
							float distance = UnityEngine.Vector3.Distance(LevelManager.instance.arrEnemy[j].centerPoint.position, position);
							if (distance < nearestDistance)
							{
								targetIndex = j;
								nearestDistance = distance;
							}
						}
						direction = 1;
					}
					else
					{
						rangeY = 3;
						if (WeaponManager.instance.weaponType == 2)
						{
							rangeY = 5;
						}
						if (LevelManager.instance.arrEnemy[j] != null && !LevelManager.instance.arrEnemy[j].duration.IsRunning("invi") && (LevelManager.instance.arrEnemy[j].centerPoint.position.x <= CharManager.instance.transform.position.x || WeaponManager.instance.weaponType == 2) && UnityEngine.Mathf.Abs(LevelManager.instance.arrEnemy[j].centerPoint.position.x - CharManager.instance.transform.position.x) <= 5f && UnityEngine.Mathf.Abs(LevelManager.instance.arrEnemy[j].centerPoint.position.y - CharManager.instance.transform.position.y) <= (float)rangeY && LevelManager.instance.arrEnemy[j].hp > 0f)
						{
							float distance = UnityEngine.Vector3.Distance(LevelManager.instance.arrEnemy[j].centerPoint.position, position);
							if (distance < nearestDistance)
							{
								targetIndex = j;
								nearestDistance = distance;
							}
						}
						direction = -1;
					}
				}
				this.arrBallChar3[i].GetComponent<UnityEngine.CircleCollider2D>().enabled = true;
				// DOScale with a duration of 0 sets the scale to 1 at once, clearing any scale
				// left from an earlier throw or explosion.
				this.arrBallChar3[i].GetComponent<BallChar3>().transform.DOScale(1f, 0f);
				int dmg = CharStatsManager.instance.AddingBonusDamage(Char3Cfg.instance.c3WpnDmg1[WeaponManager.instance.weaponType], null, false);
				this.arrBallChar3[i].GetComponent<BulletChar>().damage = dmg;
				if (targetIndex != -1)
				{
					this.arrBallChar3[i].transform.DOKill(false);
					// Atan2 gives the angle from the ball to the target's centre in radians. A
					// target straight above the ball gives π/2.
					float angleMoveDeg = UnityEngine.Mathf.Atan2(LevelManager.instance.arrEnemy[targetIndex].centerPoint.position.y - this.arrBallChar3[i].transform.position.y, LevelManager.instance.arrEnemy[targetIndex].centerPoint.position.x - this.arrBallChar3[i].transform.position.x);
					this.arrBallChar3[i].GetComponent<BulletBehavior>().enabled = true;
					// The angle is turned into degrees and given integer jitter from
					// Random.Range(-3, 3), which is -3 to 2. The π/2 example becomes 87° to 92°.
					this.arrBallChar3[i].GetComponent<BulletBehavior>().angleMoveDeg = angleMoveDeg * 180f / UnityEngine.Mathf.PI + (float)UnityEngine.Random.Range(-3, 3);
					// angleMoveRad is rebuilt from the jittered degrees so both angle fields
					// agree.
					this.arrBallChar3[i].GetComponent<BulletBehavior>().angleMoveRad = this.arrBallChar3[i].GetComponent<BulletBehavior>().angleMoveDeg / 180f * UnityEngine.Mathf.PI;
					this.arrBallChar3[i].GetComponent<BulletBehavior>().speed = this.speedBullet;
					this.arrBallChar3[i].GetComponent<BallChar3>().stickEnemy = null;
					// Clearing the parent frees a ball that was attached elsewhere, and
					// "FinishThrow" marks the 0.25 s throw phase.
					this.arrBallChar3[i].GetComponent<BallChar3>().transform.parent = null;
					this.arrBallChar3[i].GetComponent<BallChar3>().duration.AddDuration("FinishThrow", 0.25f);
					this.arrBallChar3[i].GetComponent<BallChar3>().isExplode = false;
				}
				else
				{
					this.arrBallChar3[i].transform.DOKill(false);
					if (CharManager.instance.transform.localScale.x > 0f)
					{
						direction = 1;
					}
					else
					{
						direction = -1;
					}
					// With no target, the ball flies straight along the facing direction by
					// speedBullet × 23 units (0.22 × 23 = 5.06 by default). SetSpeedBased makes 17
					// a speed in units per second, not a duration.
					this.arrBallChar3[i].transform.DOMoveX(this.arrBallChar3[i].transform.position.x + this.speedBullet * 23f * (float)direction, 17f, false).SetSpeedBased(true).SetEase(Ease.Linear);
					this.arrBallChar3[i].GetComponent<BallChar3>().stickEnemy = null;
					this.arrBallChar3[i].GetComponent<BallChar3>().transform.parent = null;
					this.arrBallChar3[i].GetComponent<BallChar3>().duration.AddDuration("FinishThrow", 0.25f);
					this.arrBallChar3[i].GetComponent<BallChar3>().isExplode = false;
				}
				thrown = true;
			}
		}
	}

	/// <summary>
	/// Starts the 2.5 s combo window and passes the current step to WeaponManager.
	/// </summary>
	public void AttackStart()
	{
		CharManager.instance.duration.AddDuration("AttackStyleReset", 2.5f);
		WeaponManager.instance.attackType = this.attackType;
	}

	/// <summary>
	/// Gives back control and vulnerability and restores gravity to 5.8, the same value
	/// CheckAttackFly uses.
	/// </summary>
	public void FinishAttack2()
	{
		InGameManager.instance.controlEnable = true;
		CharManager.instance.invincible = false;
		CharManager.instance.myRigidbody.gravityScale = 5.8f;
	}

	/// <summary>
	/// Turns the character to face the held horizontal input, leaving it unchanged when there is
	/// none. It applies any pending switch back to the default weapon, and keeps attacking if
	/// attack was pressed in the last 0.1 s.
	/// </summary>
	public void AttackEnd()
	{
		if (UnityEngine.Input.GetAxisRaw("Horizontal") > 0f)
		{
			base.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		}
		else if (UnityEngine.Input.GetAxisRaw("Horizontal") < 0f)
		{
			base.transform.localScale = new UnityEngine.Vector3(-1f, 1f, 1f);
		}
		if (WeaponManager.instance.changeWeaponToNormal)
		{
			WeaponManager.instance.weaponType = RelicManager.instance.defaultWeapon;
			WeaponManager.instance.changeWeaponToNormal = false;
		}
		if (CharManager.instance.duration.GetTimeDuration("PressingButton") > 0f)
		{
			CharManager.instance.platform.isAttacking = true;
		}
		else
		{
			CharManager.instance.platform.isAttacking = false;
		}
	}

	public void SetAnimatorChar1()
	{
		// The animator's attackType is set to 1 on every fixed step, whatever the combo step is.
		CharManager.instance.animator.SetInteger("attackType", 1);
	}

	public void CheckAttackFly()
	{
		// Restores gravity when the airborne hit pause ends, unless hellbreak is active. A claw
		// hit in the air zeroes gravity and starts "attackFlyDelay".
		if (CharManager.instance.duration.OnEnded("attackFlyDelay") && !CharManager.instance.hellbreak.isHellbreak)
		{
			CharManager.instance.myRigidbody.gravityScale = 5.8f;
		}
	}

	/// <summary>
	/// Next combo step to perform, from 1 to 3.
	/// </summary>
	public int attackType = 1;

	/// <summary>
	/// Combo step of the swing now playing.
	/// </summary>
	public int currentAttackType = 1;

	public System.Collections.Generic.List<BallChar3> arrBallChar3 = new System.Collections.Generic.List<BallChar3>();

	public UnityEngine.GameObject clawSide;

	public int velocityUp = 5;

	public float delayAttack = 0.2f;

	public float speedBullet = 0.22f;

	public UnityEngine.Transform ballPos2;

	public UnityEngine.Transform ballPos2Init;

	public int attackPressed;

	public UnityEngine.Transform ballPosInit;

	/// <summary>
	/// Idle, orbiting balls counted by the latest ControlAttack. ShowClawSide reads it without
	/// counting again.
	/// </summary>
	public int ctrIdle;

	/// <summary>
	/// Balls stuck to enemies in that same count.
	/// </summary>
	public int ctrStick;

	public int totBullet = 3;
}
