/*
 * Runs a flying enemy's scythe dash. When the AttackReady timer ends, FixedUpdate stops the body
 * and sets isAttack. AttackStart launches a five-unit DOTween dash and enables damage. AttackEnded
 * kills the tween, stores the new position and sends the enemy back to roaming in a random
 * direction. While isDamaging is set, each FixedUpdate checks hits against the slash collider.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class EnemyAttackFlyMelee2 : MonoBehaviour {

	public EnemyFlyMove1 enemyPlatform;
	public Enemy myEnemy;
	public GameObject mySlash;
	public BoxCollider2D slashCollider;

	// Use this for initialization
	void Start () {
		enemyPlatform = GetComponent<EnemyFlyMove1> ();
		myEnemy = GetComponent<Enemy> ();
		slashCollider = mySlash.GetComponent<BoxCollider2D> ();
	}

	// Update is called once per frame
	void FixedUpdate () {
		if (myEnemy.duration.OnEnded ("AttackReady")) {
			myEnemy.isAttack = true;
			myEnemy.myRigidbody.velocity = new Vector2 (0, 0);
			myEnemy.duration.AddDuration ("DelayChasing", 4f);
		}

		if (myEnemy.isDamaging) {
			if ((slashCollider.bounds.Intersects(CharManager.instance.colider.bounds))) {
				CharManager.instance.GetHit (myEnemy.damage + UnityEngine.Random.Range (-1, 2), false);
			}
		}
	}

	public void AttackStart () {
		SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load("attackSchyte"), 0f);
		enemyPlatform.moveAttack = true;
		myEnemy.speed = 0;
		myEnemy.isDamaging = true;
		myEnemy.canHellbreak = false;
		myEnemy.canRollingClaw = false;
		// Direction comes from the scale and mirrored: a scale of 1 or more that isn't mirrored
		// dashes toward +x, and either mirrored or a smaller scale flips it. SetSpeedBased makes 5
		// a speed, so the dash takes about one second.
		if (enemyPlatform.transform.localScale.x >= 1f) { 
			if (myEnemy.mirrored) {
				enemyPlatform.rigid.DOMoveX (transform.position.x - 5f, 5f).SetSpeedBased ();
			} else {
				enemyPlatform.rigid.DOMoveX (transform.position.x + 5f, 5f).SetSpeedBased ();
			}
		} else {
			if (myEnemy.mirrored) {
				enemyPlatform.rigid.DOMoveX (transform.position.x + 5f, 5f).SetSpeedBased ();
			} else {
				enemyPlatform.rigid.DOMoveX (transform.position.x - 5f, 5f).SetSpeedBased ();
			}
		}
	}

	public void AttackEnded () {
		// Killing the tween first stops the dash before its position is stored as the new home
		// position.
		enemyPlatform.rigid.DOKill();
		enemyPlatform.myPosition = new Vector2 (transform.position.x, transform.position.y);
		myEnemy.isDamaging = false;
		enemyPlatform.moveAttack = false;
		myEnemy.isAttack = false;
		myEnemy.isAttackingPose = false;
		myEnemy.canHellbreak = true;
		myEnemy.canRollingClaw = true;
		myEnemy.duration.StopDuration ("RunningIdle");
		myEnemy.duration.AddDuration("RunningMoving", UnityEngine.Random.Range(0.7f, 1.2f));
		myEnemy.isMoving = true;
		// The angle is a whole number from 0 to 179 turned into radians; 90 becomes about 1.571.
		enemyPlatform.angleMoveDeg = UnityEngine.Random.Range(0, 180);
		enemyPlatform.angleMoveRad = ((float)enemyPlatform.angleMoveDeg * Mathf.PI) / 180f;

	}
}
