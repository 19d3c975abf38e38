/*
 * Records which boundary a layer-9 trigger hit, using 0 for right, 1 for top, 2 for left and 3 for
 * any other name, and stops the body on contact.
 */
using UnityEngine;
using DG.Tweening;

public class Boss3Shadow : MonoBehaviour
{
    public int angleColision;
    public Transform handPoint;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 9)
        {
            if(other.gameObject.name == "BoundRight")
            {
                angleColision = 0;
            }
            else if(other.gameObject.name == "BoundLeft")
            {
                angleColision = 2;
            }
            else if (other.gameObject.name == "BoundTop")
            {
                angleColision = 1;
            }
            else
            {
                angleColision = 3;
            }
            // Velocity is zeroed on every layer-9 hit, including the fallback case.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }
}
