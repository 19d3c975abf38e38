using UnityEngine;

// the trigger box of the secret talent room: charActive while the hero is inside
public class BoxSceneUpgradeTalent : MonoBehaviour
{
    public bool charActive;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            charActive = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            charActive = false;
        }
    }
}
