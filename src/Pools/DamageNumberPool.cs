using UnityEngine;

public static class DamageNumberPool {
	public static void Preload(GameObject prefab, int total) {
		SimplePool.Preload(prefab, total);
	}

	// value shown at pos; jump: how high it pops; isChar: damage taken by the hero; isHeal: hp restored
	public static GameObject Spawn(GameObject prefab, Vector3 pos, int value, float jump, bool isChar = false, bool isHeal = false) {
		GameObject obj = SimplePool.Take(prefab, pos, prefab.transform.rotation);
		DamageNumber number = obj.GetComponent<DamageNumber>();
		if (number != null) {
			number.value = value;
			number.jump = jump;
			number.isChar = isChar;
			number.isHeal = isHeal;
		}
		return SimplePool.Show(obj);
	}
}
