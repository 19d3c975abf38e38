using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// the damage number prefab's component: DamageNumberPool sets it up, it shows the number, rises and hides
public class DamageNumber : MonoBehaviour {
	public int value;
	public float jump;
	public bool isChar;
	public bool isHeal;
	public Text txtNumber;

	void OnEnable () {
		if (txtNumber == null) {
			txtNumber = GetComponentInChildren<Text> ();
		}
		if (txtNumber != null) {
			txtNumber.text = isHeal ? "+" + value : value.ToString ();
			txtNumber.color = isHeal ? Color.green : (isChar ? Color.red : Color.white);
		}
		transform.DOMoveY (transform.position.y + 1f + jump * 0.25f, 0.6f).SetEase (Ease.OutQuad).OnComplete (() => gameObject.SetActive (false));
	}
}
