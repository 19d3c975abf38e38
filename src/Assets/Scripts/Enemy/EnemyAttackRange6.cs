/*
 * Runs a flying enemy that works through a scripted list of attacks (aimed bullets, a four-beam
 * electric attack, or a pause) and turns invisible when the player comes at it from above.
 * FixedUpdate handles the invisibility trigger. Each time AttackFlyRange ends with the player
 * within 16 units, it takes the next character of the fase string as phaseType. SpawnBullet then
 * acts on phaseType. For "0" it fires one aimed sine-wave shot, an instant fan or a timed volley,
 * depending on totalBullet and burstType. For "1" it turns on the beams, raycasts them against
 * platforms and lengthens them on each call. AttackEnded and AttackEnded2 switch the beams off and
 * set how soon the next cycle begins.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections.Generic;

public class EnemyAttackRange6 : MonoBehaviour
{
    /// <summary>
    /// Maximum length, in world units, of each beam raycast.
    /// </summary>
    private const float RangedMax = 50f;

    //Scripts that atached to Game object
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;

    public int ctrBullet = 0, totalBullet = 1;
    /// <summary>
    /// fase holds the attacks still to run, one character each; initFase refills it once it has
    /// been used up.
    /// </summary>
    public string fase, initFase;
    public string phaseType;
    public bool bulletThroughJumpPltf, bulletThroughPltf, burstType;
    public float bulletScale = 1, durInvi = 3;
    public int bulletType = -1, destroyDuration = -1;
    public float bulletSize = 0.1f;
    /// <summary>
    /// The beam attack uses the first four entries, so the list must hold at least four objects.
    /// </summary>
    public List<GameObject> arrElectric = new List<GameObject>();
    /// <summary>
    /// The latest raycast result for each of the four beams, written by SpawnBullet.
    /// </summary>
    public RaycastHit2D hit0, hit1, hit2, hit3;
    public LayerMask lyrPlatform;

    // Use this for initialization
    void Start()
    {
        //script that are attached to enemy
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();
    }

    void FixedUpdate()
    {
        if (!myEnemy.duration.IsRunning("invi"))
        {
            if (CharManager.instance.platform.isClawJump || (!CharManager.instance.platform.isOnFloor && CharManager.instance.transform.position.y > transform.position.y))
            {
                if (Vector2.Distance(CharManager.instance.transform.position, transform.position) < 1)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ghostTeleportIn"));
                    //Dur
                    myEnemy.duration.AddDuration("invi", durInvi);

                    //Set Animation
                    myEnemy.animator.SetInteger("Invi", 1);
                    GetComponent<Enemy>().duration.AddDuration("DelayCannotGetHit", durInvi + 0.3f);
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
            if (Vector2.Distance(CharManager.instance.transform.position, transform.position) < 16)
            {
                if (fase == "")
                {
                    fase = initFase;
                }

                // Takes the first character as this attack and drops it from fase. With initFase
                // "012" the cycles run 0, 1 and 2, then start again at 0.
                phaseType = fase.Substring(0, 1);
                fase = fase.Substring(1, fase.Length - 1);
                // Phase "2" is a rest: there is no attack, and the next check comes after 2
                // seconds.
                if (phaseType == "2")
                {
                    myEnemy.duration.AddDuration("AttackFlyRange", 2);
                    myEnemy.isAttack = false;
                }
                else
                {
                    // Any other phase character must be a digit, because int.Parse turns it into
                    // the animator's fase value.
                    myEnemy.animator.SetInteger("fase", int.Parse(phaseType));
                    myEnemy.isAttack = true;
                }
            }
            else
            {
                // Outside 16 units the enemy waits 3 seconds before checking again.
                myEnemy.duration.AddDuration("AttackFlyRange", 3);
                myEnemy.isAttack = false;
            }
        }

        if (myEnemy.duration.OnEnded("SpawnBullet"))
        {
            // Continues a volley, firing one bullet every 0.05 seconds until ctrBullet reaches
            // totalBullet.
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
        // Only phases "0" and "1" act here; any other phaseType makes the call do nothing.
        if (phaseType == "0")
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
            InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);

            int valueRandom;
            valueRandom = Random.Range(-1, 3);
            if (totalBullet == 1)
            {
                // Converting to degrees and back leaves the same radian angle.
                float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + valueRandom, CharManager.instance.transform.position.x - transform.position.x + valueRandom) * 180 / Mathf.PI;

                angle = angle / 180 * Mathf.PI; //Convert radian

                BulletBehavior bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy,
                    new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 12, bulletScale, bulletThroughJumpPltf).
                    GetComponent<BulletBehavior>();
                bullet.damage = myEnemy.damage;

                if (bulletType != -1)
                {
                    bullet.GetComponent<Animator>().Play("BulletEnemy" + bulletType);
                }

                bullet.GetComponent<CircleCollider2D>().radius = bulletSize;
                bullet.size = bulletSize;
                // The single shot travels on a sine path with magnitude 1.
                bullet.isSine = true;
                bullet.magnitudeSine = 1;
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
                    // The first bullet fires here, and setting ctrBullet to 1 leaves FixedUpdate
                    // to fire the rest.
                    ctrBullet = 0;
                    myEnemy.duration.AddDuration("SpawnBullet", 0.05f);
                    SpawnMultipleBullet();
                    ctrBullet = 1;
                }
            }

            // This sound plays on top of the big-bullet sound above, but only when the player is
            // under 25 units away.
            if (Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 25)
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
        }
        else if (phaseType == "1")
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_laser"));
            MainCamera.instance.CamShakePreset(false, "HitShake");
            InputGameManager.instance.VibrateGamepad(0.3f, 0.81f, 0, 0, 0);
            // Each beam is cast along its own local right axis, so each beam object's rotation
            // decides where it hits.
            for (int i = 0; i < 4; i++)
            {
                arrElectric[i].SetActive(true);
            }
            //colliding:
            hit0 = Physics2D.Raycast(arrElectric[0].transform.position, arrElectric[0].transform.right, RangedMax, lyrPlatform);
            hit1 = Physics2D.Raycast(arrElectric[1].transform.position, arrElectric[1].transform.right, RangedMax, lyrPlatform);
            hit2 = Physics2D.Raycast(arrElectric[2].transform.position, arrElectric[2].transform.right, RangedMax, lyrPlatform);
            hit3 = Physics2D.Raycast(arrElectric[3].transform.position, arrElectric[3].transform.right, RangedMax, lyrPlatform);

            // Impact effects at the four hit points spawn at most once per 0.1 seconds, each
            // turned to match its beam.
            if (!myEnemy.duration.IsRunning("ShowImpact"))
            {
                myEnemy.duration.AddDuration("ShowImpact", 0.1f);
                GameObject bulletImpact = ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(hit0.point.x, hit0.point.y), "ColPlatBullet2");
                GameObject bulletImpact1 = ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(hit1.point.x, hit1.point.y), "ColPlatBullet2");
                GameObject bulletImpact2 = ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(hit2.point.x, hit2.point.y), "ColPlatBullet2");
                GameObject bulletImpact3 = ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(hit3.point.x, hit3.point.y), "ColPlatBullet2");

                //Set rotation
                bulletImpact.transform.eulerAngles = arrElectric[0].transform.eulerAngles;
                bulletImpact1.transform.eulerAngles = arrElectric[1].transform.eulerAngles;
                bulletImpact2.transform.eulerAngles = arrElectric[2].transform.eulerAngles;
                bulletImpact3.transform.eulerAngles = arrElectric[3].transform.eulerAngles;
            }

            // Each call adds 0.4 to every beam's local x scale. After five calls, a beam that
            // started at 1 reaches 3.
            arrElectric[0].transform.localScale = new Vector2(arrElectric[0].transform.localScale.x + 0.4f, arrElectric[0].transform.localScale.y);
            arrElectric[1].transform.localScale = new Vector2(arrElectric[1].transform.localScale.x + 0.4f, arrElectric[1].transform.localScale.y);
            arrElectric[2].transform.localScale = new Vector2(arrElectric[2].transform.localScale.x + 0.4f, arrElectric[2].transform.localScale.y);
            arrElectric[3].transform.localScale = new Vector2(arrElectric[3].transform.localScale.x + 0.4f, arrElectric[3].transform.localScale.y);
        }
    }
    public void SpawnBurstBullet()
    {
        int valueRandom;
        valueRandom = Random.Range(-1, 3);
        // Fires a fan of totalBullet bullets 15 degrees apart, starting 15 degrees below the aim.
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
        // With integer division, totalBullet 4 gives an offset of 2, so ctrBullet values 0 to 3
        // fire at -36, -18, 0 and 18 degrees from the aim.
        int tempCtrBullet = ctrBullet - Mathf.CeilToInt(totalBullet / 2);
        float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + valueRandom, CharManager.instance.transform.position.x - transform.position.x + valueRandom) * 180 / Mathf.PI;
        angle += tempCtrBullet * 18;

        angle = angle / 180 * Mathf.PI;

        BulletBehavior bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy,
            new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, bulletScale, bulletThroughJumpPltf).
            GetComponent<BulletBehavior>();
        bullet.damage = myEnemy.damage;
    }

    /// <summary>
    /// Hides all four beams and starts the next attack check after 0.1 seconds.
    /// </summary>
    public void AttackEnded()
    {
        for (int i = 0; i < 4; i++)
        {
            arrElectric[i].SetActive(false);
        }

        myEnemy.duration.AddDuration("AttackFlyRange", 0.1f);
        myEnemy.isAttack = false;
    }
    /// <summary>
    /// Works like AttackEnded but waits 3 seconds before the next attack check.
    /// </summary>
    public void AttackEnded2()
    {
        for (int i = 0; i < 4; i++)
        {
            arrElectric[i].SetActive(false);
        }

        myEnemy.duration.AddDuration("AttackFlyRange", 3);
        myEnemy.isAttack = false;
    }
}
