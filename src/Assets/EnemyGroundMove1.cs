/*
 * Drives a ground enemy's patrol each physics step. The enemy alternates timed idle and moving
 * phases, turns around at ledges and walls, and copies its state into the animator. Start picks
 * the first direction or an idle delay and freezes the enemy if the game is already time-paused.
 * FixedUpdate then calls Move before SetAnimator. Move probes floor and wall with overlap circles,
 * then reads and writes the shared Enemy component's speed, isMoving and named timers, and flags
 * such as isAttackingPose and timePaused gate its decisions. A counter of ledge and wall steps
 * halts movement for good once they pile up inside a one-second window.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyGroundMove1 : MonoBehaviour {
    
    /// <summary>
    /// Set each step by Move: true while the floor probe overlaps a platform or jump-through layer,
    /// false at a ledge.
    /// </summary>
    public bool isOnFloorBack;
    /// <summary>
    /// Set each step by Move from the wall probe, which has radius 0.3 for a mini boss and 0.2
    /// otherwise.
    /// </summary>
    public bool isOnWallBack;
    
    
    /// <summary>
    /// When true, Move neither starts moving after an idle phase nor turns a normal enemy around at
    /// ledges or walls.
    /// </summary>
    public bool isStopMoving;
    public Enemy          myEnemy;
    public Rigidbody2D    rigid;
    Vector3               wallPos;
    public Transform      floorCheck;
    public Transform      wallCheck;
    public LayerMask      lyrPlatform;
    public LayerMask      lyrJumpThrough;
    public bool           isJumping;
    public bool           isFalling;
    /// <summary>
    /// Counts physics steps spent at a ledge or wall while the "Mirroring" timer runs. It is reset
    /// to 0 whenever a new timer starts, and reaching 6 sets stopMirroring.
    /// </summary>
    public int ctrMirroring;
    
    /// <summary>
    /// Once set, from the inspector or by the counter, the enemy stays still: Start skips its first
    /// move and Move never restarts or turns a normal enemy.
    /// </summary>
    public bool stopMirroring;
    
    void Start() {
        myEnemy                 = GetComponent<Enemy>();
        rigid                   = GetComponent<Rigidbody2D>();
        // Speed starts at maxSpeed, and its sign then carries the travel direction, negated on
        // each turn.
        myEnemy.speed           = myEnemy.maxSpeed;
        
        // Always-moving enemies start walking at once; all others, and every mini boss, start idle
        // and wait for the RunningIdle timer.
        if (myEnemy.isAlwaysMove && !stopMirroring && !myEnemy.isMiniBoss) {
            
            myEnemy.isMoving = true;
            // Random.Range with int arguments returns 0 or 1, so Ceil leaves the value unchanged
            // and this is a 50/50 choice of starting with negated speed.
            if (Mathf.Ceil (Random.Range (0, 2)) == 1){
                myEnemy.speed   	= -myEnemy.speed;
                
                // The x scale ends up flipped when exactly one of "mirrored" and "reversed" holds.
                // Mirrored and reversed leaves it as authored, unmirrored and reversed flips it,
                // and the else branch flips it for mirrored enemies only.
                if (myEnemy.mirrored) {
                    transform.localScale   = new Vector3(transform.localScale.x, transform.localScale.y, 1);
                }
                else{
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                }
            }
            else {
                if (myEnemy.mirrored) {
                    transform.localScale   = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                }
            }
            // Only the horizontal velocity is set; the vertical part is zeroed.
            rigid.velocity = new Vector3(myEnemy.speed,0,0);
        }
        else {
            if (myEnemy.mirrored) {
                transform.localScale   = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
            }
            
            if (myEnemy.isMiniBoss) {
                // A mini boss idles 2 seconds before its first move, and other enemies wait a
                // random 0.1 to 0.3 seconds.
                myEnemy.duration.AddDuration("RunningIdle",2);
            }
            else {
                myEnemy.duration.AddDuration("RunningIdle",Random.Range(0.1f,0.3f));
            }
            myEnemy.isMoving = false;
        }
        
        myEnemy.duration.AddDuration("AttackInitDelay", 0.5f);
        
        // An enemy spawned while time is paused is frozen at once: animator off, speeds saved to
        // the temp fields, body stopped and frozen on all axes, DOTween tweens on the body paused,
        // and all its timers paused.
        if (myEnemy.timePaused) {
            myEnemy.animator.enabled = false;
            myEnemy.animator.speed = 0;

            myEnemy.tempSpeed = myEnemy.speed;
            myEnemy.tempMaxSpeed = myEnemy.maxSpeed;

            myEnemy.myRigidbody.velocity = new Vector2(0, 0);
            myEnemy.myRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
            myEnemy.myRigidbody.DOPause();

            myEnemy.duration.SetPauseAll();
        }
        myEnemy.tempSpeed = myEnemy.speed;
    }
    
    /// <summary>
    /// Move runs first so the animator receives this step's isMoving.
    /// </summary>
    void FixedUpdate () {
        Move();
        SetAnimator();
    }
    
    void Move(){
        // Ground is tested on solid platforms first and only then on jump-through platforms, both
        // with radius 0.2 around floorCheck.
        isOnFloorBack           = Physics2D.OverlapCircle(floorCheck.position, 0.2f, 
          lyrPlatform); 
        if (!isOnFloorBack) {
            isOnFloorBack           = Physics2D.OverlapCircle(floorCheck.position, 0.2f, 
          lyrJumpThrough); 
        }
        
        if (myEnemy.isMiniBoss) {
            isOnWallBack            = Physics2D.OverlapCircle(wallCheck.position, 0.3f,
          lyrPlatform);
        }
        else {
            isOnWallBack            = Physics2D.OverlapCircle(wallCheck.position, 0.2f,
          lyrPlatform);
        }
        
        
        // While time is paused the probes above still update, but no movement state changes.
        if (!myEnemy.timePaused) {
            // Phase switching happens only outside the attacking pose, while the turnaround
            // further below still runs during it.
            if (!myEnemy.isAttackingPose) {
                if (!myEnemy.isMoving) {
                    // When the idle phase ends, a non-always-moving enemy gets a 1 to 2 second
                    // moving phase. Velocity is then reapplied with the current speed sign unless
                    // movement is stopped.
                    if (myEnemy.duration.OnEnded("RunningIdle")) {
                        if (!myEnemy.isAlwaysMove) {
                            myEnemy.duration.AddDuration("RunningMoving", Random.Range(1f, 2f));
                        }
                        if (!stopMirroring &&
                            !isStopMoving) {
                            myEnemy.isMoving = true;
                            rigid.velocity = new Vector3(myEnemy.speed,0,0);
                        }
                    }
                }
                else {
                    if (!stopMirroring &&
                        !myEnemy.isAttack) {
                        // Each step at a ledge or wall starts a 1 second Mirroring timer if none
                        // is running, then counts the step. Six counted steps before that timer
                        // ends stop the enemy for good. The count is of steps rather than turns,
                        // and the turnaround below fires on each such step too.
                        if (!isOnFloorBack || isOnWallBack) {
                            if (!myEnemy.duration.IsRunning("Mirroring")) {
                                myEnemy.duration.AddDuration("Mirroring", 1.0f);
                                ctrMirroring = 0;
                            }
                            if (myEnemy.duration.IsRunning("Mirroring")) {
                                ctrMirroring++;
                                if (ctrMirroring >= 6) {
                                    stopMirroring = true;
                                    myEnemy.isMoving = false;
                                    
                                    rigid.velocity = new Vector3(0,0,0);
                                }
                            }
                        }
                    }
                    
                    // When a moving phase ends, the enemy stops, idles for 1 to 2 seconds, and may
                    // be turned toward the player for the next phase.
                    if (!myEnemy.isAlwaysMove) {
                        if (myEnemy.duration.OnEnded("RunningMoving")) {
                            myEnemy.isMoving = false;
                            myEnemy.duration.AddDuration("RunningIdle", Random.Range(1f, 2f));
                            rigid.velocity = new Vector3(0,0,0);
                            
                            if (myEnemy.isFacingChar &&
                                !myEnemy.isGetHit &&
                                !myEnemy.objectPaused) {
                                // The scale and speed set here take effect once the next idle ends
                                // and velocity is set from speed. Left of the player, an
                                // unmirrored enemy gets positive x scale and speed -maxSpeed, and
                                // a mirrored one gets negative scale and +maxSpeed; right of the
                                // player, both are swapped.
                                if (transform.position.x < CharManager.instance.transform.position.x) {
                                    if (myEnemy.mirrored) {
                                        transform.localScale   = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                                        myEnemy.speed   	= myEnemy.maxSpeed;
                                    }
                                    else{
                                        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                                        myEnemy.speed   	= -myEnemy.maxSpeed;
                                    }
                                }
                                else {
                                    if (myEnemy.mirrored) {
                                        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                                        myEnemy.speed   	= -myEnemy.maxSpeed;
                                    }
                                    else{
                                        transform.localScale   = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                                        myEnemy.speed           = myEnemy.maxSpeed;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // A mini boss turns only on wall contact and only outside the attacking pose. It
            // ignores ledges and the stopMirroring and isStopMoving flags.
            if (myEnemy.isMiniBoss) {
                if (isOnWallBack && !myEnemy.isAttackingPose) {
                    transform.localScale   = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                    myEnemy.speed   	= -myEnemy.speed;
                    
                    if (myEnemy.isAttackingPose && myEnemy.isAttack) {
                        rigid.velocity = new Vector3(myEnemy.speed,0,0);
                    }
                    else if (!myEnemy.isAttackingPose) {
                        rigid.velocity = new Vector3(myEnemy.speed,0,0);
                    }
                }
            }
            else {
                // Other enemies turn at a ledge or wall while moving, flipping both the x scale
                // and the speed sign. Velocity is reapplied unless the enemy is in the attacking
                // pose without attacking.
                if (myEnemy.isMoving) {
                    if (!isOnFloorBack || isOnWallBack) {
                        if (!stopMirroring && !isStopMoving) {
                            transform.localScale   = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                            
                            myEnemy.speed   	= -myEnemy.speed;
                            
                            if (myEnemy.isAttackingPose && myEnemy.isAttack) {
                                rigid.velocity = new Vector3(myEnemy.speed,0,0);
                            }
                            else if (!myEnemy.isAttackingPose) {
                                rigid.velocity = new Vector3(myEnemy.speed,0,0);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Copies three Enemy flags into the animator bools of the same names each step. While
    /// isSpeaking is set this is skipped, so the animator keeps its last values.
    /// </summary>
    public void SetAnimator() {
        if (!myEnemy.isSpeaking) {
            myEnemy.animator.SetBool("isAttack", myEnemy.isAttack);
            
            myEnemy.animator.SetBool("isGetHit", myEnemy.isGetHit);
            
            myEnemy.animator.SetBool("isMoving", myEnemy.isMoving);
        }
    }
    
}
