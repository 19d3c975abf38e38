using UnityEngine;

public static class BloodSplatPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 pos, Vector3 euler, Vector3 scale) {
		GameObject obj = SimplePool.Take(prefab, pos, Quaternion.Euler(euler));
		obj.transform.localScale = scale;
		return SimplePool.Show(obj);
	}
}
