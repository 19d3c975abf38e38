/*
 * Hides the object's renderer when EndAnimation is called, leaving the object active.
 */
using UnityEngine;

public class EndedInvisibleScript : MonoBehaviour {
	void EndAnimation(){
		GetComponent<Renderer>().enabled = false;
	}
}
