/*
 * Drives a ground enemy that stops on a timer cycle, enters an attack pose, fires three toxic
 * balls from one spawner and then returns to roaming. FixedUpdate advances the timers on the
 * shared Enemy component: AttackGroundMelee, then DelayAttack, then isAttack. SpawnBullet launches
 * the balls and AttackEnded restarts the cycle. When Enemy.fase reaches 2 it is moved to 3, which
 * opens the enemy to hellbreak and rolling claw and sets off a multi-explosion. GameObjectDestroy
 * does the final cleanup on death.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class EnemyAttackRange4 : MonoBehaviour {
    //Scripts that atached to Game object
    public EnemyGroundMove1 enemyPlatform;
    public Enemy myEnemy;

    public bool active;
    public GameObject toxicGas, toxicBall, toxicBall2, toxicBall3;
    public Transform toxicBallSpawner;

    // Use this for initialization
    private void Start () {
        active = true;
        //script that are attached to enemy
        enemyPlatform = GetComponent<EnemyGroundMove1>();
        myEnemy = GetComponent<Enemy>();
        //Set parenting
        toxicBall.transform.parent = transform.parent;
        toxicBall2.transform.parent = transform.parent;
        toxicBall3.transform.parent = transform.parent;
    }

    void FixedUpdate ()
    {
        // A dead enemy runs none of the attack or phase logic below.
        if (myEnemy.hp <= 0) return;

        if (myEnemy.duration.IsRunning("AttackInitDelay"))
        {
            // Re-added on every physics step while AttackInitDelay runs, each time with a fresh
            // random length of 1 to 2 seconds.
            myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(1f, 2f));
        }

        if (myEnemy.duration.OnEnded("AttackGroundMelee"))
        {
            myEnemy.duration.AddDuration("DelayAttack", 1);
            myEnemy.isAttackingPose = true;
            myEnemy.isMoving = false;
            // The enemy is held still for the one-second wind-up before isAttack is raised.
            enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
        }

        if (myEnemy.duration.OnEnded("DelayAttack"))
        {
            myEnemy.isAttack = true;
        }

        if (myEnemy.fase == 2)
        {
            // Moving fase on to 3 keeps this block from running again on the next step.
            myEnemy.fase = 3;
            myEnemy.hellbreakable = true;
            myEnemy.rollingClawable = true;
            myEnemy.canHellbreak = true;
            myEnemy.canRollingClaw = true;
            myEnemy.isKebalHellbreak = false;
            enemyPlatform.isStopMoving = true;
            enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);
            myEnemy.Multiexplosion();
        }
    }

    public void SpawnBullet()
    {
        //Cannon 1
        toxicBall.GetComponent<ToxicBall>().direction = 0;
        toxicBall.SetActive(true);
        //Cannon 2
        toxicBall2.GetComponent<ToxicBall>().direction = 1;
        toxicBall2.SetActive(true);
        //Cannon 3
        toxicBall3.GetComponent<ToxicBall>().direction = 2;
        toxicBall3.SetActive(true);

        toxicBall.transform.position = toxicBallSpawner.position;
        toxicBall2.transform.position = toxicBallSpawner.position;
        toxicBall3.transform.position = toxicBallSpawner.position;

        // The sound plays only when the player is within 16 units: at 10 units it plays, at 16 or
        // more it does not.
        if (Vector2.Distance(transform.position, CharManager.instance.transform.position) < 16)// If Value near < 16f
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
    }

    public void AttackEnded()
    {
        if (myEnemy.hp <= 0) return;

        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;
        myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(2f, 3f));
        myEnemy.duration.AddDuration("RunningIdle", 0.5f);

        myEnemy.canHellbreak = true;
    }

    public void GameObjectDestroy()
    {
        // With int arguments Random.Range returns 0 to 99, so a chanceRestoreWeapon of 25 gives a
        // 25 in 100 chance of refilling ammo.
        if (Random.Range(0, 100) < CharStatsManager.instance.chanceRestoreWeapon)
        {
            WeaponManager.instance.AddAmmo(CharStatsManager.instance.restoreWeapon);
        }

        if (myEnemy.myBuff.arrFireDps.Count > 0)
        {
            foreach (GameObject gObj in myEnemy.myBuff.arrFireDps)
            {
                // Each fire effect is moved under the shared vfx object before it goes back to its
                // pool, so destroying this enemy does not take the pooled effect with it. The list
                // is emptied afterwards.
                gObj.transform.parent = LevelManager.instance.vfx.transform;
                FireDPSPool.Despawn(gObj);
            }
            myEnemy.myBuff.arrFireDps.Clear();
        }

        myEnemy.ClearChildren();
        LevelManager.instance.arrEnemy.Remove(myEnemy);
        Destroy(gameObject);
    }
}
