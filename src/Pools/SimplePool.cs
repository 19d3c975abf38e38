using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// Shared by every *Pool: keeps each copy made of a prefab; a copy that is not active is free to hand out again.
public static class SimplePool {
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	static List<GameObject> Of(GameObject prefab) {
		List<GameObject> list;
		if (!pools.TryGetValue(prefab, out list)) {
			list = new List<GameObject>();
			pools[prefab] = list;
		}
		list.RemoveAll(o => o == null);
		return list;
	}

	static GameObject Make(GameObject prefab) {
		GameObject obj = Object.Instantiate(prefab);
		obj.SetActive(false);
		Of(prefab).Add(obj);
		return obj;
	}

	public static void Preload(GameObject prefab, int total) {
		for (int i = 0; i < total; i++) {
			Make(prefab);
		}
	}

	// an inactive copy, placed, with the prefab's scale; the pool sets it up and then calls Show
	public static GameObject Take(GameObject prefab, Vector3 pos, Quaternion rot) {
		GameObject obj = Of(prefab).Find(o => !o.activeSelf);
		if (obj == null) {
			obj = Make(prefab);
		}
		obj.transform.DOKill();
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.transform.localScale = prefab.transform.localScale;
		return obj;
	}

	public static GameObject Show(GameObject obj) {
		obj.SetActive(true);
		return obj;
	}

	public static void Play(GameObject obj, string state) {
		Animator anim = obj.GetComponent<Animator>();
		if (anim != null) {
			anim.Play(state, -1, 0f);
		}
	}

	public static void Despawn(GameObject obj) {
		obj.SetActive(false);
	}

	// a bullet: moving at angleRad, facing it, of type tipe, its flight state back to the prefab's
	public static GameObject TakeBullet(GameObject prefab, Vector3 pos, float angleRad, int tipe) {
		float deg = angleRad * Mathf.Rad2Deg;
		GameObject obj = Take(prefab, pos, Quaternion.Euler(0f, 0f, deg));
		BulletBehavior b = obj.GetComponent<BulletBehavior>();
		BulletBehavior p = prefab.GetComponent<BulletBehavior>();
		if (b != null) {
			if (p != null) {
				b.speed = p.speed;
				b.damage = p.damage;
				b.size = p.size;
				b.isLaser = p.isLaser;
				b.isBouncing = p.isBouncing;
				b.angleOnBouncing = p.angleOnBouncing;
				b.isThroughWall = p.isThroughWall;
				b.isThroughJumpThr = p.isThroughJumpThr;
				b.isSine = p.isSine;
				b.magnitudeSine = p.magnitudeSine;
			}
			b.enabled = true;
			b.angleMoveRad = angleRad;
			b.angleMoveDeg = deg;
			b.myRotation = deg;
			b.tipe = tipe;
			b.isDestroyed = false;
			b.isColisionDisabled = false;
			b.ctrBouncing = 0;
			b.cannotTarget = -10000;
		}
		DurationObj dur = obj.GetComponent<DurationObj>();
		if (dur != null) {
			dur.CancellAll();
		}
		Collider2D col = obj.GetComponent<Collider2D>();
		Collider2D pcol = prefab.GetComponent<Collider2D>();
		if (col != null && pcol != null) {
			col.enabled = pcol.enabled;
		}
		return obj;
	}
}
