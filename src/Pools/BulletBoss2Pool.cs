using UnityEngine;

public static class BulletBoss2Pool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// angle in degrees
	public static GameObject Spawn(GameObject prefab, Vector3 pos, float angleDeg, int tipe) {
		return SimplePool.Show(SimplePool.TakeBullet(prefab, pos, angleDeg * Mathf.Deg2Rad, tipe));
	}
}
