using UnityEngine;

/// <summary>
/// Both handlers are empty, so this component has no runtime behaviour.
/// </summary>
public class DestroyChecking : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnDestroy()
    {
    }
}
