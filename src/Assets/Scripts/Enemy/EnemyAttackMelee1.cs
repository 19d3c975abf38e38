/*
 * A ground enemy's melee cycle, driven by named timers in Enemy.duration. "AttackGroundMelee"
 * ending stops the enemy for a 1 s "DelayAttack". That ends in isAttack plus a 2 s
 * "RunningAttack", and its end clears the attack. AttackDamage turns damage on, and while it is on
 * an overlap with the character deals a hit each physics step. AttackEnded schedules the next
 * cycle 2–4 s later.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackMelee1 : MonoBehaviour
{
    // Start is called before the first frame update
    public EnemyGroundMove1 enemyPlatform;
    public Enemy myEnemy;
    private BoxCollider2D myColider;

    void Start()
    {
        enemyPlatform = GetComponent<EnemyGroundMove1>();
        myEnemy = GetComponent<Enemy>();
        myColider = GetComponent<BoxCollider2D>();
    }

    void FixedUpdate()
    {
        // The first attack timer is re-added on every physics step while the initial delay runs.
        if (myEnemy.duration.IsRunning("AttackInitDelay"))
        {
            myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(0.5f, 1f));
        }

        if (myEnemy.duration.OnEnded("AttackGroundMelee"))
        {
            myEnemy.duration.AddDuration("DelayAttack", 1);
            myEnemy.isAttackingPose = true;
            myEnemy.isMoving = false;
            enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
        }

        if (myEnemy.duration.OnEnded("DelayAttack"))
        {
            myEnemy.isAttack = true;
            myEnemy.duration.AddDuration("RunningAttack", 2);

            // Only enemies with tipe 2 play this sound, and only within 20 units of the character.
            if (myEnemy.tipe == 2 && Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 20)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("spawnSprout"));
            }
        }

        if (myEnemy.duration.OnEnded("RunningAttack"))
        {
            myEnemy.isAttack = false;
            myEnemy.isDamaging = false;
        }

        if (myEnemy.isDamaging)
        {
            // When attackPlayerInvincible is set, no hit lands while the character is attacking;
            // otherwise the overlap is always tested.
            if((!CharManager.instance.platform.isAttacking && myEnemy.attackPlayerInvincible)
                ||
                !myEnemy.attackPlayerInvincible)
            {
                if (myColider.bounds.Intersects(CharManager.instance.colider.bounds) == true)
                {
                    // GetHit is called on every overlapping physics step, and hellbreak is allowed
                    // again once a hit lands.
                    CharManager.instance.GetHit(myEnemy.damage, false);
                    myEnemy.canHellbreak = true;
                }
            }
        }
    }

    public void AttackDamage()
    {
        // Damage stays on until "RunningAttack" ends; hellbreak is blocked meanwhile.
        myEnemy.isDamaging = true;
        myEnemy.canHellbreak = false;
    }

    public void AttackEnded()
    {
        myEnemy.isAttackingPose = false;
        myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(2f, 4f));
        myEnemy.duration.AddDuration("RunningIdle", 0.5f);
        myEnemy.canHellbreak = true;
    }
}
