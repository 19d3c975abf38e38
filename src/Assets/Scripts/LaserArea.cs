/*
 * Runs a repeating laser strike that starts when the player enters this trigger. A caution marker
 * appears above the player, and 1.5 seconds later a pooled laser is placed at the marked x. Timers
 * live in a DurationObj under "ReadySpawnLaser" and "SpawnLaser", and the cycle stops once
 * CharManager reports the talent room.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserArea : MonoBehaviour {
    //singleton
    public static LaserArea instance;

    public List<GameObject> arrLaser = new List<GameObject>();

    public bool laserActive;

    public DurationObj duration;

    public Vector2 pos;

    /// <summary>
    /// Keeps one instance across scene loads, and later copies destroy their own GameObject.
    /// </summary>
    void Awake () {
        if (instance == null) instance = this;
        else if (instance != this) Destroy (gameObject);
        DontDestroyOnLoad (gameObject);
    }

    // Use this for initialization
    void Start () {
        duration = GetComponent<DurationObj> ();
    }

    // Update is called once per frame
    void Update () {
        if (laserActive && CharManager.instance.inTalentRoom) {
            laserActive = false;
            UIManager.instance.topCaution.SetActive (false);
        }

        // Uses the first inactive laser among the first four pooled objects. When all four are
        // active, no laser spawns, but the caution marker is still hidden.
        if (duration.OnEnded ("SpawnLaser") && laserActive == true) {
            bool available = false;
            for (int i = 0; i < 4; i++) {
                if (!available) {
                    UIManager.instance.topCaution.SetActive (false);

                    if (arrLaser[i].activeSelf == false) {
                        arrLaser[i].SetActive (true);

                        // x comes from the marked position, but y comes from the player's current
                        // height.
                        arrLaser[i].transform.position = new Vector2 (pos.x, CharManager.instance.transform.position.y + 15);

                        arrLaser[i].GetComponent<Animator> ().Play ("LaserExplode");
                        available = true;
                    }
                }
            }
        }

        if (duration.OnEnded ("ReadySpawnLaser") && laserActive == true) {
            // Re-arms the next warning 3 to 4 seconds away, because the float Random.Range(1, 2f)
            // returns a value from 1 to 2.
            duration.AddDuration ("ReadySpawnLaser", 2 + Random.Range (1, 2f));
            pos = new Vector2 (CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 15f);
            duration.AddDuration ("SpawnLaser", 1.5f);
            UIManager.instance.topCaution.SetActive (true);
        }

        if (UIManager.instance.topCaution.activeSelf) {
            UIManager.instance.topCaution.transform.position = new Vector2 (new Vector2 (pos.x, pos.y).x, UIManager.instance.topCaution.GetComponent<RectTransform> ().position.y);
        }
    }

    void OnTriggerEnter2D (Collider2D col) {
        if (col.tag == "Player") {
            // Only a touch while the laser is inactive starts the cycle, with a 6 second first
            // delay.
            if (laserActive == false) {
                laserActive = true;
                duration.AddDuration ("ReadySpawnLaser", 6f);
                UIManager.instance.topCaution.transform.localScale = new Vector2 (1, 1);
            }
        }
    }

}
