using UnityEngine;

public static class ClawPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// faces the hero's way and plays the claw of that combo step and weapon (or the weapon's slash)
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, int attackType, int weaponType, bool isSlash = false) {
		GameObject obj = SimplePool.Take(prefab, pos, rot);
		if (CharManager.instance != null && CharManager.instance.transform.localScale.x < 0f) {
			Vector3 s = obj.transform.localScale;
			obj.transform.localScale = new Vector3(-Mathf.Abs(s.x), s.y, s.z);
		}
		ClawSide claw = obj.GetComponent<ClawSide>();
		if (claw != null) {
			claw.isHitStop = false;
		}
		SimplePool.Show(obj);
		SimplePool.Play(obj, (isSlash ? "Slash" : "Claw" + attackType) + "Weapon" + weaponType);
		return obj;
	}

	public static void Despawn(GameObject obj) {
		SimplePool.Despawn(obj);
	}
}
