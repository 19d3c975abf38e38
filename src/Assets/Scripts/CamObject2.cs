/*
 * Singleton like CamObject, in which later copies destroy themselves and every Awake resets
 * followCam1 to true.
 */
using UnityEngine;

public class CamObject2 : MonoBehaviour
{
    public static CamObject2 instance = null;
    public bool followCam1 = true;

    void Awake()
    {
        if (instance == null) { instance = this; }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        followCam1 = true;
    }
}
