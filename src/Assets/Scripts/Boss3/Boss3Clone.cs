/*
 * Runs one boss clone that loops between two attacks: chasing the player and clawing at close
 * range, or jumping beside the player and sliding across in a tornado attack. Init resets the
 * clone and starts the first attack. Each attack ends in a coroutine (FinishClaw or
 * FinishPosType0St1) that picks the next one at random, so the loop runs until hp reaches zero. On
 * death, FixedUpdate counts the clones still alive in Boss3.instance.arrClone and, when at most
 * one remains while the boss lives, brings the main boss back at the right spot.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Boss3Clone : MonoBehaviour
{
	public Enemy myEnemy;

	/// <summary>
	/// Index 6 is a height threshold between the upper and lower levels. Indices 0 to 2 mark upper
	/// positions, and 3 and 5 are the lower left and right limits used by Tornado and the chase
	/// jump-down.
	/// </summary>
	public List<Transform> arrPos = new List<Transform>();

	public Animator myAnim;

	public Rigidbody2D myRigiBody;

	public bool isOnFloor;

	public LayerMask lyrPlatform;

	public bool readyAttackTornado;

	public bool tired;

	public bool jumpAttack;

	public bool chasing;

	public GameObject tornadoSlash;

	public GameObject punchImpact;

	public Transform posSlash;

	public GameObject slash;

	/// <summary>
	/// Horizontal gap at which chasing stops and the claw starts; Init rolls it between 1.5 and 3.
	/// </summary>
	public float distance;

	/// <summary>
	/// Init uses the integer overload of Random.Range, so this is 3 or 4 and never a fraction.
	/// </summary>
	public float distanceTornado;

	/// <summary>
	/// Stays true until Init's waits finish; FixedUpdate skips the death branch while it is set.
	/// </summary>
	public bool delayInit = true;

	public bool intro = true;

	public int jumpPos = -1;

	/// <summary>
	/// Index into arrPos that MovingTornado slides to; set by Tornado to the side opposite the
	/// landing point.
	/// </summary>
	public int targetPos = -1;

	public int idx = -1;

	/// <summary>
	/// These hold the running coroutine instances so FixedUpdate can pass them to StopCoroutine on
	/// death; Init assigns all three before any attack.
	/// </summary>
	public IEnumerator finishClaw;

	public IEnumerator finishPosType0St0;

	public IEnumerator finishPosType0St1;

	private void Start()
	{
	}

	/// <summary>
	/// Restores 30 hp, a dynamic body and an enabled collider, then waits 0.1 s plus a random 0.1
	/// to 0.9 s. Only then does it clear delayInit and start an attack, with Random.Range(0, 2)
	/// giving an even chance of each.
	/// </summary>
	public IEnumerator Init()
	{
		distance = Random.Range(1.5f, 3f);
		distanceTornado = Random.Range(3, 5);
		finishClaw = FinishClaw();
		finishPosType0St0 = FinishPosType0St0();
		finishPosType0St1 = FinishPosType0St1();
		myEnemy = GetComponent<Enemy>();
		myAnim = GetComponent<Animator>();
		myRigiBody = GetComponent<Rigidbody2D>();
		// If the animator was frozen with a saved speed, that speed is restored so the clone does
		// not stay paused.
		if ((myEnemy.animator.speed == 0f) && (myEnemy.tempSpeedAnim > 0f))
		{
			myEnemy.animator.speed = myEnemy.tempSpeedAnim;
		}
		myRigiBody.constraints = RigidbodyConstraints2D.FreezeRotation;
		myEnemy.fullHp = 30f;
		myRigiBody.bodyType = RigidbodyType2D.Dynamic;
		GetComponent<Animator>().Play("DashEnd");
		GetComponent<BoxCollider2D>().enabled = true;
		// Kills any tween left from a previous activation so its OnComplete cannot fire into the
		// new cycle.
		transform.DOKill();
		chasing = false;
		myEnemy.hp = 30f;
		myEnemy.fullHp = 30f;
		myEnemy.objectPaused = false;
		jumpAttack = false;
		FacingChar();
		chasing = false;
		yield return new WaitForSeconds(0.1f);
		GetComponent<Animator>().Play("IdleNorm");
		yield return new WaitForSeconds(Random.Range(0.1f, 0.9f));
		delayInit = false;
		if (Random.Range(0, 2) == 0)
		{
			ChasingAttack();
		}
		else
		{
			Tornado();
		}
	}

	private void Update()
	{
		// Ground check: a 0.9 by 0.08 box at the pivot tested against the platform layers.
		isOnFloor = Physics2D.OverlapBox(base.transform.position, new Vector2(0.9f, 0.08f), 0f, lyrPlatform);
		// During a tornado jump the flag is forced false, so the tornado trigger and chase logic
		// wait for FinishPosType0St0.
		if (jumpAttack)
		{
			isOnFloor = false;
		}
	}

	private void FixedUpdate()
	{
		if ((myEnemy.hp <= 0f) && base.gameObject.activeSelf && !delayInit)
		{
			if (myEnemy.targetedHellbreak && (SaveDataGame.instance.optionData.manualHellbreak && UIManager.instance.hellbreakIcon.activeSelf))
			{
				UIManager.instance.hellbreakIcon.SetActive(false);
			}
			if (Boss3.instance.onCloning)
			{
				transform.DOKill();
				// The tweens are killed above because their OnComplete callbacks would otherwise
				// restart these coroutines.
				StopCoroutine(finishClaw);
				StopCoroutine(finishPosType0St0);
				StopCoroutine(finishPosType0St1);
				// This clone already has hp at or below zero, so only the others count. Example:
				// with three of four dead, aliveClones is 1 and lastAliveIndex names the survivor,
				// which is hidden while the boss takes its place.
				int aliveClones = 0;
				int lastAliveIndex = -1;
				for (int i = 0; i < 4; i++)
				{
					if (Boss3.instance.arrClone[i].GetComponent<Enemy>().hp > 0f)
					{
						aliveClones++;
						lastAliveIndex = i;
					}
				}
				if ((aliveClones <= 1) && (Boss3.instance.myEnemy.hp > 0f))
				{
					transform.DOKill();
					Boss3.instance.GetComponent<SpriteRenderer>().enabled = true;
					Boss3.instance.onCloning = false;
					Boss3.instance.isOnFloor = Physics2D.OverlapBox(Boss3.instance.transform.position, new Vector2(0.9f, 0.08f), 0f, Boss3.instance.lyrPlatform);
					Boss3.instance.myAnim.Play("IdleNorm");
					Boss3.instance.myAnim.SetBool("isMoving", true);
					UIManager.instance.frameHpBoss.SetActive(true);
					if (aliveClones == 0)
					{
						Boss3.instance.transform.position = transform.position;
					}
					else
					{
						Boss3.instance.transform.position = Boss3.instance.arrClone[lastAliveIndex].transform.position;
						Boss3.instance.arrClone[lastAliveIndex].transform.DOKill();
						Boss3.instance.arrClone[lastAliveIndex].SetActive(false);
					}
					Boss3.instance.myRigiBody.bodyType = RigidbodyType2D.Dynamic;
					Boss3.instance.GetComponent<BoxCollider2D>().enabled = true;
					Boss3.instance.FacingChar();
					Boss3.instance.jumpAttack = false;
					Boss3.instance.myEnemy.canHellbreak = false;
					Boss3.instance.myEnemy.canRollingClaw = false;
					Boss3.instance.myEnemy.isCannotAttack = true;
					Boss3.instance.StartCoroutine(Boss3.instance.GetHit());
				}
			}
			// The clone is deactivated whether or not the boss was restored.
			base.gameObject.SetActive(false);
		}
		else if (myEnemy.hp > 0f)
		{
			// The floor flag is fed to the animator only while falling or resting on a dynamic
			// body, so kinematic jump tweens do not override it.
			if ((myRigiBody.velocity.y <= 0f) && (myRigiBody.bodyType == RigidbodyType2D.Dynamic))
			{
				myAnim.SetBool("isOnFloor", isOnFloor);
			}
			if (readyAttackTornado && isOnFloor)
			{
				myAnim.SetTrigger("attackTornado");
				readyAttackTornado = false;
			}
			if (chasing)
			{
				FacingChar();
				if (isOnFloor)
				{
					// The player is above the threshold and the clone is below it and not rising,
					// so the clone jumps straight up at 18 units per second.
					if ((CharManager.instance.transform.position.y > arrPos[6].position.y) && ((base.transform.position.y < arrPos[6].position.y) && (myRigiBody.velocity.y <= 0f)))
					{
						myRigiBody.bodyType = RigidbodyType2D.Dynamic;
						myRigiBody.velocity = new Vector3(myRigiBody.velocity.x, 18f, 0f);
						isOnFloor = false;
						myAnim.SetBool("isOnFloor", isOnFloor);
					}
					else if ((CharManager.instance.transform.position.y < arrPos[6].position.y) && ((base.transform.position.y > arrPos[6].position.y) && (myRigiBody.bodyType == RigidbodyType2D.Dynamic)))
					{
						myRigiBody.bodyType = RigidbodyType2D.Kinematic;
						base.transform.DOJump(new Vector2(base.transform.position.x, arrPos[3].position.y), 3f, 1, 0.7f, false).OnComplete(delegate
						{
							FinishJumpDown();
						}).SetEase(Ease.Linear);
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
						isOnFloor = false;
						myAnim.SetBool("isOnFloor", isOnFloor);
					}
					// The clone runs toward the player at 6.5 units per second until it is within
					// distance.
					if (Mathf.Abs(CharManager.instance.transform.position.x - base.transform.position.x) > distance)
					{
						if (CharManager.instance.transform.position.x > base.transform.position.x)
						{
							myRigiBody.velocity = new Vector3(6.5f, myRigiBody.velocity.y, 0f);
						}
						else
						{
							myRigiBody.velocity = new Vector3(-6.5f, myRigiBody.velocity.y, 0f);
						}
					}
					else if ((myRigiBody.bodyType == RigidbodyType2D.Dynamic) && (myRigiBody.velocity.y <= 0f))
					{
						myRigiBody.bodyType = RigidbodyType2D.Dynamic;
						myRigiBody.velocity = new Vector3(0f, 0f, 0f);
						chasing = false;
						myAnim.SetBool("isMoving", false);
						myAnim.SetTrigger("attackClaw");
						finishClaw = FinishClaw();
						StartCoroutine(finishClaw);
					}
				}
			}
		}
	}

	public void ShowSlash()
	{
		// The integer Random.Range(1, 4) picks a sound suffix from 1 to 3.
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_atk" + Mathf.FloorToInt(Random.Range(1, 4))));
		slash.transform.position = posSlash.position;
		slash.SetActive(true);
		slash.transform.DOKill();
		// The sign of localScale.x, set by FacingChar, decides whether the slash moves 1.5 units
		// right or left over 0.2 s.
		if (base.transform.localScale.x >= 0f)
		{
			slash.transform.DOMoveX(slash.transform.position.x + 1.5f, 0.2f, false);
		}
		else
		{
			slash.transform.DOMoveX(slash.transform.position.x - 1.5f, 0.2f, false);
		}
	}

	public void FinishJumpDown()
	{
		myRigiBody.bodyType = RigidbodyType2D.Dynamic;
	}

	public IEnumerator FinishClaw()
	{
		yield return new WaitForSeconds(Random.Range(2.5f, 5f));
		if (Random.Range(0, 2) == 0)
		{
			ChasingAttack();
		}
		else
		{
			Tornado();
		}
	}

	public void FacingChar()
	{
		// Facing is frozen while the clone is being hit or is paused.
		if (!myEnemy.isGetHit && !myEnemy.objectPaused)
		{
			if (base.transform.position.x < CharManager.instance.transform.position.x)
			{
				base.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				base.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
		}
	}

	public void ChasingAttack()
	{
		myRigiBody.bodyType = RigidbodyType2D.Dynamic;
		chasing = true;
		myAnim.SetBool("isMoving", true);
	}

	public void Tornado()
	{
		chasing = false;
		FacingChar();
		if (isActiveAndEnabled)
		{
			// On the upper level, a player right of arrPos[1] makes the clone land on the left
			// span and slide to arrPos[2]. Otherwise it lands on the right span and slides to
			// arrPos[0].
			if (CharManager.instance.transform.position.y > arrPos[6].position.y)
			{
				if (CharManager.instance.transform.position.x > arrPos[1].position.x)
				{
					finishPosType0St0 = FinishPosType0St0();
					base.transform.DOJump(new Vector2(Random.Range(arrPos[0].position.x + Random.Range(-0.5f, 0.5f), arrPos[1].position.x), arrPos[0].position.y), 3f, 1, 0.7f, false).OnComplete(delegate
					{
						StartCoroutine(finishPosType0St0);
					}).SetEase(Ease.Linear);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
					targetPos = 2;
				}
				else
				{
					finishPosType0St0 = FinishPosType0St0();
					base.transform.DOJump(new Vector2(Random.Range(arrPos[1].position.x + Random.Range(-0.5f, 0.5f), arrPos[2].position.x), arrPos[2].position.y), 3f, 1, 0.7f, false).OnComplete(delegate
					{
						StartCoroutine(finishPosType0St0);
					}).SetEase(Ease.Linear);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
					targetPos = 0;
				}
			}
			else if (base.transform.position.x < CharManager.instance.transform.position.x)
			{
				// The clone lands distanceTornado left of the player, but never past arrPos[3].
				// Example: player x 10, distanceTornado 4 and arrPos[3].x 8 give 6, which is less
				// than 8, so it lands at arrPos[3].
				if ((CharManager.instance.transform.position.x - distanceTornado) > arrPos[3].position.x)
				{
					finishPosType0St0 = FinishPosType0St0();
					base.transform.DOJump(new Vector2(CharManager.instance.transform.position.x - distanceTornado, arrPos[3].position.y), 3f, 1, 0.7f, false).OnComplete(delegate
					{
						StartCoroutine(finishPosType0St0);
					}).SetEase(Ease.Linear);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
				}
				else
				{
					finishPosType0St0 = FinishPosType0St0();
					base.transform.DOJump(new Vector2(arrPos[3].position.x, arrPos[3].position.y), 3f, 1, 0.7f, false).OnComplete(delegate
					{
						StartCoroutine(finishPosType0St0);
					}).SetEase(Ease.Linear);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
				}
				targetPos = 5;
			}
			else
			{
				// Mirror of the left case: the clone lands right of the player, clamped at
				// arrPos[5], and later slides toward arrPos[3].
				if ((CharManager.instance.transform.position.x + distanceTornado) < arrPos[5].position.x)
				{
					finishPosType0St0 = FinishPosType0St0();
					base.transform.DOJump(new Vector2(CharManager.instance.transform.position.x + distanceTornado, arrPos[5].position.y), 3f, 1, 0.7f, false).OnComplete(delegate
					{
						StartCoroutine(finishPosType0St0);
					}).SetEase(Ease.Linear);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
				}
				else
				{
					finishPosType0St0 = FinishPosType0St0();
					base.transform.DOJump(new Vector2(arrPos[5].position.x, arrPos[5].position.y), 3f, 1, 0.7f, false).OnComplete(delegate
					{
						StartCoroutine(finishPosType0St0);
					}).SetEase(Ease.Linear);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
				}
				targetPos = 3;
			}
		}
		myAnim.SetBool("isMoving", true);
		// This is set even when inactive, and it keeps isOnFloor false until the landing callback
		// clears it.
		jumpAttack = true;
	}

	/// <summary>
	/// Runs when the jump tween lands. After 0.2 s it arms readyAttackTornado, which FixedUpdate
	/// turns into the attackTornado trigger once the clone is grounded.
	/// </summary>
	public IEnumerator FinishPosType0St0()
	{
		FacingChar();
		jumpAttack = false;
		myAnim.SetBool("isMoving", false);
		yield return new WaitForSeconds(0.2f);
		if (isActiveAndEnabled)
		{
			FacingChar();
			readyAttackTornado = true;
		}
	}

	public void MovingTornado()
	{
		if (isActiveAndEnabled)
		{
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_atk_claw"));
			FacingChar();
			MainCamera.instance.CamShakePreset(false, "Boss1Charging");
			// A fresh iterator is needed because a finished IEnumerator cannot be run again.
			finishPosType0St1 = FinishPosType0St1();
			// SetSpeedBased makes the 7 a speed of 7 units per second, so the slide time depends
			// on distance; the target gets up to 0.5 units of jitter.
			base.transform.DOMoveX(arrPos[targetPos].position.x + Random.Range(-0.5f, 0.5f), 7f, false).SetSpeedBased(true).OnComplete(delegate
			{
				StartCoroutine(finishPosType0St1);
			}).SetEase(Ease.Linear);
			tornadoSlash.SetActive(true);
		}
	}

	/// <summary>
	/// Ends the slide: hides the slash, triggers stopTornado, waits 1 to 2 s, then picks the next
	/// attack at random.
	/// </summary>
	public IEnumerator FinishPosType0St1()
	{
		tornadoSlash.SetActive(false);
		FacingChar();
		myAnim.SetTrigger("stopTornado");
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		if (Random.Range(0, 2) == 0)
		{
			ChasingAttack();
		}
		else
		{
			Tornado();
		}
	}
}
