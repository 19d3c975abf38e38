/*
 * Drops a spike once the player first enters its trigger. The Fall animation plays at once. After
 * a 2.3-second "Fall" timer, the spike is drawn in front of platforms and slides 100 units down at
 * 6 units per second. Its damage area is enabled at the same moment.
 */
using DG.Tweening;
using UnityEngine;

public class FallingSpike : MonoBehaviour
{
    public GameObject damageArea;
    public GameObject spikeObject;
    public bool activeFall;
    public DurationObj duration;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // activeFall is never reset, so only the first player contact triggers the fall.
        if (other.gameObject.tag == "Player" && !activeFall)
        {
            activeFall = true;
            spikeObject.GetComponent<Animator>().Play("Fall");
            duration.AddDuration("Fall", 2.3f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (duration.OnEnded("Fall"))
        {
            spikeObject.GetComponent<SpriteRenderer>().sortingLayerName = "FrontPlatform";
            // SetSpeedBased makes 6 a speed, so the 100-unit drop takes about 16.7 seconds.
            spikeObject.transform.DOLocalMoveY(spikeObject.transform.localPosition.y - 100, 6).SetSpeedBased();
            damageArea.SetActive(true);
        }
    }
}
