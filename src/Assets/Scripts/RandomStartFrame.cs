using UnityEngine;

public class RandomStartFrame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var anim = this.GetComponent<Animator>();
		// Restarts the current layer-0 state at a random normalized time, so copies do not animate
		// in sync.
		anim.Play(anim.GetCurrentAnimatorStateInfo(0).shortNameHash, -1, UnityEngine.Random.Range(0.0f, 1.0f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
