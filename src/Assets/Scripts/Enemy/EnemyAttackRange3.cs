/*
 * Runs a ground enemy that lobs a single reused toxic ball and blows up when it dies. While hp is
 * above 0, timers start the attack pose, and SpawnBullet and AttackEnded fire and re-arm it. When
 * hp drops to 0, it plays the explode animation. 1.5 s later it hides the sprite and turns on the
 * blast and gas objects. 2 s after that GameObjectDestroy removes the enemy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class EnemyAttackRange3 : MonoBehaviour
{
    public EnemyGroundMove1 enemyPlatform;
    public Enemy myEnemy;
    /// <summary>
    /// Makes sure the death sequence starts only once.
    /// </summary>
    public bool active;
    public GameObject toxicGas, toxicBlast, toxicBall;

    void Start()
    {
        active = true;
        enemyPlatform = GetComponent<EnemyGroundMove1>();
        myEnemy = GetComponent<Enemy>();
        // The ball is moved under the enemy's parent, so it travels on its own instead of
        // following the enemy's transform.
        toxicBall.transform.parent = transform.parent;
    }

    void FixedUpdate()
    {
        if(myEnemy.hp > 0)
        {
            // While AttackInitDelay runs, the first attack timer is re-added with a random 1 to 2
            // s.
            if (myEnemy.duration.IsRunning("AttackInitDelay")) {
                myEnemy.duration.AddDuration("AttackGroundMelee", UnityEngine.Random.Range(1f, 2f));
            }

            if (myEnemy.duration.OnEnded("AttackGroundMelee"))
            {
                myEnemy.duration.AddDuration("DelayAttack", 1f);
                myEnemy.isAttackingPose = true;
                myEnemy.isMoving = false;
                enemyPlatform.rigid.velocity = new Vector3(0, 0, 0);

            }

            // The attack starts 1 s after the pose begins.
            if (myEnemy.duration.OnEnded("DelayAttack"))
            {
                myEnemy.isAttack = true;
            }
        }

        // The checks below run outside the hp guard, so the death timers keep running after hp
        // reaches 0.
        if(myEnemy.hp <= 0 && active)
        {
            active = false;
            enemyPlatform.enabled = false;
            myEnemy.animator.Play("ReadyExplode");
            // Resets the animator to normal speed so the explode animation plays at its normal
            // rate.
            myEnemy.animator.speed = 1;
            myEnemy.duration.AddDuration("UnitDestroy", 1.5f);
        }

        if (myEnemy.duration.OnEnded("UnitDestroy"))
        {
            myEnemy.myRender.enabled = false;
            toxicBlast.SetActive(true);
            toxicGas.SetActive(true);
            MainCamera.instance.CamShakePreset(false, "Explosion");
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("poisonBombExplode"));
            myEnemy.duration.AddDuration("GameObjectDestroy", 2f);
        }
        if (myEnemy.duration.OnEnded("GameObjectDestroy"))
        {
            GameObjectDestroy();
        }
    }

    public void SpawnBullet()
    {
        // Puts the ball back at the enemy's centre point each time it fires. The sound plays only
        // within 20 units.
        toxicBall.SetActive(true);
        toxicBall.transform.position = myEnemy.centerPoint.transform.position;
        if(Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 20)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("poisonBombLaunch"));
        }
    }

    public void AttackEnded()
    {
        // After death the attack is not re-armed, so the timers cannot start a new pose.
        if (myEnemy.hp > 0)
        {
            myEnemy.isAttack = false;
            myEnemy.isAttackingPose = false;
            myEnemy.duration.AddDuration("AttackGroundMelee", UnityEngine.Random.Range(2f, 4f));
            myEnemy.duration.AddDuration("RunningIdle", 0.5f);
            myEnemy.canHellbreak = true;
        }
    }

    public void GameObjectDestroy()
    {
        // The integer overload gives 0 to 99, so a chance of 25 restores ammo on 25 of the 100
        // values.
        if (UnityEngine.Random.Range(0, 100) < CharStatsManager.instance.chanceRestoreWeapon)
        {
            WeaponManager.instance.AddAmmo(CharStatsManager.instance.restoreWeapon);
        }

        if (myEnemy.myBuff.arrFireDps.Count > 0)
        {
            foreach (GameObject dps in myEnemy.myBuff.arrFireDps)
            {
                // Each fire effect is moved out from under the enemy before it goes back to its
                // pool, so Destroy(gameObject) does not take it too.
                dps.transform.parent = LevelManager.instance.vfx.transform;
                FireDPSPool.Despawn(dps);
            }
            myEnemy.myBuff.arrFireDps.Clear();
        }
        myEnemy.ClearChildren();
        LevelManager.instance.arrEnemy.Remove(myEnemy);
        Destroy(gameObject);
    }
}
