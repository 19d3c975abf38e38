using UnityEngine;

public static class ImpactClawHitPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// scale carries the hit's facing; variant picks the impact animation
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Vector3 scale, int variant) {
		GameObject obj = SimplePool.Take(prefab, pos, rot);
		obj.transform.localScale = scale;
		SimplePool.Show(obj);
		SimplePool.Play(obj, "Impact" + variant);
		return obj;
	}
}
