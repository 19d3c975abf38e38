/*
 * Drives a flying enemy's melee attack through a chain of named timers on the Enemy's duration
 * object. The initial delay schedules an attack in 1 to 2 seconds. That timer starts a 1-second
 * wind-up pose, the wind-up starts a 1.5-second attack run, and the end of the run resets the
 * flags and schedules the next attack 3 to 5 seconds later. AttackStart shows the explosion effect
 * and sets isDamaging, and FixedUpdate then lands hits while the colliders overlap.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;

public class EnemyAttackFlyMelee1 : MonoBehaviour {

	public EnemyFlyMove1 enemyPlatform;
	public Enemy myEnemy;
	public GameObject vfxAttack;

	// Use this for initialization
	void Start () {
		enemyPlatform = GetComponent<EnemyFlyMove1> ();
		myEnemy = GetComponent<Enemy> ();
	}

	// Update is called once per frame
	void FixedUpdate () {
		// delay setelah spawn, random attack delay
		if (myEnemy.duration.OnEnded ("AttackInitDelay")) {
			myEnemy.duration.AddDuration("AttackFlyMelee", UnityEngine.Random.Range(1f, 2f));
		}
		//Attacking
		if (myEnemy.duration.OnEnded ("AttackFlyMelee")) {
			myEnemy.duration.AddDuration("DelayAttack", 1f);	
			myEnemy.isAttackingPose = true;
			myEnemy.isMoving = false;
		}
		if (myEnemy.duration.OnEnded ("DelayAttack")) {
			myEnemy.isAttack = true;
			myEnemy.duration.AddDuration ("RunningAttack", 1.5f);
			myEnemy.duration.AddDuration ("Attacking", 1f);
		}
		// attacking end
		if (myEnemy.duration.OnEnded ("RunningAttack")) {
			myEnemy.isAttack = false;
			myEnemy.isDamaging = false;
			myEnemy.isAttackingPose = false;
			myEnemy.duration.AddDuration("AttackFlyMelee", UnityEngine.Random.Range(3f, 5f));
			myEnemy.duration.AddDuration("RunningIdle", enemyPlatform.delayIdle); 
			myEnemy.canHellbreak = true;
			myEnemy.canRollingClaw = true;
		}

		if (myEnemy.isDamaging)  {
			// With attackPlayerInvincible set, the hit lands only while the player isn't
			// attacking; otherwise it always lands.
			if ((!CharManager.instance.platform.isAttacking && myEnemy.attackPlayerInvincible) || !myEnemy.attackPlayerInvincible) {
				if ((myEnemy.GetComponent<BoxCollider2D> ().bounds.Intersects (CharManager.instance.GetComponent<BoxCollider2D> ().bounds))) {
					// Integer Range excludes its upper bound, so the hit is damage -1, +0 or +1;
					// damage 10 deals 9 to 11, on each overlapping FixedUpdate until RunningAttack
					// ends.
					CharManager.instance.GetHit (myEnemy.damage + UnityEngine.Random.Range (-1, 2), false);
					myEnemy.canHellbreak = true;
					myEnemy.canRollingClaw = true;
				}
			}
		}
	}
	public void AttackStart () {
		// The spark sound plays only for tipe 3 and only within 25 units of the player.
		if ((myEnemy.tipe == 3) && (Vector2.Distance (myEnemy.transform.position, CharManager.instance.transform.position) < 25f)) {
			SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load("spark"), 0f);
		}
		vfxAttack.GetComponent<Renderer> ().enabled = true;
		vfxAttack.GetComponent<Animator> ().Play ("AttackExplosion", -1, 0f);
		myEnemy.canHellbreak = false;
		myEnemy.canRollingClaw = false;
		myEnemy.isDamaging = true;

	}
}
