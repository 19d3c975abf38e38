/*
 * A ground enemy that throws one reused slash object. It follows the same timer cycle as other
 * ground melee enemies: "AttackGroundMelee" stops it for a 1 s "DelayAttack", and that ends in
 * isAttack. SpawnSlash places the slash at the spawner and tweens it 4 units along x over 1 s.
 * AttackEnd clears the attack and schedules the next one 3–4 s later.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackMelee5 : MonoBehaviour
{
    public Enemy myEnemy;

    public Animator myAnimator;
    public bool isAttacking;
    public EnemyGroundMove1 enemyPlatform;

    public GameObject slash;
    public Transform slashSpawner;
    


    // Start is called before the first frame update
    void Start()
    {
        myEnemy = GetComponent<Enemy>();
        enemyPlatform = GetComponent<EnemyGroundMove1>();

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
        }
    }

    public void SpawnSlash()
    {
        // The sound plays only when the character is within 16 units.
        if (Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 16)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("attackSchyte"));
        }
        
        slash.transform.position = slashSpawner.position;
        slash.SetActive(true);

        // Zero or positive scale sends the slash toward -x. From a spawner at x = 10 it goes to 6,
        // and with a negative scale to 14.
        if(myEnemy.transform.localScale.x >= 0)
        {
            slash.transform.DOMoveX(slashSpawner.position.x - 4, 1);
        }
        else
        {
            slash.transform.DOMoveX(slashSpawner.position.x + 4, 1);
        }
    }

    public void AttackEnd()
    {
        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;
        myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(3f, 4f));
        myEnemy.duration.AddDuration("RunningIdle", 0.5f);
    }
}
