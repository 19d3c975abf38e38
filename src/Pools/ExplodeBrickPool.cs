using UnityEngine;

public static class ExplodeBrickPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 pos) {
		return SimplePool.Show(SimplePool.Take(prefab, pos, prefab.transform.rotation));
	}
}
