/*
 * Flies an enemy with a wander, chase and hover cycle on each physics step. Its timings are fixed
 * ranges instead of fields, and every enemy starts the same way. Shared state lives in the sibling
 * Enemy's flags and named duration timers. Move writes the Rigidbody2D velocity, then SetAnimator
 * mirrors the flags.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyFlyMove2 : MonoBehaviour {
	public float acceleration;
	public float deceleration;
	public float rangeMove;
	public Vector3 myPosition;

	private float sineDegre;
	public float mySine;
	public float sineFrequency;
	public float sineMagnitude;
	public float angleMoveDeg;
	public float angleMoveRad;

	public Enemy myEnemy;
	public Rigidbody2D rigid;
	public int wallTrigger;
	public bool moveAttack;
	public float xTargetAttack;
	public float yTargetAttack;
	public bool throughJumpPlatform;
	/// <summary>
	/// Each enemy starts moving for 0.7–1.2 s on a random heading, with attacks held back by a 1 s
	/// AttackInitDelay. Speed starts at 0 after maxSpeed defaults to the Inspector speed.
	/// </summary>
	void Start() {
		myEnemy = GetComponent<Enemy>();
		rigid = GetComponent<Rigidbody2D>();

		myPosition = transform.position;
		myEnemy.isMoving = true;
		myEnemy.duration.AddDuration("RunningMoving", Random.Range(0.7f, 1.2f));
		angleMoveDeg = Random.Range(0, 360);
		angleMoveRad = angleMoveDeg * Mathf.PI/180;
		myEnemy.duration.AddDuration("AttackInitDelay", 1);
		if (myEnemy.maxSpeed == 0) {
			myEnemy.maxSpeed = myEnemy.speed;
		}
		myEnemy.speed = 0;
		
		// tempSpeed is saved after speed was zeroed above, so it holds 0 while tempMaxSpeed holds
		// the cap.
		if (myEnemy.timePaused){
			myEnemy.animator.enabled = false;
			myEnemy.animator.speed = 0;
			myEnemy.tempSpeed = myEnemy.speed;
			myEnemy.tempMaxSpeed = myEnemy.maxSpeed;
			myEnemy.myRigidbody.velocity = new Vector2(0,0);
			myEnemy.myRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
			myEnemy.myRigidbody.DOPause();
			myEnemy.duration.SetPauseAll();
		}
	}

	void FixedUpdate() {
		Move();
		SetAnimator();
	}

	void Move() {
		// Only isChasingType and the pause flag gate the chase here; isCannotAttack is not
		// consulted.
		if (myEnemy.isChasingType == true && myEnemy.timePaused == false) {
			float distance = Vector2.Distance(CharManager.instance.transform.position, this.transform.position);
			float distanceAttack = Vector2.Distance(new Vector2(xTargetAttack, yTargetAttack), this.transform.position);
			// The target x is kept 2 units from the player, on the enemy's side.
			if (myEnemy.isChasing) {
				if (this.transform.position.x > CharManager.instance.transform.position.x) {
					xTargetAttack = CharManager.instance.transform.position.x + 2f;
				} else {
					xTargetAttack = CharManager.instance.transform.position.x - 2f;
				}
			}
			// Inside rangeAttack of the target, chasing and moving stop. The first entry into the
			// pose starts a 0.3 s AttackReady, the same for every enemy.
			if (distanceAttack <= myEnemy.rangeAttack) {
				if (myEnemy.duration.IsRunning("DelayChangeDirectionChasing") == false) {
					if (myEnemy.duration.IsRunning("DelayChasing") == false) {
						if (myEnemy.isAttackingPose == false) {
							myEnemy.duration.AddDuration("AttackReady", 0.3f);
							myEnemy.isAttackingPose = true;
						}
						myEnemy.isChasing = false;
						myEnemy.isMoving = false;
					}
				}
			}
			// Chasing restarts within rangeChasing when no delay or attack pose blocks it. It ends
			// only beyond 10 units.
			if (distance <= myEnemy.rangeChasing) {
				if (myEnemy.duration.IsRunning("ChangeDirectionChasing") == false) {
					if (myEnemy.duration.IsRunning("DelayChangeDirectionChasing") == false) {
						if (myEnemy.isAttackingPose == false) {
							if (myEnemy.duration.IsRunning("DelayChasing") == false) {
								myEnemy.isChasing = true;
								myEnemy.isMoving = true;
							}
						}
					}
				}
			} else {
				if (distance > 10) {
					myEnemy.isChasing = false;
				}
			}
		}

		// Idle speed decays by deceleration per second down to 0.
		if (!moveAttack) {
			if (!myEnemy.isMoving) {
				if (myEnemy.speed > 0) {
					myEnemy.speed -= deceleration * Time.deltaTime;
				} else {
					myEnemy.speed = 0;
				}
			}
		}
		if (!myEnemy.isAttackingPose) {
			if (!moveAttack) {
				if (!myEnemy.isMoving) {
					// The idle-to-moving switch uses a fixed 0.7–1.2 s moving phase and a new
					// random heading.
					if (myEnemy.duration.GetTimeDuration("RunningIdle") <= 0) {
						if (myEnemy.isChasing == false) {
							myEnemy.isMoving = true;
							myEnemy.duration.AddDuration("RunningMoving", Random.Range(0.7f, 1.2f));
							angleMoveDeg = Random.Range(0, 360);
							angleMoveRad = angleMoveDeg * Mathf.PI / 180;
						}
					}
				} else {
					// Speed rises until it reaches maxSpeed, and may exceed it by one step.
					if (myEnemy.speed < myEnemy.maxSpeed) {
						myEnemy.speed += acceleration * Time.deltaTime;
					}
					// Moving gives way to a fixed 1.5–2 s idle phase unless chasing.
					if (myEnemy.duration.GetTimeDuration("RunningMoving") <= 0) {
						if (myEnemy.isChasing == false) {
							myEnemy.isMoving = false;
							myEnemy.duration.AddDuration("RunningIdle", Random.Range(1.5f, 2f));
						}
					}
				}
				
				if (myEnemy.timePaused == false) {
					if (myEnemy.objectPaused == false) {
						// Positive x scale faces the player on the right, with no mirrored option.
						// isAttack is not checked, so turning continues during an attack outside
						// the attack pose.
						if (myEnemy.isFacingChar) {
							if (myEnemy.isGetHit == false) {
								if (this.transform.position.x < CharManager.instance.transform.position.x) {
									transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
								} else {
									transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
								}
							}
						}
					}
				}
			}
		}

		if (myEnemy.isHitStop == false) {
			if (moveAttack == false) {
				// A chasing enemy aims at the target, 1 unit above the player, each step unless
				// ChangeDirectionChasing holds the heading.
				if (myEnemy.isChasing) {
					if (!myEnemy.duration.IsRunning("ChangeDirectionChasing")) {
						yTargetAttack = CharManager.instance.transform.position.y + 1f;
						angleMoveRad = Mathf.Atan2(yTargetAttack - this.transform.position.y, xTargetAttack - this.transform.position.x);
						angleMoveDeg = (angleMoveRad / Mathf.PI) * 180;
					}
				}
				// A positive wallTrigger applies the heading velocity regardless of the other
				// flags.
				if (wallTrigger > 0) {
					rigid.velocity = new Vector3(myEnemy.speed * Mathf.Cos(angleMoveRad), myEnemy.speed * Mathf.Sin(angleMoveRad));
				} else {
					if (myEnemy.timePaused == false) {
						if (myEnemy.isGetHit == false) {
							if (myEnemy.stopMove == false) {
								if (myEnemy.charging == false) {
									// A stopped enemy without a pose bobs: sineDegre grows by
									// sineFrequency each step, wraps at 360, and is passed to
									// Mathf.Sin as radians.
									if (myEnemy.speed <= 0 && myEnemy.isAttackingPose == false) {
										sineDegre += sineFrequency;
										if (sineDegre > 360) {
											sineDegre -= 360;
										}
										mySine = sineMagnitude * Mathf.Sin((sineDegre % 360));
										rigid.velocity = new Vector3(0, myEnemy.speed * Mathf.Sin(angleMoveRad) + mySine);
									} else {
										rigid.velocity = new Vector3(myEnemy.speed * Mathf.Cos(angleMoveRad), myEnemy.speed * Mathf.Sin(angleMoveRad));
									}
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Only layer 16 is handled, and only with throughJumpPlatform. Walls do not turn the heading
	/// here.
	/// </summary>
	public void OnCollisionEnter2D(Collision2D collision) {
		if (throughJumpPlatform) {
			if (collision.gameObject.layer == 16) {
				Physics2D.IgnoreCollision(GetComponent<Collider2D>(), collision.gameObject.GetComponent<Collider2D>());
			}
		}
	}

	/// <summary>
	/// Copies attack, hit and moving flags to the Animator after Move each step.
	/// </summary>
	public void SetAnimator() {
		myEnemy.animator.SetBool("isAttack", myEnemy.isAttack);
		myEnemy.animator.SetBool("isGetHit", myEnemy.isGetHit);
		myEnemy.animator.SetBool("isMoving", myEnemy.isMoving);
	}

}
