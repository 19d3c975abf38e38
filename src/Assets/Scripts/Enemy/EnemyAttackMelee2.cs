/*
 * A ground enemy that pounces at a close character, run in Update. When it faces the character
 * within 3 units, it plays a charge animation and starts an "AttackJump" timer (0.3 s for a
 * mini-boss, else 1.5 s) and a "DelayAttack" cooldown. The AttackJump method makes the body
 * dynamic and launches it, and the end of the "AttackJump" timer turns damage on. Two floor probes
 * feed the animator, and damage applies only in the air until the enemy lands while falling.
 * AttackEnded resets the flags and makes the body kinematic again 1 s later.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackMelee2 : MonoBehaviour
{
    // Start is called before the first frame update
    public EnemyGroundMove1 enemyPlatform;
    public Enemy myEnemy;
    public int delayattack = 7;
    public Transform floor2Check;
    public Transform floor2Check2;
    public bool isOnFloor;
    public bool isOnFloor2;
    public BoxCollider2D myColider;

    void Start()
    {
        enemyPlatform = GetComponent<EnemyGroundMove1>();
        myEnemy = GetComponent<Enemy>();
        myColider = GetComponent<BoxCollider2D>();

        // The body stays kinematic except between AttackJump and the "ToKinematic" timer.
        enemyPlatform.rigid.isKinematic = true;
        if (myEnemy.isMiniBoss)
        {
            // A mini-boss cannot pounce for its first 3 s.
            myEnemy.duration.AddDuration("DelayAttack", 3);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!myEnemy.isAttackingPose && !myEnemy.duration.IsRunning("DelayAttack") && myEnemy.timePaused == false)
        {
            // Positive scale faces right, so the character must be on the side the enemy faces; a
            // scale.x strictly between -1 and 1 fails both tests.
            if (
                (transform.position.x < CharManager.instance.transform.position.x && transform.localScale.x >= 1)
                ||
                (transform.position.x >= CharManager.instance.transform.position.x && transform.localScale.x <= -1)
                )
            {
                if (Vector2.Distance(transform.position, CharManager.instance.transform.position) <= 3)
                {

                    myEnemy.isAttackingPose = true;
                    if(myEnemy.isMiniBoss)
                    {
                        myEnemy.duration.AddDuration("AttackJump", 0.3f);
                    }
                    else
                    {
                        myEnemy.duration.AddDuration("AttackJump", 1.5f);
                    }

                    GetComponent<Animator>().Play("Enemy4-Charging");
                    // The cooldown is delayattack seconds (7 by default), and it is counted from
                    // the start of the charge.
                    myEnemy.duration.AddDuration("DelayAttack", delayattack);
                    myEnemy.isMoving = false;
                    enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
                }
            }
        }

        if(myEnemy.duration.OnEnded("ToKinematic"))
        {
            enemyPlatform.rigid.isKinematic = true;
        }

        if (myEnemy.duration.OnEnded("AttackJump"))
        {
            myEnemy.isAttack = true;
            myEnemy.isDamaging = true;
            myEnemy.canHellbreak = false;
            myEnemy.canRollingClaw = false;
        }

        // Each probe tests solid platforms first and falls back to the jump-through layer, with a
        // radius of 0.15.
        isOnFloor = Physics2D.OverlapCircle(floor2Check.position, 0.15f, enemyPlatform.lyrPlatform);
        isOnFloor2 = Physics2D.OverlapCircle(floor2Check2.position, 0.15f, enemyPlatform.lyrPlatform);
        
        if(isOnFloor == false)
        {
            isOnFloor = Physics2D.OverlapCircle(floor2Check.position, 0.15f, enemyPlatform.lyrJumpThrough);
        }
        if (isOnFloor2 == false)
        {
            isOnFloor2 = Physics2D.OverlapCircle(floor2Check2.position, 0.15f, enemyPlatform.lyrJumpThrough);
        }

        // Any downward velocity counts as falling and ends the jump state.
        if (enemyPlatform.rigid.velocity.y < -0.00001f)
        {
            enemyPlatform.isFalling = true;
            enemyPlatform.isJumping = false;
        }

        // Either probe touching counts as grounded; only the merged isOnFloor reaches the
        // animator.
        if (isOnFloor == true || isOnFloor2 == true)
        {
            isOnFloor = true;
        }

        myEnemy.animator.SetBool("isOnFloor", isOnFloor);
        myEnemy.animator.SetBool("isJumping", enemyPlatform.isJumping);
        myEnemy.animator.SetBool("isFalling", enemyPlatform.isFalling);

        if (myEnemy.isDamaging)
        {
            // Requiring isFalling keeps take-off frames, when the probes still touch ground and
            // velocity is upward, from ending the pounce. On landing the enemy slides at half
            // speed.
            if(isOnFloor == true && enemyPlatform.isFalling == true)
            {
                myEnemy.isDamaging = false;
                myEnemy.isAttack = false;
                enemyPlatform.rigid.velocity = new Vector3(myEnemy.speed / 2, 0, 0);
                enemyPlatform.stopMirroring = false;
                enemyPlatform.ctrMirroring = 0;
            }

            // Damage is only checked while airborne, and it repeats on every overlapping frame.
            if (isOnFloor == false)
            {
                if (myColider.bounds.Intersects(CharManager.instance.colider.bounds) == true)
                {
                    CharManager.instance.GetHit(myEnemy.damage, false);
                }
            }
        }

        // Against a wall behind it during the pose, scale and speed flip; horizontal velocity is
        // reapplied only if the enemy was already moving sideways.
        if (myEnemy.isAttackingPose && enemyPlatform.isOnWallBack && enemyPlatform.stopMirroring == false)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
            myEnemy.speed = -myEnemy.speed;
            if (enemyPlatform.rigid.velocity.x != 0)
            {
                enemyPlatform.rigid.velocity = new Vector3(myEnemy.speed, enemyPlatform.rigid.velocity.y, 0);
            }
        }
    }

    public void AttackJump()
    {
        enemyPlatform.rigid.isKinematic = false;
        // With speed 4 the launch is (6, 10). The sign of speed follows facing because the wall
        // flip negates it.
        enemyPlatform.rigid.velocity = new Vector3(myEnemy.speed * 1.5f, 10, 0);
        enemyPlatform.isJumping = true;
        isOnFloor = false;
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dogAttack"));
    }

    public void AttackEnded()
    {
        myEnemy.isDamaging = false;
        myEnemy.canHellbreak = true;
        myEnemy.canRollingClaw = true;
        enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;

        // Clearing isFalling here stops the next pounce's take-off from being read as a landing.
        enemyPlatform.isFalling = false;
        myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(2f, 3f));
        myEnemy.duration.AddDuration("RunningIdle", 0.5f);
        // The body turns kinematic again when this 1 s timer ends in Update.
        myEnemy.duration.AddDuration("ToKinematic", 1f);
    }
}
