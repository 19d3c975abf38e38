using UnityEngine;
using DG.Tweening;

/// <summary>
/// This class only holds idx and isGround; its methods do nothing.
/// </summary>
public class PortalEnemy : MonoBehaviour
{
    public int idx;
    public bool isGround;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
