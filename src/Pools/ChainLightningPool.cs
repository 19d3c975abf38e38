using UnityEngine;

public static class ChainLightningPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// a bolt from pos, turned to euler, stretched to length along its x
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Vector3 euler, float length) {
		GameObject obj = SimplePool.Take(prefab, pos, Quaternion.Euler(euler));
		Vector3 s = prefab.transform.localScale;
		obj.transform.localScale = new Vector3(length, s.y, s.z);
		return SimplePool.Show(obj);
	}

	public static void Despawn(GameObject obj) {
		SimplePool.Despawn(obj);
	}
}
