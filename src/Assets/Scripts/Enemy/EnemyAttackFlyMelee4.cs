/*
 * Runs a flying mini-boss pattern as a chain of named timers on myEnemy.duration, where each
 * OnEnded check in FixedUpdate starts the next. "AttackInitDelay" leads to "AttackFlyMelee", which
 * consumes one digit of fase to choose either three summons ("0") or a four-way bullet burst ("1"
 * straight, "2" diagonal). Both branches freeze the rigidbody, release it later through
 * "ActiveMoving", and end by rescheduling "AttackFlyMelee", so the pattern loops. Bullets and
 * summons are pooled objects unparented from the enemy, which is why OnDestroy removes them
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FMODUnity;

public class EnemyAttackFlyMelee4 : MonoBehaviour {
    public string fase;
    public string initFase;
    public string nextFase;
    public int ctrSummon;
    public string phaseType;
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;
    public GameObject vfxAttack;
    public List<MiniBoss21Summon> arrSummon = new List<MiniBoss21Summon>();
    public List<BulletBehavior> arrBullet = new List<BulletBehavior>();
    public Animator anim;
    public Rigidbody2D myRigidbody;
    void Start () {
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();
        anim = GetComponent<Animator>();
        myRigidbody = GetComponent<Rigidbody2D>();
        initFase = fase;
        // arrBullet must hold at least four entries; unparenting keeps the bullets from moving or
        // flipping with the enemy.
        for (int i = 0; i < 4; i++) {
            arrBullet[i].gameObject.SetActive(false);
            arrBullet[i].transform.parent = null;
        }
    }
    void FixedUpdate () {
        if (myEnemy.duration.OnEnded("AttackInitDelay")) {
            myEnemy.duration.AddDuration("AttackFlyMelee", 2f);
        }
        if (myEnemy.duration.OnEnded("AttackFlyMelee")) {
            if (fase == "") {
                fase = initFase;
            }
            // One character is consumed per cycle and fase refills from initFase when empty;
            // nextFase is only the peeked digit and is not read in this file.
            phaseType = fase.Substring(0, 1);
            fase = fase.Substring(1, fase.Length - 1);
            myEnemy.myRigidbody.velocity = new Vector2(0, 0);
            if (fase != "") {
                nextFase = fase.Substring(0, 1);
            }
            else {
                nextFase = initFase.Substring(0, 1);
            }
            // Any digit other than 0, 1 or 2 schedules nothing, so "AttackFlyMelee" is not
            // restarted from here.
            if (phaseType == "0") {
                ctrSummon = 0;
                myEnemy.duration.AddDuration("SpawnSummon", 0.1f);
            }
            else if (phaseType == "1" || phaseType == "2") {
                myEnemy.isAttack = true;
                myEnemy.duration.AddDuration("SpawnBullet", 1.5f);
                myRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
        // Summon trace: at ctrSummon 0, another SpawnSummon is set for 1.5 s and SpawnSummonEnd
        // for 0.5 s, which spawns index 0. Index 1 follows the same way. At 2 the loop hands back
        // to AttackFlyMelee while SpawnSummonEnd spawns index 2. The 0.5 s end fires before the
        // 1.5 s repeat, so ctrSummon is already incremented when it is checked.
        if (myEnemy.duration.OnEnded("SpawnSummon")) {
            myEnemy.isAttack = true;
            if (ctrSummon < 2) {
                myEnemy.duration.AddDuration("SpawnSummon", 1.5f);
            }else {
                myEnemy.duration.AddDuration("AttackFlyMelee", 1.5f);
            }
            myEnemy.duration.AddDuration("SpawnSummonEnd", 0.5f);
            myRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        }
        if (myEnemy.duration.OnEnded("SpawnSummonEnd")) {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("spark"));
            myEnemy.duration.AddDuration("ActiveMoving", 0.5f);
            vfxAttack.GetComponent<Renderer>().enabled = true;
            vfxAttack.GetComponent<Animator>().Play("AttackExplosion", -1, 0);
            // arrSummon needs at least three entries; the summon's own collider is switched off
            // and it is left to its 1.5 s "explode" timer.
            arrSummon[ctrSummon].GetComponent<BoxCollider2D>().enabled = false;
            arrSummon[ctrSummon].gameObject.SetActive(true);
            arrSummon[ctrSummon].transform.parent = null;
            arrSummon[ctrSummon].transform.position = transform.position;
            arrSummon[ctrSummon].duration.AddDuration("explode", 1.5f);
            arrSummon[ctrSummon].transform.localScale = new Vector2(transform.localScale.x, transform.localScale.y);
            ctrSummon++;
            myEnemy.speed = myEnemy.maxSpeed/60;
            myEnemy.isMoving = true;
            myEnemy.duration.AddDuration("RunningMoving", 0.4f);
        }
        if (myEnemy.duration.OnEnded("ActiveMoving")) {
            myEnemy.isAttack = false;
            // Releases the FreezeAll set by the summon or bullet branch, while rotation stays
            // frozen.
            myRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
            myEnemy.isMoving = true;
            myEnemy.duration.AddDuration("RunningMoving", Random.Range(enemyPlatform.delayMoving, enemyPlatform.delayMoving + enemyPlatform.delayMovingAdd));
            enemyPlatform.angleMoveDeg = Random.Range(0, 360);
            enemyPlatform.angleMoveRad = enemyPlatform.angleMoveDeg * Mathf.PI / 180;
        }
        if (myEnemy.duration.OnEnded("SpawnBullet")) {
            myEnemy.duration.AddDuration("ActiveMoving", 0.5f);
            vfxAttack.GetComponent<Renderer>().enabled = true;
            vfxAttack.GetComponent<Animator>().Play("AttackExplosion", -1, 0);
            anim.Play("Attack");
            myEnemy.duration.AddDuration("AttackFlyMelee", 1.5f);
            myEnemy.isAttack = false;

            MainCamera.instance.CamShakePreset(false, "HitShake");
            InputGameManager.instance.VibrateGamepad(0.3f, 0.71f);
            LevelManager.instance.whiteFlashGame.enabled = true;
            LevelManager.instance.whiteFlashGame.color = new Color(1, 1, 1, 0.05f);
            // Brief white flash at 5% alpha that fades out over 0.2 s.
            LevelManager.instance.whiteFlashGame.DOFade(0, 0.2f).SetAutoKill();
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
            // Four bullets leave centerPoint at 90° steps: 0, 90, 180 and 270 for phase "1",
            // shifted by 45° for "2".
            for (int i = 0; i < 4; i++) {
                arrBullet[i].gameObject.SetActive(true);
                arrBullet[i].isDestroyed = false;
                arrBullet[i].transform.position = myEnemy.centerPoint.transform.position;
                if (phaseType == "1") {
                    arrBullet[i].angleMoveDeg = i * 90;
                } else {
                    arrBullet[i].angleMoveDeg = i * 90 + 45;
                }
                arrBullet[i].angleMoveRad = arrBullet[i].angleMoveDeg * Mathf.PI / 180;

            }
        }
    }
    public void AttackStart () {

    }
    public void OnDestroy () {
        // The unparented bullets and summons are destroyed here only while hp is above 0; since
        // they are no longer children, destroying the enemy would not remove them.
        if (myEnemy.hp > 0) {
            for (int i = 0; i < 4; i++) {
                Destroy(arrBullet[i].gameObject);
            }
            for (int i = 0; i < 3; i++) {
                Destroy(arrSummon[i].gameObject);
            }
        }
    }
}
