/*
 * Runs a flying enemy's attack cycle from a digit string. When myEnemy.duration reports
 * "AttackReady" ended, FixedUpdate consumes one digit into faseType and the animator's attackType,
 * then peeks at the next to set rangeAttack and whether the charge effect shows. AttackStart
 * branches on faseType, dashing with the slash box live for 0 or firing the single pooled bullet
 * for anything else. While isDamaging is set, FixedUpdate checks the slash box against the player.
 * Bullets here get wider aim jitter and optional stop and destroy timers.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FMODUnity;

public class EnemyAttackFlyMelee6 : MonoBehaviour {
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;
    public GameObject mySlash;
    public BoxCollider2D mySlashColider;
    public List<BulletBehavior> myBullet = new List<BulletBehavior>();
    public GameObject charge;
    public string fase;
    public int faseType;
	public string initFase;
    public string nextFase;
    void Start () {
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();
        mySlashColider = mySlash.GetComponent<BoxCollider2D> ();
		// fase is refilled from this copy when emptied; it must contain at least one character,
		// and only digits, for Substring and int.Parse.
		initFase = fase;
        myEnemy.charging = false;
        for (int i = 0; i < 1; i++) {
            myBullet[i].damage = MiniBossCfg.instance.damage[myEnemy.tipe];
            // Reparented to the enemy's parent so the shot moves independently; myBullet needs at
            // least one entry.
            myBullet[i].transform.parent = transform.parent;
        }
    }
    void FixedUpdate () {
        // While charging, the transform is mirrored each step toward the player by the sign of its
        // x scale.
        if (charge.activeSelf) {
            if (transform.position.x < CharManager.instance.transform.position.x) {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
            else {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
        }
        if (myEnemy.duration.OnEnded("AttackReady")) {
            if (nextFase == "1") {
                charge.SetActive(true);
            }
            if (fase == "") {
                fase = initFase;
            }
            myEnemy.charging = true;
            string attackPhase = fase.Substring(0, 1);
			fase = fase.Substring(1, fase.Length-1);
            faseType = int.Parse(attackPhase);
            myEnemy.animator.SetInteger("attackType", faseType);
            myEnemy.isAttack = true;
            myEnemy.duration.AddDuration("DelayChasing",4f);
            myEnemy.myRigidbody.velocity = new Vector2(0, 0);
            if (fase != "") {
                nextFase = fase.Substring(0, 1);
            }
            else {
                nextFase = initFase.Substring(0, 1);
            }
            // A peeked "1" gets range 20, and any other digit gets 1.5. For example, with initFase
            // "01", after attacking with 1 the queue is empty, so the peek wraps to "0" and the
            // range drops to 1.5.
            if (nextFase == "1") {
                myEnemy.rangeAttack = 20;
            } else {
                myEnemy.rangeAttack = 1.5f;
            }
        }
        if (myEnemy.isDamaging) {
            if (mySlashColider.bounds.Intersects(CharManager.instance.colider.bounds)) {
                // GetHit runs on every physics step of overlap, with damage randomized by −1, 0 or
                // +1.
                CharManager.instance.GetHit(myEnemy.damage + Random.Range(-1, 2), false);
            }
        }
    }
    public void AttackStart () {
        myEnemy.charging = false;
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("attackSchyte"));
        enemyPlatform.moveAttack = true;
        myEnemy.speed = 0;
        myEnemy.isDamaging = true;
        // faseType 0 is a 5-unit speed-based dash at 5 units/s toward the side the x scale faces;
        // a scale of 1 or more moves right.
        if (faseType == 0) {
            if (enemyPlatform.transform.localScale.x >= 1) {
                enemyPlatform.rigid.DOMoveX(transform.position.x + 5, 5).SetSpeedBased();
            } else {
                enemyPlatform.rigid.DOMoveX(transform.position.x - 5, 5).SetSpeedBased();
            }
        }
        else {
            charge.SetActive(false);
            SpawnBullet ();
        }
	}
    public void AttackEnded () {
        // The dash tween is killed before the current position is copied into myPosition for the
        // movement script.
        enemyPlatform.rigid.DOKill();
        enemyPlatform.myPosition = new Vector2(transform.position.x, transform.position.y);
        myEnemy.isDamaging = false;
        enemyPlatform.moveAttack = false;
        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;
        myEnemy.duration.StopDuration("RunningIdle");
        myEnemy.duration.AddDuration("RunningMoving", Random.Range(1f, 1.5f));
        myEnemy.isMoving = true; 
        // Random whole-degree heading from 0 to 359 for the following wander.
        enemyPlatform.angleMoveDeg = Random.Range(0, 360);
        enemyPlatform.angleMoveRad = enemyPlatform.angleMoveDeg * Mathf.PI / 180;
    }
    public void AttackStart2 () {
        myEnemy.charging = false;
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("attackSchyte"));
        myEnemy.speed = 0;
        charge.SetActive(false);
    }
    public void SpawnBullet() {
        if (transform.position.x < CharManager.instance.transform.position.x) {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        else {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
        }
        // rnd1 spans −2 to 3 and rnd2 −2 to 1. For example, with the player 3 right and 1 up, rnd1
        // −1 and rnd2 1 give Atan2(0, 4) = 0, a level shot.
        int rnd1 = Random.Range(-2, 4);
        int rnd2 = Random.Range(-2, 2);
        for (int i = 0; i < 1; i++) {
            myBullet[i].angleMoveRad = Mathf.Atan2((CharManager.instance.transform.position.y - transform.position.y) + rnd1, (CharManager.instance.transform.position.x - transform.position.x) + rnd2);
            myBullet[i].angleMoveDeg = myBullet[i].angleMoveRad * 180 / Mathf.PI;
            myBullet[i].gameObject.SetActive(true);
            InputGameManager.instance.VibrateGamepad(0.3f, 0.51f);
            myBullet[i].beforePos = transform.position;
            myBullet[i].transform.position = transform.position;
            myBullet[i].isDestroyed = false;
            myBullet[i].isColisionDisabled = false;
            myBullet[i].ctrBouncing = 0;
            // Timers start only for a positive durDestroy or durStop; a value of 0 or less leaves
            // that timer unset.
            if (myBullet[i].durDestroy > 0) {
                myBullet[i].duration.AddDuration("DestroyBullet", myBullet[i].durDestroy);
            }
            if (myBullet[i].durStop > 0) {
                myBullet[i].duration.AddDuration("StopBullet", myBullet[i].durStop);
            }
        }
    }
    public void DisableColAttack () {
        myEnemy.isDamaging = false;
    }
}
