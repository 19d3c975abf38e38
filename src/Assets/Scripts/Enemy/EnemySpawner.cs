/*
 * Carries two Inspector flags; its Start and Update are empty.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {
	public bool isStay;
	public bool isCannotAttack;

	private void Start () {
	}
	
	private void Update () {
	}
}
