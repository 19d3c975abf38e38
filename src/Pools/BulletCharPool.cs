using UnityEngine;

public static class BulletCharPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// angle in radians, tipe of the bullet, scale of the prefab's size; the flags, when given, override the prefab's
	public static GameObject Spawn(GameObject prefab, Vector3 pos, float angleRad, int tipe, float scale, bool? throughJumpThr = null, bool? throughWall = null) {
		GameObject obj = SimplePool.TakeBullet(prefab, pos, angleRad, tipe);
		obj.transform.localScale = prefab.transform.localScale * scale;
		BulletBehavior b = obj.GetComponent<BulletBehavior>();
		if (b != null) {
			if (throughJumpThr.HasValue) b.isThroughJumpThr = throughJumpThr.Value;
			if (throughWall.HasValue) b.isThroughWall = throughWall.Value;
		}
		return SimplePool.Show(obj);
	}

	public static void Despawn(GameObject obj) {
		SimplePool.Despawn(obj);
	}
}
