using UnityEngine;

/// <summary>
/// Unity calls these when a renderer on this object leaves or enters a camera view. Both handlers
/// are empty.
/// </summary>
public class OutsideCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnBecameInvisible()
    {
    }

    private void OnBecameVisible()
    {

    }

}
