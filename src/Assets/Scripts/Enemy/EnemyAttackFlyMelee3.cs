/*
 * Runs a flying enemy's attack cycle from a string of digits. Each time myEnemy.duration reports
 * "AttackReady" ended, FixedUpdate consumes the next digit as the animator's attackType and peeks
 * at the digit after it to set rangeAttack and decide whether the charge effect shows. The public
 * methods are not called from this file. AttackStart sets isDamaging, and from then on FixedUpdate
 * tests the slash box against the player until AttackEnded or DisableColAttack clears it, while
 * SpawnBullet re-fires one reused bullet at the player.
 */
using UnityEngine;
using DG.Tweening;
using FMODUnity;

public class EnemyAttackFlyMelee3 : MonoBehaviour {
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;
    public GameObject mySlash;
    public BulletBehavior myBullet;
    public GameObject charge;
    public string fase;
	public string initFase;
    public string nextFase;
    public BoxCollider2D slashCollider;
    void Start () {
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();
		// Kept so fase can restart once it is consumed; fase must hold at least one digit here,
		// since Substring(0, 1) and int.Parse later need one.
		initFase = fase;
        myEnemy.charging = false;
        myBullet.damage = MiniBossCfg.instance.damage[myEnemy.tipe];
        slashCollider = mySlash.GetComponent<BoxCollider2D>();
	}
    void FixedUpdate () {
        if (charge.activeSelf) {
            if (transform.position.x < CharManager.instance.transform.position.x) {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
            else {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
        }
        // Example with fase "001": successive calls play 0 (next "0", range 1.5), then 0 (next
        // "1", range 20), then 1 with the charge shown first; fase is then empty and refills from
        // initFase.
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
            myEnemy.animator.SetInteger("attackType", int.Parse(attackPhase));
            myEnemy.isAttack = true;
            myEnemy.duration.AddDuration("DelayChasing",3f);
            myEnemy.myRigidbody.velocity = new Vector2(0, 0);
            if (fase != "") {
                nextFase = fase.Substring(0, 1);
            }
            else {
                nextFase = initFase.Substring(0, 1);
            }
            if (nextFase == "1") {
                myEnemy.rangeAttack = 20;
            } else {
                myEnemy.rangeAttack = 1.5f;
            }
        }
       
        if (myEnemy.isDamaging) {
            if (slashCollider.bounds.Intersects(CharManager.instance.colider.bounds)) {
                // Int Random.Range excludes its upper bound, so the hit is damage −1, +0 or +1,
                // and it is sent on every physics step that the boxes overlap.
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
        // SetSpeedBased turns the 5 into units per second, so this 5-unit dash toward the facing
        // side lasts about one second.
        if (enemyPlatform.transform.localScale.x >= 1) {
            
            enemyPlatform.rigid.DOMoveX(transform.position.x + 5, 5).SetSpeedBased();
        }
        else {
            enemyPlatform.rigid.DOMoveX(transform.position.x - 5, 5).SetSpeedBased();
        }
	}
    public void AttackEnded () {
        enemyPlatform.rigid.DOKill();
        enemyPlatform.myPosition = new Vector2(transform.position.x, transform.position.y);
        myEnemy.isDamaging = false;
        enemyPlatform.moveAttack = false;
        myEnemy.isAttack = false;
        myEnemy.isAttackingPose = false;
        myEnemy.duration.StopDuration("RunningIdle");
        myEnemy.duration.AddDuration("RunningMoving", Random.Range(1f, 1.5f));
        myEnemy.isMoving = true; 
        // Int Random.Range yields a whole-degree heading from 0 to 359, stored in both degrees and
        // radians for the movement script.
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
        // rnd1 is −1 to 2 and rnd2 is −1 or 0. For example, with the player 4 units right and
        // level, rnd1 2 and rnd2 −1 give Atan2(2, 3) ≈ 0.59 rad ≈ 33.7°.
        int rnd1 = Random.Range(-1, 3);
        int rnd2 = Random.Range(-1, 1);
        myBullet.angleMoveRad = Mathf.Atan2((CharManager.instance.transform.position.y - transform.position.y) + rnd1, (CharManager.instance.transform.position.x - transform.position.x) + rnd2);
        myBullet.angleMoveDeg = myBullet.angleMoveRad * 180 / Mathf.PI;
        InputGameManager.instance.VibrateGamepad(0.3f, 0.81f);
        // Because the one bullet object is reused, a shot still in flight is pulled back to the
        // enemy and re-armed.
        myBullet.gameObject.SetActive(true);
        myBullet.beforePos = transform.position;
        myBullet.transform.position = transform.position;
        myBullet.isDestroyed = false;
        myBullet.isColisionDisabled = false;
        myBullet.ctrBouncing = 0;
    }
    public void DisableColAttack () {
        myEnemy.isDamaging = false;
    }
}
