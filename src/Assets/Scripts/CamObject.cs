/*
 * Singleton: the first instance becomes CamObject.instance, which MainCamera moves with DOTween,
 * and later copies destroy themselves.
 */
using UnityEngine;

public class CamObject : MonoBehaviour
{
    public static CamObject instance = null;

    void Awake()
    {
        if (instance == null) { instance = this; }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
