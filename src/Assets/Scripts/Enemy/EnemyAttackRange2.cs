/*
 * Runs a flying mini boss's attack pattern from a string of digits: '0' charges and fires a bullet
 * fan, and '1' aims and then fires a laser. Each time AttackFlyRange ends, FixedUpdate takes the
 * next digit from fase. When fase runs out it reloads initFase, saved at Start. For '1',
 * FixedUpdate turns the laser toward the character for 1.2 s and then locks it. SpawnBullet does
 * the firing: bullets directly, or the laser via the SpawnLaser coroutine. AttackEnded puts speed
 * back and lets the enemy face the character again after 1 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;

public class EnemyAttackRange2 : MonoBehaviour
{
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;
    public int totalBullet = 1;
    public float bulletScale = 1f;
    public bool bulletThroughJumpPltf;
    public float attackPhase;

    /// <summary>
    /// Digits still to run. Each one must be '0' or '1', since it becomes the animator's attackType
    /// through int.Parse.
    /// </summary>
    public string fase;
    public GameObject chargeObj, chargeObj2;
    public string initFase;
    private string phaseType;
    public float angleDir;
    public GameObject laserObject;

    void Start()
    {
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();
        initFase = fase;
        // Laser damage comes from the mini boss table, using this enemy's tipe as the index.
        laserObject.GetComponent<OverlapHitChar>().damage = MiniBossCfg.instance.damage2[myEnemy.tipe];
    }

    void FixedUpdate()
    {
        // The 1 s charge for phase '0' ends here by setting isAttack.
        if (myEnemy.duration.OnEnded("MiniCharging"))
        {
            myEnemy.isAttack = true;
        }
        if (myEnemy.duration.OnEnded("AttackInitDelay")) {
            myEnemy.duration.AddDuration("AttackFlyRange", UnityEngine.Random.Range(2, 3));
        }

        if (myEnemy.duration.OnEnded("AttackFlyRange"))
        {
            // Reloads the pattern when it is used up. With initFase "001" the phases run 0, 0, 1,
            // 0, 0, 1 and so on. An empty initFase leaves nothing for Substring to take.
            if (fase == "")
            {
                fase = initFase;
            }
            phaseType = fase.Substring(0, 1);
            fase = fase.Substring(1, fase.Length - 1);
            if(phaseType == "0")
            {
                chargeObj2.SetActive(true);
                myEnemy.duration.AddDuration("MiniCharging", 1f);
            } else if (phaseType == "1")
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_charge"));
                myEnemy.isAttack = true;
                chargeObj.SetActive(true);
                laserObject.SetActive(true);
                laserObject.GetComponent<Animator>().Play("Target");
                // Phase '1' holds the enemy still: speed 0, velocity zeroed and stopMove set.
                // speed comes back in AttackEnded and stopMove at the end of SpawnLaser.
                myEnemy.speed = 0;

                // Shows the laser at 0.2 alpha with its collider off, as an aiming line that does
                // no damage until SpawnLaser turns it on.
                laserObject.GetComponent<SpriteRenderer>().DOFade(0.2f, 0);
                myEnemy.duration.AddDuration("LaserTargeting", 1.2f);
                laserObject.GetComponent<LaserEnemy>().stopped = false;
                laserObject.GetComponent<BoxCollider2D>().enabled = false;
                myEnemy.myRigidbody.velocity = new Vector2(0, 0);
                myEnemy.stopMove = true;
            }
            myEnemy.animator.SetInteger("attackType", int.Parse(phaseType));
        }
        if (myEnemy.isAttack && phaseType == "1" && myEnemy.hp > 0)
        {
            if (myEnemy.duration.IsRunning("LaserTargeting"))
            {
                // Aims 0.8 units above the character's position. The result is converted to
                // degrees for eulerAngles.
                angleDir = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + 0.8f, CharManager.instance.transform.position.x - transform.position.x) / Mathf.PI * 180;
                laserObject.transform.eulerAngles = new Vector3(0, 0, angleDir);
            }
            else
            {
                // Once the 1.2 s of aiming is over, the enemy stops facing the character and the
                // laser is locked. DelayFacing turns facing back on later.
                myEnemy.isFacingChar = false;
                laserObject.GetComponent<LaserEnemy>().stopped = true;
            }
        }
    }

    public void SpawnBullet()
    {
        // Skips firing if the enemy died during the wind-up. Either way, the charge visuals are
        // hidden first.
        if (myEnemy.hp > 0)
        {
            chargeObj2.SetActive(false);
            chargeObj.SetActive(false);
            if (phaseType == "0")
            {
                int randOffset = UnityEngine.Random.Range(-1, 3);
                if (totalBullet == 1)
                {
                    float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + randOffset, CharManager.instance.transform.position.x - transform.position.x + randOffset);
                    BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, bulletScale, bulletThroughJumpPltf).GetComponent<BulletBehavior>().damage = myEnemy.damage;
                }
                // This sound always plays once. A second one plays below only within 25 units.
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
                // Only for totalBullet above 1: a fan of totalBullet bullets 15 degrees apart,
                // from -15 degrees up.
                for (int i = -1; i <= totalBullet - 2 && totalBullet > 1; i++)
                {
                    float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + randOffset, CharManager.instance.transform.position.x - transform.position.x + randOffset) * 180 / Mathf.PI;

                    angle += i * 15;

                    angle = angle / 180 * Mathf.PI;

                    BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, bulletScale, bulletThroughJumpPltf).GetComponent<BulletBehavior>().damage = myEnemy.damage;
                }
                if (Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 25)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
                }
                attackPhase = 1;
            }
            else if (phaseType == "1")
            {
                StartCoroutine(SpawnLaser());
                attackPhase = 0;
            }
        }
    }

    public IEnumerator SpawnLaser()
    {
        // Moves the laser activation to a later frame. hp is checked again because the enemy may
        // have died before then.
        yield return new WaitForSeconds(0);
        if (myEnemy.hp > 0)
        {
            laserObject.GetComponent<BoxCollider2D>().enabled = true;
            laserObject.GetComponent<Animator>().Play("Laser");
            laserObject.GetComponent<SpriteRenderer>().DOFade(1, 0);
            InputGameManager.instance.VibrateGamepad(0.8f, 0.81f, 0, 0, 0);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("groundXplosion"));
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_laser"));
            MainCamera.instance.CamShakePreset(true, "DeadShake");
            LevelManager.instance.WhiteFlash(0.3f, 1);
        }

        // Movement comes back 1 s after firing, whatever hp is.
        yield return new WaitForSeconds(1f);
        myEnemy.stopMove = false;
    }

    public void AttackEnded()
    {
        myEnemy.duration.AddDuration("AttackFlyRange", UnityEngine.Random.Range(2, 3));
        myEnemy.isAttack = false;
        // Undoes the speed 0 set by the laser phase.
        myEnemy.speed = myEnemy.maxSpeed;
        StartCoroutine(DelayFacing());
    }

    /// <summary>
    /// Facing comes back 1 s after the attack ends, so the enemy does not turn at once after the
    /// laser.
    /// </summary>
    IEnumerator DelayFacing() {
        yield return new WaitForSeconds(1f);
        myEnemy.isFacingChar = true;
    }
}
