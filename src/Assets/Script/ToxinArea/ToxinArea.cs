/*
 * Poison zone that fades in, damages the player while touched, then fades out and deactivates.
 */
using UnityEngine;
using InControl;
using DG.Tweening;

public class ToxinArea : MonoBehaviour
{

    public float toxinDamage = 0.1f;
    public GameObject toxin;

    public bool disableToxin;

    void Start()
    {

    }

    public void SpawnToxin()
    {
        // Collider and damage come on only after the 2 s fade to 0.6 alpha ends.
        this.GetComponent<SpriteRenderer>()
        .DOFade(0.6f, 2).OnComplete(() => { FinishSpawn(); });
    }
    public void FinishSpawn()
    {
        this.GetComponent<BoxCollider2D>().enabled = true;
        disableToxin = false;
    }

    public void FinishFade()
    {
        this.gameObject.SetActive(false);
    }

    public void EndToxin()
    {
        disableToxin = true;
        this.GetComponent<SpriteRenderer>()
        .DOFade(0f, 3f).OnComplete(() => { FinishFade(); });
        // Damage stops at once; the 3 s fade-out then deactivates the object.
        this.GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player" && !disableToxin)
        {
            // Adds toxinDamage on every trigger-stay call.
            HPManager.instance.AddToxin(toxinDamage, 0);
        }
    }
}
