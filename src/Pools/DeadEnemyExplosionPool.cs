using UnityEngine;

public static class DeadEnemyExplosionPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Vector3 scale) {
		GameObject obj = SimplePool.Take(prefab, pos, rot);
		obj.transform.localScale = scale;
		return SimplePool.Show(obj);
	}
}
