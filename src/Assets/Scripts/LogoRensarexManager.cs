/*
 * Shows a splash, then loads changeScene after delay seconds or at once on Skip; with prologue
 * set, Scene_Intro becomes Scene_DemoMainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;

public class LogoRensarexManager : MonoBehaviour {
    public float delay = 3.5f;
	public string changeScene;
	void Start () {
		Cursor.visible = false;
		if (changeScene == "Scene_Intro") {
			if (GlobalCfg.instance.prologue) {
				changeScene = "Scene_DemoMainMenu";
			}
		}
		StartCoroutine (ChangeScene ());
	}

	IEnumerator ChangeScene() {
		yield return new WaitForSeconds (delay);
		SceneManager.LoadScene (changeScene, LoadSceneMode.Single);
	}

	void Update () {
		// Checked each frame, so Skip loads before the timed coroutine finishes.
		if (InputGameManager.instance.action.Skip) {
			SceneManager.LoadScene (changeScene, LoadSceneMode.Single);
		}
	}
}
