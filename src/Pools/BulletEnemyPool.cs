using UnityEngine;

public static class BulletEnemyPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// angle in radians, tipe of the bullet (its impact animation), scale of the prefab's size
	public static GameObject Spawn(GameObject prefab, Vector3 pos, float angleRad, int tipe = 1, float scale = 1f, bool? throughJumpThr = null) {
		GameObject obj = SimplePool.TakeBullet(prefab, pos, angleRad, tipe);
		obj.transform.localScale = prefab.transform.localScale * scale;
		BulletBehavior b = obj.GetComponent<BulletBehavior>();
		if (b != null && throughJumpThr.HasValue) {
			b.isThroughJumpThr = throughJumpThr.Value;
		}
		return SimplePool.Show(obj);
	}

	public static void Despawn(GameObject obj) {
		SimplePool.Despawn(obj);
	}
}
