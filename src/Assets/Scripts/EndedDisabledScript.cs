/*
 * Private handlers that Unity can call by name, such as from animation events, to play a sound,
 * switch the polygon, circle or box collider, deactivate the object, or return it to
 * SemburBoss2Pool.
 */
using UnityEngine;
using InControl;

public class EndedDisabledScript : MonoBehaviour {
	void PlaySFX(string sFXName){
		SoundManagerScript.instance.PlaySFX (SoundManagerScript.instance.Load(sFXName));
	}

	void EnablePolygonColision(){
		// Assumes a PolygonCollider2D is present; only the box handlers check for a missing
		// collider.
		GetComponent<PolygonCollider2D> ().enabled = true;
	}

	void DisablePolygonColision(){
		GetComponent<PolygonCollider2D> ().enabled = false;
	}

	void EnableCircleColision(){
		GetComponent<CircleCollider2D> ().enabled = true;
	}

	void DisableCircleColision(){
		GetComponent<CircleCollider2D> ().enabled = false;
	}

	void DisableBoxColision(){
		if(GetComponent<BoxCollider2D> () != null){
			GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

	void EnableBox2DColision(){
		if(GetComponent<BoxCollider2D> () != null){
			GetComponent<BoxCollider2D> ().enabled = true;
		}
	}

	void EndAnimation(){
		gameObject.SetActive (false);
	}

	void DespawnObjectGasBoss2(){
		SemburBoss2Pool.Despawn (gameObject);
	}
}
