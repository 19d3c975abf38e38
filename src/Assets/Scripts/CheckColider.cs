/*
 * Tracks whether a collider tagged Player is inside this trigger, setting the flag on enter and
 * clearing it on exit.
 */
using UnityEngine;
using DG.Tweening;

public class CheckColider : MonoBehaviour
{
    public bool colidingChar;

    void Start() {
        colidingChar = false;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            colidingChar = true;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            colidingChar = false;
        }
    }
}
