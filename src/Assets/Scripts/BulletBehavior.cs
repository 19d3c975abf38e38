/*
 * Moves a pooled enemy projectile every physics step along angleMoveRad at speed, then checks it
 * against the solid and jump-through platform layers. On a hit it either bounces or plays an
 * impact animation and sets isDestroyed. A DurationObj on the same object supplies the timed
 * "DisableBullet" and "DestroyBullet" events, which FixedUpdate polls. Once isDestroyed or
 * isColisionDisabled is set, the bullet stops moving. From there it is despawned through
 * OnDestroyed, deactivated, or tweened back to its spawner with DOTween and finished by
 * FinishBack.
 */
using UnityEngine;
using DG.Tweening;

public class BulletBehavior : MonoBehaviour {
	public float hp;
	public float speed;
	public float damage;
	public float angleMoveRad;
	public float angleMoveDeg;
	public bool attackable;
	public float rotateSpeed;
	public float myRotation;
	public bool isLaser;
	public bool isThroughWall;
	public bool isThroughJumpThr;
	public bool isDestroyed;
	public bool isColisionDisabled;
	public bool cantDestroyed;
	public bool disableOnCollision;
	public bool isBouncing;
	/// <summary>
	/// Set on each non-angle bounce and cleared by IsOnBouncing, so each bounce is reported once.
	/// </summary>
	private bool onBouncing;
	private bool tempbouncing;
	/// <summary>
	/// ctrBouncing is compared with &gt;=, so maxBouncing 3 ends the bullet on its third bounce;
	/// only the non-angle bounce path counts.
	/// </summary>
	public int maxBouncing;
	public int ctrBouncing;
	public bool shakeOnBouncing;
	public bool angleOnBouncing;
	public float radius;
	public int tipe;
	public int enemyType;
	public bool isBoss;
	public bool impactShowing;
	public bool isBackToSpawner;
	public GameObject spawner;
	public float size;
	public Animator animator;
	public Vector3 beforePos;
	public LayerMask lyrPlatform;
	public LayerMask lyrPlatformThrough;
	public DurationObj duration;
	public float durDestroy;
	public bool chasingPlayer;
	public float durStop;
	public bool impactZeroAngle = true;
	public int cannotTarget;
	public bool isTrap;
	public bool isSine;
	public float magnitudeSine;
	public bool isFacingPlayer;
	CircleCollider2D colider;
	public bool noImpact;

	void Start () {
		beforePos = transform.position;
		cannotTarget = -10000;
		// Start runs after the first OnEnable, so colider is still null then and the radius reset
		// in OnEnable only applies when a pooled bullet is enabled again.
		colider = GetComponent<CircleCollider2D> ();
		impactShowing = false;
	}

	void Awake () {
		beforePos = transform.position;
		animator = GetComponent<Animator> ();
		duration = GetComponent<DurationObj> ();
		impactShowing = false;
	}

	void OnEnable () {
		if (colider != null) {
			colider.radius = 0.1f;
		}
		impactShowing = false;
	}

