using UnityEngine;
using DG.Tweening;

public static class SoulFragmentPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// scatter: the soul pops out beside pos and waits ("delay") before it flies to the hero
	public static GameObject Spawn(GameObject prefab, Vector3 pos, int tipe, bool isMultiply, bool isHealth, bool isBossSoul, bool isBlight, bool scatter, bool isTimeExtend) {
		GameObject obj = SimplePool.Take(prefab, pos, prefab.transform.rotation);
		SoulFragment soul = obj.GetComponent<SoulFragment>();
		if (soul != null) {
			soul.tipe = tipe;
			soul.isMultiply = isMultiply;
			soul.isHealth = isHealth;
			soul.isBossSoul = isBossSoul;
			soul.isBlight = isBlight;
			soul.isTimeExtend = isTimeExtend;
			soul.isChasing = false;
		}
		DurationObj dur = obj.GetComponent<DurationObj>();
		if (dur != null) {
			if (scatter) {
				dur.AddDuration("delay", 0.5f);
			} else {
				dur.StopDuration("delay");
			}
		}
		SimplePool.Show(obj);
		if (scatter) {
			obj.transform.DOJump(new Vector3(pos.x + Random.Range(-1.5f, 1.5f), pos.y + Random.Range(0f, 1f), pos.z), 1f, 1, 0.5f);
		}
		return obj;
	}

	public static void Despawn(GameObject obj) {
		SimplePool.Despawn(obj);
	}
}
