/*
 * Runs a flying ranged enemy that turns invisible when the player comes at it from above, and that
 * shoots at the player in one of three patterns. FixedUpdate checks the player's position for the
 * invisibility trigger, watches the AttackFlyRange timer to decide when to raise isAttack, and
 * paces volleys through the SpawnBullet timer. SpawnBullet chooses the pattern from totalBullet
 * and burstType: one aimed shot, an instant fan through SpawnBurstBullet, or a volley that
 * SpawnMultipleBullet fires one bullet every 0.05 seconds, with ctrBullet as the shared counter.
 * AttackEnded schedules the next attack.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class EnemyAttackRange5 : MonoBehaviour
{
    //Scripts that atached to Game object
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;

    /// <summary>
    /// ctrBullet counts the bullets already fired in the current volley; totalBullet sets both the
    /// pattern and the number of bullets.
    /// </summary>
    public int ctrBullet = 0, totalBullet = 1;
    public bool bulletThroughJumpPltf, bulletThroughPltf, burstType ;
    public float bulletScale = 1, durInvi = 3;
    public int bulletType = -1, destroyDuration = -1;
    public float bulletSize = 0.1f;

    // Use this for initialization
    void Start()
    {
        //script that are attached to enemy
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();
    }

    void FixedUpdate () {
        // Invisibility can only start again after the previous one has ended.
        if (!myEnemy.duration.IsRunning("invi"))
        {
            // Triggers when the player is claw jumping, or is airborne and higher than this enemy,
            // and is within one unit of it.
            if (CharManager.instance.platform.isClawJump || (!CharManager.instance.platform.isOnFloor && CharManager.instance.transform.position.y > transform.position.y))
            {
                if (Vector2.Distance(CharManager.instance.transform.position, transform.position) < 1)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ghostTeleportIn"));
                    //Dur
                    myEnemy.duration.AddDuration("invi", durInvi);

                    //Set Animation
                    myEnemy.animator.SetInteger("Invi", 1);
                    // Hit immunity lasts 0.3 seconds longer than the invisibility.
                    GetComponent<Enemy>().duration.AddDuration("DelayCannotGetHit", durInvi + 0.3f);

                    if (GlobalCfg.instance.heroSelected == 3)
                    {
                        Char3Attack akuBaduk3 = CharManager.instance.GetComponent<Char3Attack>();
                        // Every player ball stuck to this enemy is detonated and freed from it.
                        // Index 0 explodes at once and the others are staggered by 0.15 seconds
                        // each, so index 3 explodes after 0.45 seconds. The loop reads six
                        // entries, so arrBallChar3 must hold at least six.
                        for (int i = 0; i < 6; i++)
                        {
                            if (akuBaduk3.arrBallChar3[i] != null && akuBaduk3.arrBallChar3[i].stickEnemy != null &&
                                akuBaduk3.arrBallChar3[i].stickEnemy.myID == myEnemy.myID)
                            {
                                if (i == 0)
                                {
                                    akuBaduk3.arrBallChar3[i].Explode();
                                }
                                else
                                {
                                    akuBaduk3.arrBallChar3[i].duration.AddDuration("Explode", i*0.15f);
                                }
                                akuBaduk3.arrBallChar3[i].stickEnemy = null;
                            }
                        }
                    }
                }
            }
        }

        if (myEnemy.duration.OnEnded("invi"))
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ghostTeleportOut"));
            //Set Animation
            myEnemy.animator.SetInteger("Invi", 2);
        }

        if (myEnemy.duration.IsRunning("AttackInitDelay"))
        {
            // With int arguments Random.Range excludes the upper bound, so this adds 1 second.
            myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(1, 2));
        }
        if (myEnemy.duration.OnEnded("AttackFlyRange"))
        {
            // Within 13 units the attack starts; otherwise the enemy waits 4 to 5 seconds and
            // checks again.
            if (Vector2.Distance(CharManager.instance.transform.position, transform.position) < 13)
            {
                myEnemy.isAttack = true;
            }
            else
            {
                myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(4f, 5f));
                myEnemy.isAttack = false;
            }
        }

        if (myEnemy.duration.OnEnded("SpawnBullet"))
        {
            // Continues a volley started in SpawnBullet. Each time the 0.05-second timer ends one
            // more bullet fires, until ctrBullet reaches totalBullet.
            if (ctrBullet < totalBullet)
            {
                SpawnMultipleBullet();
                myEnemy.duration.AddDuration("SpawnBullet", 0.05f);
                ctrBullet++;
            }
        }
    }
    public void SpawnBullet()
    {
        int valueRandom;
        // One offset from -1 to 2 is added to both axes of the aim, so shots scatter around the
        // player's exact position.
        valueRandom = Random.Range(-1, 3);
        if (totalBullet == 1)
        {
            // Atan2 returns radians, and they are passed to the pool unchanged.
            float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + valueRandom, CharManager.instance.transform.position.x - transform.position.x + valueRandom);

            BulletBehavior bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy,
                new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 12, bulletScale, bulletThroughJumpPltf).
                GetComponent<BulletBehavior>();
            bullet.damage = myEnemy.damage;

            if (bulletType != -1)
            {
                bullet.GetComponent<Animator>().Play("BulletEnemy" + bulletType);
            }

            // The collider radius is 0.2 larger than the visual size, so the default 0.1 gives a
            // radius of 0.3.
            bullet.GetComponent<CircleCollider2D>().radius = bulletSize + 0.2f;
            bullet.size = bulletSize;
            bullet.isThroughWall = bulletThroughPltf;
            bullet.isThroughJumpThr = bulletThroughJumpPltf;

            if (destroyDuration != -1 && bullet.duration != null)
            {
                bullet.duration.AddDuration("DestroyBullet", destroyDuration);
            }
        }
        else
        {
            if (burstType)
            {
                SpawnBurstBullet();
            }
            else
            {
                // The first bullet of the volley fires here with ctrBullet at 0; FixedUpdate fires
                // the rest.
                ctrBullet = 0;
                myEnemy.duration.AddDuration("SpawnBullet", 0.05f);
                SpawnMultipleBullet();
                ctrBullet++;
            }
        }

        if (Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 16) // If Value near < 16f
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
    }

    public void SpawnBurstBullet()
    {
        int valueRandom;
        valueRandom = Random.Range(-1, 3);
        // Fires all totalBullet bullets at once, 15 degrees apart and starting at -15. For
        // example, totalBullet 3 gives -15, 0 and 15 degrees around the aim.
        for (int i = -1; i <= totalBullet - 2; i++)
        {
            float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + valueRandom, CharManager.instance.transform.position.x - transform.position.x + valueRandom) * 180 / Mathf.PI;
            angle += i * 15;
            angle = angle / 180 * Mathf.PI;

            BulletBehavior bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy,
                new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, bulletScale, bulletThroughJumpPltf).
                GetComponent<BulletBehavior>();
            bullet.damage = myEnemy.damage;
        }
    }

    private void SpawnMultipleBullet()
    {
        int valueRandom;
        valueRandom = Random.Range(-1, 3);
        // totalBullet / 2 is integer division. With totalBullet 5 the offset is 2, so ctrBullet
        // values 0 to 4 map to -2 to 2 and the volley spreads 18 degrees apart, from -36 to 36
        // degrees. The player's position is sampled again for each bullet.
        int tempCtrBullet = ctrBullet - Mathf.CeilToInt(totalBullet / 2);
        float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + valueRandom, CharManager.instance.transform.position.x - transform.position.x + valueRandom) * 180 / Mathf.PI;
        angle += tempCtrBullet * 18;

        angle = angle / 180 * Mathf.PI;

        BulletBehavior bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy,
            new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, bulletScale, bulletThroughJumpPltf).
            GetComponent<BulletBehavior>();
        bullet.damage = myEnemy.damage;
    }

    public void AttackEnded()
    {
        // The next range check comes 4 to 5 seconds later.
        myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(4f, 5f));
        myEnemy.isAttack = false;
    }
}
