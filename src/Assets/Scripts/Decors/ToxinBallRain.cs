/*
 * A single persistent rain of pooled toxic balls. Entering the trigger starts it; five seconds
 * later one ball drops, then another every 1.5 seconds. Each ball uses the first inactive entry of
 * 10. Entering the talent room stops the rain and hides all balls.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToxinBallRain : MonoBehaviour
{
    public static ToxinBallRain instance;
    public List<GameObject> arrToxinBall = new List<GameObject>();

    public bool raining;

    public DurationObj duration;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        duration = this.GetComponent<DurationObj>();
    }

    // Update is called once per frame
    void Update()
    {
        if (raining && CharManager.instance.inTalentRoom)
        {
            raining = false;
            for (int i = 0; i < 10; i++)
            {
                arrToxinBall[i].SetActive(false);
            }

        }



        if (duration.OnEnded("SpawnBall") && raining)
        {
            // Random.Range(0, 1) is the integer overload and returns 0, so the interval stays 1.5
            // seconds.
            duration.AddDuration("SpawnBall", 1.5f + Random.Range(0, 1));
            bool isSpawn = false;
            // isSpawn limits each tick to a single ball; if all 10 are active, none spawns.
            for (int i = 0; i < 10; i++)
            {
                if (!isSpawn)
                {
                    if (!arrToxinBall[i].activeSelf)
                    {
                        arrToxinBall[i].SetActive(true);
                        // Drops from 15 units above the player, within -6 to 5 units of this
                        // object on x.
                        arrToxinBall[i].transform.position = new Vector2(this.transform.position.x + Random.Range(-6, 6), CharManager.instance.transform.position.y + 15);
                        isSpawn = true;
                    }
                }


            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // The raining check stops a repeat entry from restarting the 5-second delay.
        if (col.tag == "Player" && !raining)
        {
            raining = true;
            duration.AddDuration("SpawnBall", 5f);
        }
    }
}