	void FixedUpdate () {
		// Timed events and hit checks are skipped for destroyed, collision-disabled or laser
		// bullets; the x-range check and movement below have their own guards.
		if (isDestroyed == false && isColisionDisabled == false && isLaser == false) {
			if(duration != null){
				// OnEnded is true only on the first poll after the timer reaches zero, so each
				// branch runs once per timer run.
				if(duration.OnEnded("DisableBullet")){
					gameObject.SetActive(false);
				}
				if(duration.OnEnded("DestroyBullet")){
					if(!cantDestroyed){
						// With cantDestroyed the impact animation plays but isDestroyed stays
						// false, so the bullet keeps moving.
						isDestroyed = true;
					}
					if(isTrap){
						if(disableOnCollision){
							animator.Play ("ImpactTrap");
						}else{
							animator.Play ("ImpactTrap"+tipe);
						}
					}else if(disableOnCollision){
						animator.Play ("ImpactBullet");
					}else if(!noImpact){
						animator.Play ("ImpactBullet"+tipe);
					}
					impactShowing = true;
					transform.eulerAngles = new Vector3 (0,0,0);
				}
			}

			if(chasingPlayer){
				// Re-aims every step at a point 0.8 units above the player's position.
				angleMoveRad = Mathf.Atan2((CharManager.instance.transform.position.y - transform.position.y)+0.8f, CharManager.instance.transform.position.x - transform.position.x);
				angleMoveDeg = angleMoveRad * 180/Mathf.PI;
			}

			if(isThroughWall == false){
				Ray2D ray = new Ray2D (transform.position, transform.right);
				RaycastHit2D rayCast = Physics2D.Raycast(ray.origin, ray.direction, size, lyrPlatform);
				// Angle-bouncing bullets need a wall normal, so they use a forward ray of length
				// size along transform.right; other bullets use a circle overlap of radius size.
				if((rayCast.collider != null && angleOnBouncing == true) || (Physics2D.OverlapCircle (transform.position, size, lyrPlatform) != null && angleOnBouncing == false)) {
					if (isBouncing == true) {
						if(angleOnBouncing == true){
							// Atan2(x, y) measures from +Y, so 90 minus it gives the angle from
							// +X. Example: facing right into a wall with normal (-1,0) reflects to
							// (-1,0), which gives -90 and then 180.
							Vector2 direction = Vector2.Reflect( ray.direction, rayCast.normal );
							angleMoveDeg = 90-(Mathf.Atan2(direction.x, direction.y)*57.29578f);
							angleMoveRad = angleMoveDeg * Mathf.Deg2Rad;
							transform.eulerAngles = new Vector3 (0,0,angleMoveDeg);
						}else{
							if(shakeOnBouncing){
								SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load("groundXplosion"));
								MainCamera.instance.CamShakePreset(true, "DeadShake");
								InputGameManager.instance.VibrateGamepad (0.3f, 0.71f, 0, 0, 0);
							}
							// The bullet probes one step at the angle minus 90 and snaps the
							// resulting angle to a diagonal. Example: at 30 the probe uses -60. If
							// the probe spot is inside a wall, the angle becomes 120 and snaps to
							// 135. Otherwise -60 wraps to 300 and snaps to 315.
							onBouncing = true;
							if (!(angleMoveDeg > -90 && angleMoveDeg < 90)) {
								transform.position = beforePos;
							}
							angleMoveDeg = angleMoveDeg - 90;
							angleMoveRad = angleMoveDeg * Mathf.PI / 180;
							if (isSine) {
								transform.position = new Vector3 (transform.position.x + speed * Mathf.Cos (angleMoveRad), 
									(transform.position.y + speed * Mathf.Sin (angleMoveRad)), transform.position.z);
							}else{
								transform.position = new Vector3 (transform.position.x + speed * Mathf.Cos (angleMoveRad), 
									(transform.position.y + speed * Mathf.Sin (angleMoveRad)), transform.position.z);
							}
							if (Physics2D.OverlapCircle (transform.position, size, lyrPlatform) != null) {
								transform.position = beforePos;
								angleMoveDeg = angleMoveDeg + 180;
							} else {
								transform.position = beforePos;
							}
							if (angleMoveDeg < 0) {
								angleMoveDeg = angleMoveDeg + 360;
							}
							angleMoveDeg = angleMoveDeg % 360;
							if (angleMoveDeg >= 0 && angleMoveDeg < 90) {
								angleMoveDeg = 45;
							} else if (angleMoveDeg >= 90 && angleMoveDeg < 180) {
								angleMoveDeg = 135;
							} else if (angleMoveDeg >= 180 && angleMoveDeg < 270) {
								angleMoveDeg = 225;
							} else {
								angleMoveDeg = 315;
							}
							angleMoveRad = angleMoveDeg * Mathf.PI / 180;
							ctrBouncing++;
							if(ctrBouncing >= maxBouncing){
								if(isBackToSpawner){
									isColisionDisabled = true;
									// SetSpeedBased turns the second argument into units per
									// second; speed is applied once per FixedUpdate, so speed*60
									// matches it at 60 steps a second.
									transform.DOMove(spawner.transform.position, speed * 60).SetEase(Ease.Linear).SetSpeedBased ().OnComplete (
										() => FinishBack ());
								}else{
									animator.Play ("ImpactBullet"+tipe);
									if(!cantDestroyed){
										isDestroyed = true;
									}
								}
							}
							// The probe move is undone, and the bullet continues from its last
							// free position at the new diagonal angle.
							transform.position = beforePos;
						}
					} else {
						// Returning bullets ignore walls here. Others play the wall sound and an
						// impact, and tipe -1 skips the impact animation.
						if(isBackToSpawner == false){
							SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load("bullethit_wall"));
							if(!cantDestroyed){
								isDestroyed = true;
							}
							if(isTrap){
								if(disableOnCollision){
									animator.Play ("ImpactTrap");
								}else{
									animator.Play ("ImpactTrap"+tipe);
								}
							}else if(tipe != -1){
								if(disableOnCollision){
									animator.Play ("ImpactBullet");
								}else if(!noImpact){
									animator.Play ("ImpactBullet"+tipe);
								}
							}
							if(impactZeroAngle){
								transform.eulerAngles = new Vector3 (0,0,0);
							}
						}
					}
				}
			}

