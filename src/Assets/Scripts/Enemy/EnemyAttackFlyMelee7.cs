/*
 * A flying enemy's lunge-and-grab attack. AttackStart sends the enemy on a horizontal tween and
 * turns on damage. While damage is on, FixedUpdate tests this object's box collider against the
 * character. If none of the character's protection flags are set, it freezes and hides the
 * character, takes away control and starts a 1.5 s "Hug" timer. When "Hug" ends, damage is dealt,
 * control and visibility return, the character is put on the enemy, and AttackEnded resets the
 * shared Enemy flags and starts a random move.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackFlyMelee7 : MonoBehaviour
{
    // Start is called before the first frame update
    public EnemyFlyMove1 enemyPlatform; 
    public Enemy myEnemy;
    public GameObject mySlash;
    private BoxCollider2D mySlashColider;

    void Start()
    {
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();

        // The collider comes from this enemy's own GameObject, and it is the hit area tested while
        // isDamaging is set.
        mySlashColider = GetComponent<BoxCollider2D>();
    }

    void FixedUpdate()
    {
        // "Hug" is started only by a successful grab, so this block releases the held character
        // exactly once per grab.
        if(myEnemy.duration.OnEnded("Hug"))
        {
            // The grab set isGetHit to true, which is what stopped the grab condition below from
            // firing again while the character was held.
            CharManager.instance.platform.isGetHit = false;
            // The integer Random.Range excludes its upper bound, so it adds -1, 0 or 1: a damage
            // of 10 deals 9, 10 or 11.
            CharManager.instance.GetHit(myEnemy.damage + Random.Range(-1, 2), false);

            InGameManager.instance.controlEnable = true;
            myEnemy.animator.SetBool("isAttackSuccess", false);
            AttackEnded();

            // DOFade with zero duration sets alpha at once; alpha is left at 0 while the
            // invisibility relic is on.
            if(RelicManager.instance.invisibleChar == false)
            {
                CharManager.instance.myRender.DOFade(1, 0);
            }
            

            // The hidden character reappears where the enemy is now, not where it was grabbed.
            CharManager.instance.transform.position = this.myEnemy.transform.position;
            // Hero 3's ball sprites were hidden at the grab and are shown again. Null slots are
            // skipped, but the loop reads six entries.
            if(GlobalCfg.instance.heroSelected == 3)
            {
                Char3Attack myChar = CharManager.instance.GetComponent<Char3Attack>();

                for(int i = 0; i < 6; i++)
                {
                    if (myChar.arrBallChar3[i] != null)
                    {
                        myChar.arrBallChar3[i].ballAnim.GetComponent<SpriteRenderer>().enabled = true;
                    }
                }
            }
        }

        // The end of the wind-up marks the attack, stops the enemy and starts a 4 s "DelayChasing"
        // window.
        if (myEnemy.duration.OnEnded("AttackReady"))
        {
            myEnemy.isAttack = true;
            myEnemy.myRigidbody.velocity = new Vector2(0, 0);

            myEnemy.duration.AddDuration("DelayChasing", 4f);
            myEnemy.animator.SetBool("isAttackSuccess", false);
        }

        if (myEnemy.isDamaging)
        {
            // Every test must pass: overlap, control enabled (false while any grab holds it), no
            // "Invincible" timer, and none of flashing, already hit, hellbreak, rolling claw or
            // invincible set.
            if (mySlashColider.bounds.Intersects(CharManager.instance.colider.bounds) == true && InGameManager.instance.controlEnable == true && CharManager.instance.duration.IsRunning("Invincible") == false && CharManager.instance.platform.isFlashing == false && CharManager.instance.platform.isGetHit == false && CharManager.instance.hellbreak.isHellbreak == false && CharManager.instance.platform.isRollingClaw == false && CharManager.instance.invincible == false)
            {
                CharManager.instance.platform.isGetHit = true;
                // Killing the character's tweens and zeroing its velocity keeps it from drifting
                // while it is held.
                CharManager.instance.myRigidbody.DOKill();
                CharManager.instance.myRigidbody.velocity = new Vector2(0, 0);

                // Stops the lunge tween from AttackStart, so the enemy stays put during the hug.
                enemyPlatform.rigid.DOKill();

                myEnemy.animator.SetBool("isAttackSuccess", true);
                // Passes the selected hero index so the animator can choose a grab per hero.
                myEnemy.animator.SetInteger("char", GlobalCfg.instance.heroSelected);
                InGameManager.instance.controlEnable = false;
                myEnemy.duration.AddDuration("Hug", 1.5f);

                CharManager.instance.myRender.DOFade(0, 0);

                if (GlobalCfg.instance.heroSelected == 3)
                {
                    Char3Attack myChar = CharManager.instance.GetComponent<Char3Attack>();

                    for (int i = 0; i < 6; i++)
                    {
                        if (myChar.arrBallChar3[i] != null)
                        {
                            myChar.arrBallChar3[i].ballAnim.GetComponent<SpriteRenderer>().enabled = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the lunge: flags the move as an attack, zeroes speed, enables damage and blocks
    /// hellbreak and rolling claw until AttackEnded.
    /// </summary>
    public void AttackStart()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("attackSchyte"));

        enemyPlatform.moveAttack = true;
        myEnemy.speed = 0;
        myEnemy.isDamaging = true;
        myEnemy.canHellbreak = false;
        myEnemy.canRollingClaw = false;

        // The direction comes from facing and mirroring. With scale.x of 1 and no mirroring the
        // enemy moves +5 in x; mirroring, or a scale under 1, flips the sign, and both together
        // restore +5. SetSpeedBased makes the second 5 a speed, so the trip takes about 1 s.
        if (enemyPlatform.transform.localScale.x >= 1)
        {
            if (myEnemy.mirrored == true)
            {
                enemyPlatform.rigid.DOMoveX(transform.position.x - 5, 5).SetSpeedBased();
            }
            else
            {
                enemyPlatform.rigid.DOMoveX(transform.position.x + 5, 5).SetSpeedBased();
            }
        }
        else
        {
            if (myEnemy.mirrored == true)
            {
                enemyPlatform.rigid.DOMoveX(transform.position.x + 5, 5).SetSpeedBased();
            }
            else
            {
                enemyPlatform.rigid.DOMoveX(transform.position.x - 5, 5).SetSpeedBased();
            }
        }
    }

    public void AttackEnded()
    {
        // Kills any lunge tween still running so it cannot fight the new movement below.
        enemyPlatform.rigid.DOKill();

        // Stores the current spot as the mover's position, so EnemyFlyMove1 resumes from where the
        // lunge stopped.
        enemyPlatform.myPosition = new Vector2(transform.position.x, transform.position.y);
        myEnemy.isDamaging = false;
        enemyPlatform.moveAttack = false;
        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;

        myEnemy.canHellbreak = true;
        myEnemy.canRollingClaw = true;
        myEnemy.animator.SetBool("isAttackSuccess", false);

        myEnemy.duration.StopDuration("RunningIdle");
        myEnemy.duration.AddDuration("RunningMoving", Random.Range(0.7f, 1.2f));
        myEnemy.isMoving = true;
        // The integer Random.Range gives 0 to 179 degrees; 90 becomes π/2 radians.
        enemyPlatform.angleMoveDeg = Random.Range(0, 180);
        enemyPlatform.angleMoveRad = enemyPlatform.angleMoveDeg *  Mathf.PI / 180f;
    }
}
