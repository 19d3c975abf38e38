using UnityEngine;

public class RotationObject : MonoBehaviour {

	public float speed;
	public float angle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		angle += speed;
		this.transform.eulerAngles = new Vector3 (0,0,angle);
		// Wraps only after the angle is applied, so it can briefly go past 360. A negative speed
		// never wraps.
		if(angle > 360){
			angle -= 360;
		}
	}
}
