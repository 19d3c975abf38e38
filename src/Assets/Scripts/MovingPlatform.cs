/*
 * Moves the platform back and forth between its start and the target position forever, and carries
 * the player by parenting the character to the platform while the player is inside the trigger.
 */
using UnityEngine;
using DG.Tweening;
public class MovingPlatform : MonoBehaviour
{
    public int delay;
    public int speed;
    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        // SetSpeedBased makes speed a rate in units per second instead of a duration, and delay is
        // waited before the tween starts.
        transform.DOMove(target.transform.position, speed, false).SetSpeedBased().SetDelay(delay).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            CharManager.instance.transform.parent = transform;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Leaving the trigger restores the character's stored parent.
            CharManager.instance.transform.parent = CharManager.instance.transformParent;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
