using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class holds only the portal's state and references; it runs no logic of its own.
/// </summary>
public class PortalWorld : MonoBehaviour
{
    public List<GameObject> arrGlyph = new List<GameObject>();
    public GameObject portalActive;
    public GameObject portalSpark;

    public bool isInSecret;
    public bool isActive;
    public bool isIn;
    public bool isDisactiveAfterIn;

    public int target;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
