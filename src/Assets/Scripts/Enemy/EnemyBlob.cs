/*
 * Starts the Animator on idle clip 1 or 2, picked at random.
 */
using UnityEngine;

public class EnemyBlob : MonoBehaviour {

    void Start() {
        GetComponent <Animator>().Play("BlobIdle"+ Mathf.FloorToInt(Random.Range(1,3)));
    }

    void Update() {
    }
}
