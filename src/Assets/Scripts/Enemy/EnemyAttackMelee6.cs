/*
 * Drives a ground enemy's three-step melee cycle: two jump attacks, then a charge run. FixedUpdate
 * checks named timers on myEnemy.duration, so each phase starts the next through timers rather
 * than direct calls. The target is CharManager.instance. attackType picks the move: 1 and 2 jump,
 * 3 charges, and the ActiveRun timer set by AttackEnded adds one after each attack. The charge run
 * resets attackType to 0, so the cycle starts again at 1. The Rigidbody stays kinematic except
 * from AttackJump until the ToKinematic timer set in AttackEnded runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;

public class EnemyAttackMelee6 : MonoBehaviour
{
    public EnemyGroundMove1 enemyPlatform;
    public Enemy myEnemy;
    public Transform floor2Check;
    public Transform floor2Check2;
    public bool isOnFloor, isOnFloor2;
    /// <summary>
    /// Passed straight to AddDuration as the cooldown after a jump attack. The charge run adds 3 to
    /// it, so the default 7 gives 10.
    /// </summary>
    public int delayattack = 7;
    public int attackType = 1;
    /// <summary>
    /// Holds myEnemy.speed as it was just before the charge run's 2.5x boost.
    /// </summary>
    public float tempSpeed;
    public BoxCollider2D myColider;
    /// <summary>
    /// Indices 0 to 6 are read below, so the list needs at least seven entries. Entry 0 shows on
    /// landing, and pairs 1-2, 3-4 and 5-6 show on the three Tremble timers.
    /// </summary>
    public List<BoxCollider2D> tramble;


    void Start()
    {
        enemyPlatform = GetComponent<EnemyGroundMove1>();
        myEnemy = GetComponent<Enemy>();
        myColider = GetComponent<BoxCollider2D>();
        // Kinematic until AttackJump, so the body ignores physics while it walks.
        enemyPlatform.rigid.isKinematic = true;
        if (myEnemy.isMiniBoss)
        {
            // A mini boss waits 2.5 s before its first attack can start.
            myEnemy.duration.AddDuration("DelayAttack", 2.5f);
        }
    }

    void FixedUpdate()
    {
        if (!myEnemy.isAttackingPose && (!myEnemy.duration.IsRunning("DelayAttack")) && !myEnemy.timePaused) {
            // Attacks only when the enemy faces the character. Facing right means localScale.x >=
            // 1 with the character to the right, and facing left means localScale.x <= -1 with the
            // character at or to the left.
            if ((transform.position.x < CharManager.instance.transform.position.x && transform.localScale.x >= 1) || transform.position.x >= CharManager.instance.transform.position.x && transform.localScale.x <= -1)
            {
                // A jump needs the character within 3 units. The jump itself starts in AttackJump,
                // and the AttackJump timer only arms damage 1.3 s later.
                if (attackType <= 2 && Vector2.Distance(transform.position, CharManager.instance.transform.position) <= 3f)
                {

                    myEnemy.isAttackingPose = true;
                    myEnemy.duration.AddDuration("AttackJump", 1.3f);
                    GetComponent<Animator>().Play("Enemy4-Charging");
                    myEnemy.duration.AddDuration("DelayAttack", delayattack);
                    myEnemy.isMoving = false;
                    enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
                }
            }
            // The charge needs no facing or distance check. It waits 1 s in the ChargeRun timer
            // and starts its run when that ends.
            if (attackType == 3)
            {
                    GetComponent<Animator>().Play("Enemy4-Charging");
                    myEnemy.duration.AddDuration("DelayAttack", delayattack+3);
                    myEnemy.duration.AddDuration("ChargeRun", 1f);
                    myEnemy.isMoving = false;
                    enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
                    myEnemy.isAttackingPose = true;
                myEnemy.duration.AddDuration("ChargeRunShake", 0.2f);
            }
        }
        // Armed by AttackEnded, so the body goes back to kinematic 1 s after an attack ends.
        if (myEnemy.duration.OnEnded("ToKinematic"))
        {
            enemyPlatform.rigid.isKinematic = true;
        }
        if (myEnemy.duration.OnEnded("Tremble1"))
        {
            MainCamera.instance.CamShakePreset(false, "HitShake");
            InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);
            // A tile shows only if its x lies from 101 to 115.5 inclusive. Tiles outside that span
            // stay hidden.
            if (tramble[1].transform.position.x >= 101 && tramble[1].transform.position.x <= 115.5f)
            {
                tramble[1].gameObject.SetActive(true);
            }
            if (tramble[2].transform.position.x >= 101 && tramble[2].transform.position.x <= 115.5f)
            {
                tramble[2].gameObject.SetActive(true);
            }
            SoundManagerScript.instance.PlaySFX( SoundManagerScript.instance.Load("sandwormAttack"));
        }

        if (myEnemy.duration.OnEnded("Tremble2"))
        {
            InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);
            MainCamera.instance.CamShakePreset(false, "HitShake");
            if (tramble[3].transform.position.x >= 101 && tramble[3].transform.position.x <= 115.5f)
            {
                tramble[3].gameObject.SetActive(true);
            }
            if (tramble[4].transform.position.x >= 101 && tramble[4].transform.position.x <= 115.5f)
            {
                tramble[4].gameObject.SetActive(true);
            }
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("sandwormAttack"));
        }

        if (myEnemy.duration.OnEnded("Tremble3"))
        {
            MainCamera.instance.CamShakePreset(false, "HitShake");
            InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);
            if (tramble[5].transform.position.x >= 101 && tramble[5].transform.position.x <= 115.5f)
            {
                tramble[5].gameObject.SetActive(true);
            }
            if (tramble[6].transform.position.x >= 101 && tramble[6].transform.position.x <= 115.5f)
            {
                tramble[6].gameObject.SetActive(true);
            }
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("sandwormAttack"));
        }

        // attackType steps up here, so 2 becomes 3 and the next attack is a charge; 0 after a
        // charge becomes 1.
        if (myEnemy.duration.OnEnded("ActiveRun"))
        {
            myEnemy.duration.AddDuration("RunningIdle", 0.5f);
            attackType++;
        }

        if (myEnemy.duration.OnEnded("ChargeRun"))
        {
            myEnemy.isAttack = true;
            myEnemy.isDamaging = true;
            myEnemy.canHellbreak = false;
            myEnemy.canRollingClaw = false;
            // Example: speed 4 becomes 10 and the body moves at 10 on x. The sign of speed sets
            // the direction.
            tempSpeed = myEnemy.speed;
            myEnemy.speed *= 2.5f;
            enemyPlatform.rigid.velocity = new Vector3(myEnemy.speed, 0, 0);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dogAttack"));
            myEnemy.duration.AddDuration("ChargeRunEnd", 3f);
            MainCamera.instance.GetComponent<Camera>().DOShakePosition(3f, 0.05f, 30, 100f, false);
        }
        // Re-arms ChargeRunShake every 0.2 s only while the ChargeRun timer is still running.
        if (myEnemy.duration.IsRunning("ChargeRun") && myEnemy.duration.OnEnded("ChargeRunShake")) {
            myEnemy.duration.AddDuration("ChargeRunShake", 0.2f);
        }

        if (myEnemy.duration.OnEnded("ChargeRunEnd"))
        {
            // Dividing by 2.5 undoes the boost even if a wall flip negated speed mid-run: -10
            // gives -4.
            myEnemy.speed = myEnemy.speed / 2.5f;
            attackType = 0;
            myEnemy.isDamaging = false;
            myEnemy.isAttack = false;
            enemyPlatform.rigid.velocity = new Vector3(myEnemy.speed/2, 0, 0);
            enemyPlatform.stopMirroring = false;
            enemyPlatform.ctrMirroring = 0;
            // AttackEnded then zeroes velocity and starts the ActiveRun and ToKinematic timers.
            AttackEnded();
        }

        // Jump damage is armed only once this 1.3 s timer ends, not while the enemy is still
        // charging.
        if (myEnemy.duration.OnEnded("AttackJump"))
        {
            myEnemy.isAttack = true;
            myEnemy.isDamaging = true;
            myEnemy.canHellbreak = false;
            myEnemy.canRollingClaw = false;
        }

        // cek kena tanah
        isOnFloor = Physics2D.OverlapCircle(floor2Check.position, 0.15f, enemyPlatform.lyrPlatform);
        // Each probe checks a 0.15-radius circle, first on the solid platform layer and then on
        // the jump-through layer.
        isOnFloor2 = Physics2D.OverlapCircle(floor2Check2.position, 0.15f, enemyPlatform.lyrPlatform);

        if (!isOnFloor)
        {
            isOnFloor = Physics2D.OverlapCircle(floor2Check.position, 0.15f, enemyPlatform.lyrJumpThrough);
        }
        if (!isOnFloor2)
        {
            isOnFloor2 = Physics2D.OverlapCircle(floor2Check2.position, 0.15f, enemyPlatform.lyrJumpThrough);
        }

        // cek status falling
        if (enemyPlatform.rigid.velocity.y < -0.00001d)
        {
            enemyPlatform.isFalling = true;
            enemyPlatform.isJumping = false;
        }
        // After this line isOnFloor means either probe touches ground. isOnFloor2 keeps only the
        // second probe's result, which the landing check uses.
        if(isOnFloor || isOnFloor2)
        {
            isOnFloor = true;
        }

        myEnemy.animator.SetBool("isOnFloor", isOnFloor);
        myEnemy.animator.SetBool("isJumping", enemyPlatform.isJumping);
        myEnemy.animator.SetBool("isFalling", enemyPlatform.isFalling);

        // Animation parameter
        myEnemy.animator.SetInteger("attackType", attackType);

        // attack range pendek
        if (myEnemy.isDamaging)
        {
            // Jump attacks (attackType up to 2) end on landing and hurt only while airborne. The
            // charge hurts on any overlap.
            if(attackType <= 2)
            {
                // Landing needs the second probe on ground while falling. It then ends damage and
                // shows tile 0, and Tremble1-3 at 0.2, 0.4 and 0.6 s bring out the other pairs.
                if (isOnFloor2 && enemyPlatform.isFalling)
                {
                    myEnemy.isDamaging = false;
                    myEnemy.isAttack = false;
                    enemyPlatform.rigid.velocity = new Vector3(myEnemy.speed / 2, 0, 0);
                    enemyPlatform.stopMirroring = false;
                    enemyPlatform.ctrMirroring = 0;
                    tramble[0].gameObject.SetActive(true);
                    myEnemy.duration.AddDuration("Tremble1", 0.2f);
                    myEnemy.duration.AddDuration("Tremble2", 0.4f);
                    myEnemy.duration.AddDuration("Tremble3", 0.6f);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("sandwormAttack"));
                    MainCamera.instance.CamShakePreset(false, "HitShake");
                    InputGameManager.instance.VibrateGamepad(0.3f, 0.71f, 0, 0, 0);
                }
                if (!isOnFloor)
                {
                    // GetHit is called on every physics step in which the two colliders' bounds
                    // overlap.
                    if (myColider.bounds.Intersects(CharManager.instance.colider.bounds))
                    {
                        CharManager.instance.GetHit(myEnemy.damage);
                    }
                }
            } else
            {
                if (myColider.bounds.Intersects(CharManager.instance.colider.bounds))
                {
                    CharManager.instance.GetHit(myEnemy.damage);
                }
            }
        }

        // Attack pose
        if (myEnemy.isAttackingPose )
        {
            // In attack pose a 0.3-radius wall probe turns the enemy around: it flips scale x and
            // negates speed. Velocity is updated only if the body is moving on x, and y is kept.
            enemyPlatform.isOnWallBack = Physics2D.OverlapCircle(enemyPlatform.wallCheck.position, 0.3f, enemyPlatform.lyrPlatform);
            if (enemyPlatform.isOnWallBack)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                myEnemy.speed = -myEnemy.speed;
                if (enemyPlatform.rigid.velocity.x != 0)
                {
                    enemyPlatform.rigid.velocity = new Vector3(myEnemy.speed, enemyPlatform.rigid.velocity.y, 0);
                }
            }
        }
    }

    /// <summary>
    /// Launches the jump at 1.5x horizontal speed and 10 upward, so speed 4 gives (6, 10). It turns
    /// off kinematic so gravity brings the body down onto the landing check.
    /// </summary>
    public void AttackJump()
    {
        enemyPlatform.rigid.isKinematic = false;
        enemyPlatform.rigid.velocity = new Vector3((myEnemy.speed * 1.5f), 10, 0);
        enemyPlatform.isJumping = true;
        isOnFloor = false;
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dogAttack"));
    }

    /// <summary>
    /// Within this class only the ChargeRunEnd timer calls this. It puts back the flags the attack
    /// cleared and starts a 3 s AttackGroundMelee, a 2 s ActiveRun and a 1 s ToKinematic.
    /// </summary>
    public void AttackEnded()
    {
        myEnemy.isDamaging = false;
        myEnemy.canHellbreak = true;
        myEnemy.canRollingClaw = true;
        enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;
        enemyPlatform.isFalling = false;
        myEnemy.duration.AddDuration("AttackGroundMelee", 3f);
        myEnemy.duration.AddDuration("ActiveRun", 2f);
        myEnemy.duration.AddDuration("ToKinematic", 1f);
        myEnemy.duration.StopDuration("RunningMoving");
        myEnemy.isMoving = false;
    }

}
