/*
 * A variant of the slash enemy with a 0.5 s wind-up, an 8-unit slash and gamepad vibration. The
 * attackType counter rises after each slash and makes some slashes chain straight into further
 * ones. After each slash the enemy also turns to face the character. It relies on the same named
 * timers in Enemy.duration as the other ground enemies.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackMelee5_2 : MonoBehaviour
{
    public Enemy myEnemy;

    public Animator myAnimator;
    public bool isAttacking;
    public int attackType;
    public EnemyGroundMove2 enemyPlatform;

    public GameObject slash;
    public Transform slashSpawner;

    // Start is called before the first frame update
    void Start()
    {
        myEnemy = GetComponent<Enemy>();
        enemyPlatform = GetComponent<EnemyGroundMove2>();
        // The integer Random.Range gives 0 or 1, so a fresh enemy starts at a different point in
        // the chain cycle.
        attackType = Random.Range(0, 2);
       
    }

    void FixedUpdate()
    {
        if (myEnemy.duration.IsRunning("AttackInitDelay"))
        {
            myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(0.5f, 1f));
        }

        if (myEnemy.duration.OnEnded("AttackGroundMelee"))
        {
            myEnemy.duration.AddDuration("DelayAttack", 0.5f);
            myEnemy.isAttackingPose = true;
            myEnemy.isMoving = false;
            enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
        }

        if (myEnemy.duration.OnEnded("DelayAttack"))
        {
            myEnemy.isAttack = true;
        }
    }

    public void SpawnSlash()
    {
        if (Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 16)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("attackSchyte"));
        }

        InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);

        slash.transform.position = slashSpawner.position;
        slash.SetActive(true);

        if (myEnemy.transform.localScale.x >= 0)
        {
            // Zero or positive scale sends the slash 8 units toward -x, and a negative scale sends
            // it toward +x, over 1 s.
            slash.transform.DOMoveX(slashSpawner.position.x - 8, 1);
        }
        else
        {
            slash.transform.DOMoveX(slashSpawner.position.x + 8, 1);
        }
    }

    public void AttackEnd()
    {
        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;
        myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(2f, 3f));
        myEnemy.duration.AddDuration("RunningIdle", 0.2f);
        // Starting at 0, ends bring 1, 2 and 3. At 3 an attack is restarted at once, and its end
        // brings 4, which restarts again and then resets to -1 or 0. So every few slashes, three
        // come back to back.
        attackType++;
        myEnemy.animator.Play("Enemy2-Idle");

        if(attackType >= 3 && attackType <= 4)
        {
            myEnemy.isAttackingPose = true;
            myEnemy.isMoving = false;
            enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
            myEnemy.isAttack = true;
        }

        if(attackType >= 4)
        {
            // The integer Random.Range gives -1 or 0, which varies the number of single slashes
            // before the next burst.
            attackType = Random.Range(-1, 1);
        }

        // Re-facing after each slash aims the next slash, chained or not, at the character's
        // current side; mirroring flips the sign.
        if (transform.position.x < CharManager.instance.transform.position.x)
        {
            if (myEnemy.mirrored == true)
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
            else
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
        }
        else
        {
            if (myEnemy.mirrored == true)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
            else
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
        }
    }
}
