using UnityEngine;

public static class ColPlatBulletPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// plays animState (the side of the wall the bullet hit)
	public static GameObject Spawn(GameObject prefab, Vector3 pos, string animState) {
		GameObject obj = SimplePool.Show(SimplePool.Take(prefab, pos, prefab.transform.rotation));
		SimplePool.Play(obj, animState);
		return obj;
	}

	public static void Despawn(GameObject obj) {
		SimplePool.Despawn(obj);
	}
}
