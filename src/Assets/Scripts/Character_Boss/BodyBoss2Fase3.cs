/*
 * Watches its own Enemy's hp every physics step and, the first time it drops to zero or below,
 * ends the fight. It sets the shared Boss to phase 10 with zero hp and starts the death scene,
 * freezes the phase-3 object, stops Boss2's coroutines, hides its attack effects and destroys
 * every BulletEnemy. A short coroutine then hides the phase-3 body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BodyBoss2Fase3 : MonoBehaviour
{
	public Enemy myEnemy;
	public bool destroy;
	// Start is called before the first frame update
	void Awake()
	{
		myEnemy = GetComponent<Enemy>();
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		if (myEnemy.hp <= 0 && !destroy)
		{
			// Setting the flag first makes the teardown run only once while hp stays at or below
			// zero.
			destroy = true;
			Boss.instance.bossFase = 10;
			Boss.instance.myEnemy.hp = 0f;
			// ColorToNormal is started on this component, so Boss2's StopAllCoroutines below does
			// not cancel it.
			StartCoroutine(ColorToNormal());
			InGameManager.instance.StartCoroutine(InGameManager.instance.SceneDeadBoss());

			Boss2.instance.boss2ObjPhase3.GetComponent<Animator>().speed = 0;
			Boss2.instance.boss2ObjPhase3.transform.DOKill();
			Boss2.instance.StopAllCoroutines();
			Boss2.instance.chargeLaser.SetActive(false);
			Boss2.instance.laserBoss.SetActive(false);
			Boss2.instance.laserTarget.SetActive(false);
			Boss2.instance.chargeBulletHell.SetActive(false);
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("BulletEnemy")) Destroy(go);
		}
	}

	public IEnumerator ColorToNormal()
	{
		yield return new WaitForSeconds(0.1f);
		Boss2.instance.bodyBossFase3.SetActive(false);
		Boss2.instance.armorHeadFase3.GetComponent<_2dxFX_ColorRGB>().enabled = false;
	}
}