			if (isThroughJumpThr == false && isLaser == false) {
				if (Physics2D.OverlapCircle (transform.position, size, lyrPlatformThrough) != null) {
					if (isBouncing == true) {
						if(angleOnBouncing == true){
							Ray2D ray = new Ray2D (transform.position, transform.right);
							// Jump-through platforms give no normal from the overlap, so a
							// separate ray of fixed length 10 finds one for the reflection.
							RaycastHit2D rayCast = Physics2D.Raycast(ray.origin, ray.direction, 10, lyrPlatformThrough);
							if (rayCast.collider != null) {
								Vector2 direction = Vector2.Reflect( ray.direction, rayCast.normal );
								angleMoveDeg = 90-(Mathf.Atan2(direction.x, direction.y)*57.29578f);
								angleMoveRad = angleMoveDeg * Mathf.Deg2Rad;
								transform.eulerAngles = new Vector3 (0,0,angleMoveDeg);
							}
						}
					} else {
						if(isTrap){
							animator.Play ("ImpactTrap"+tipe);
						}else{
							animator.Play ("ImpactBullet"+tipe);
						}
						if(!cantDestroyed){
							isDestroyed = true;
						}
						if(impactZeroAngle){
							transform.eulerAngles = new Vector3 (0,0,0);
						}
					}
				}
			}

			if(CharManager.instance != null){
				if(CharManager.instance.inTalentRoom == true){
					// In the talent room, enemy bullets are despawned at once unless heroSelected
					// is 3.
					if(GlobalCfg.instance.heroSelected != 3){
						OnDestroyed ();
					}
				}
			}
		}

		// Outside the x range 97.5 to 119 the bullet impacts, except in world 4. This check sits
		// outside the isDestroyed guard.
		if(((transform.position.x <= 97.5f || transform.position.x >= 119.0f)) & GameManager.instance.world != 4){
			if(tipe != -1){
				if(isTrap){
					animator.Play ("ImpactTrap"+tipe);
				}else{
					animator.Play ("ImpactBullet"+tipe);
				}
			}
			if(!cantDestroyed){
				isDestroyed = true;
			}
			if(impactZeroAngle){
				transform.eulerAngles = new Vector3 (0,0,0);
			}
		}

		if (isDestroyed == false && isColisionDisabled == false) {
			// beforePos is the last position before moving, which the bounce code restores.
			beforePos = transform.position;
			float plus = 0;
			// bulletEnemySlower is a fraction of speed removed: speed 0.2 with 0.25 moves 0.15 per
			// step.
			if(RelicManager.instance.bulletEnemySlower > 0){
				plus = speed*RelicManager.instance.bulletEnemySlower;
			}
			if (isSine) {
				transform.position = new Vector3 (transform.position.x + (speed - plus) * Mathf.Cos (angleMoveRad), 
					(transform.position.y + (speed - plus) * Mathf.Sin (angleMoveRad)), transform.position.z);
			}else{
				transform.position = new Vector3 (transform.position.x + (speed - plus) * Mathf.Cos (angleMoveRad), 
					(transform.position.y + (speed - plus) * Mathf.Sin (angleMoveRad)), transform.position.z);
			}
			// Spin accumulates in myRotation and stops once an impact animation is showing.
			if (rotateSpeed != 0 && impactShowing == false) {
				myRotation = myRotation + rotateSpeed;
				transform.eulerAngles = new Vector3 (0, 0, myRotation);
			}

			if(isFacingPlayer){
				angleMoveRad = Mathf.Atan2((CharManager.instance.transform.position.y - transform.position.y)+0.8f, CharManager.instance.transform.position.x - transform.position.x);
				angleMoveDeg = angleMoveRad * 180/Mathf.PI;
				transform.eulerAngles = new Vector3 (0, 0, angleMoveDeg);
			}
		}
	}

	/// <summary>
	/// Reads and clears the bounce flag in one call.
	/// </summary>
	public bool IsOnBouncing(){
		tempbouncing = onBouncing;
		onBouncing = false;
		return tempbouncing;
	}

	/// <summary>
	/// Runs when the return tween completes. Only enemyType 0 resets the spawner and deactivates
	/// the bullet; other types stay active.
	/// </summary>
	public void FinishBack(){
		if(enemyType == 0){
			spawner.GetComponent<Animator> ().Play ("Idle");
			spawner.GetComponent<EnemyAttackFlyMelee3> ().AttackEnded ();
			gameObject.SetActive (false);
		}
	}

	public void OnDisabled(){
		gameObject.SetActive (false);
	}

	public void DisableBehavior(){
		this.enabled = false;
	}

	/// <summary>
	/// StopDuration sets the timer to -100, which OnEnded never reports, so the stale DestroyBullet
	/// event cannot fire on the pooled object's next use.
	/// </summary>
	public void OnDestroyed(){
		duration.StopDuration ("DestroyBullet");
		if(isBoss){
			BulletBoss1Pool.Despawn (gameObject);
		}else{
			BulletEnemyPool.Despawn (gameObject);
		}
	}
}
