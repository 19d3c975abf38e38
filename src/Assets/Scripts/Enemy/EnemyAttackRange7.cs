/*
 * Controls a ground enemy that turns to face the player before each attack and lobs toxic balls in
 * a repeating three-shot pattern. On death it winds up, explodes into a toxic blast and gas, then
 * removes itself. FixedUpdate steps the enemy through timers on the shared Enemy component. While
 * it is alive, AttackGroundMelee leads to DelayAttack and then isAttack. Once hp reaches zero,
 * UnitDestroy leads to GameObjectDestroy. SpawnBullet keeps attackType as a counter across calls,
 * and AttackEnded restarts the attack timer.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class EnemyAttackRange7 : MonoBehaviour {
    //Scripts that atached to Game object
    public EnemyGroundMove1 enemyPlatform;
    public Enemy myEnemy;

    public bool active;
    public GameObject toxicGas, toxicBlast, toxicBall, toxicBall1, toxicBall2, toxicBall3;
    /// <summary>
    /// Counts SpawnBullet calls: values 1 and 2 fire one ball, while 3 fires three and resets the
    /// count to 0.
    /// </summary>
    public int attackType;

    // Use this for initialization
    private void Start () {
        active = true;
        //script that are attached to enemy
        enemyPlatform = GetComponent<EnemyGroundMove1>();
        myEnemy = GetComponent<Enemy>();
        //Set parenting
        toxicBall.transform.parent = transform.parent;
    }

    void FixedUpdate ()
    {
        if (myEnemy.hp > 0)
        {
            if (myEnemy.duration.IsRunning("AttackInitDelay"))
            {
                myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(1f, 2f));
            }

            if (myEnemy.duration.OnEnded("AttackGroundMelee"))
            {
                // Turning is skipped while the enemy is being hit or is paused, but the wind-up
                // below still starts.
                if (!myEnemy.isGetHit && !myEnemy.objectPaused)
                {
                    // A mirrored enemy uses the opposite scale sign for the same facing, so scale
                    // and speed flip together in each of the four cases.
                    if (transform.position.x < CharManager.instance.transform.position.x)
                    {
                        if (myEnemy.mirrored)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                            myEnemy.speed = -myEnemy.maxSpeed;
                        }
                        else
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                            myEnemy.speed = myEnemy.maxSpeed;
                        }
                    }
                    else
                    {
                        if (myEnemy.mirrored)
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                            myEnemy.speed = myEnemy.maxSpeed;
                        }
                        else
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                            myEnemy.speed = -myEnemy.maxSpeed;
                        }
                    }
                }

                myEnemy.animator.Play("ReadyExplode");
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

        // The active flag makes the death sequence start only once.
        if (myEnemy.hp <= 0 && active)
        {
            active = false;
            // Disabling the movement script stops its updates during the 1.5-second wind-up.
            enemyPlatform.enabled = false;
            myEnemy.animator.Play("ReadyExplode");
            myEnemy.animator.speed = 1;
            myEnemy.duration.AddDuration("UnitDestroy", 1.5f);
        }

        if (myEnemy.duration.OnEnded("UnitDestroy"))
        {
            // Hides the enemy's sprite and sets off the blast and gas. The object itself stays 2
            // more seconds before cleanup.
            myEnemy.myRender.enabled = false;
            toxicBlast.SetActive(true);
            toxicGas.SetActive(true);
            MainCamera.instance.CamShakePreset(false, "Explosion");
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("poisonBombExplode"));
            myEnemy.duration.AddDuration("GameObjectDestroy", 2);
        }

        if (myEnemy.duration.OnEnded("GameObjectDestroy"))
        {
            GameObjectDestroy();
        }
    }

    public void SpawnBullet()
    {
        attackType++;

        if (attackType <= 2)
        {
            toxicBall.GetComponent<ToxicBall>().widthExplode = Random.Range(2.5f,5);
            // Within 1.5 units horizontally the ball takes direction 1. Otherwise it takes 2 when
            // the player is to the right and 0 when the player is to the left.
            if (Mathf.Abs(transform.position.x - CharManager.instance.transform.position.x) < 1.5f)
                toxicBall.GetComponent<ToxicBall>().direction = 1;
            else if (transform.position.x < CharManager.instance.transform.position.x)
                toxicBall.GetComponent<ToxicBall>().direction = 2;
            else
                toxicBall.GetComponent<ToxicBall>().direction = 0;

            toxicBall.SetActive(true);
            toxicBall.transform.position = myEnemy.centerPoint.transform.position;
        }
        else
        {
            toxicBall1.SetActive(true);
            toxicBall1.transform.position = myEnemy.centerPoint.transform.position;

            toxicBall2.SetActive(true);
            toxicBall2.transform.position = myEnemy.centerPoint.transform.position;

            toxicBall3.SetActive(true);
            toxicBall3.transform.position = myEnemy.centerPoint.transform.position;

            InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);
        }


        if (Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 20)
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("poisonBombLaunch"));

        // After the triple shot the counter returns to 0, so the next call fires a single ball
        // again.
        if (attackType >= 3)
        {
            attackType = 0;
        }
    }

    public void AttackEnded()
    {
        if (myEnemy.hp > 0)
        {
            myEnemy.isAttack = false;
            myEnemy.isAttackingPose = false;
            myEnemy.duration.AddDuration("AttackGroundMelee", Random.Range(1.5f, 3f));
            myEnemy.duration.AddDuration("RunningIdle", 0.5f);

            myEnemy.canHellbreak = true;
        }
    }

    public void GameObjectDestroy()
    {
        // With int arguments Random.Range returns 0 to 99, so chanceRestoreWeapon works as a
        // percentage.
        if (Random.Range(0, 100) < CharStatsManager.instance.chanceRestoreWeapon)
        {
            WeaponManager.instance.AddAmmo(CharStatsManager.instance.restoreWeapon);
        }

        if (myEnemy.myBuff.arrFireDps.Count > 0)
        {
            foreach (GameObject gObj in myEnemy.myBuff.arrFireDps)
            {
                // Fire effects are moved under the shared vfx object before they are despawned, so
                // destroying this enemy does not take them with it.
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
