using UnityEngine;

public static class FireDPSPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// burns at pos, carried along by parent (the enemy)
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Transform parent) {
		GameObject obj = SimplePool.Take(prefab, pos, prefab.transform.rotation);
		obj.transform.SetParent(parent, true);
		return SimplePool.Show(obj);
	}

	// back out of the enemy, so the copy outlives it
	public static void Despawn(GameObject obj) {
		SimplePool.Despawn(obj);
		obj.transform.SetParent(null, true);
	}
}
