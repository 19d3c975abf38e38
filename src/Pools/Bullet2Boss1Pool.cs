using UnityEngine;

public static class Bullet2Boss1Pool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// angle in radians
	public static GameObject Spawn(GameObject prefab, Vector3 pos, float angleRad, int tipe) {
		return SimplePool.Show(SimplePool.TakeBullet(prefab, pos, angleRad, tipe));
	}
}
