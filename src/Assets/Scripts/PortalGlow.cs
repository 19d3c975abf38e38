using UnityEngine;

/// <summary>
/// Each FrameN method swaps the mask sprite. They are public so they can be invoked by name, one
/// per portal frame.
/// </summary>
public class PortalGlow : MonoBehaviour
{
    public SpriteMask portalMask;

    public Sprite spr1;
    public Sprite spr2;
    public Sprite spr3;
    public Sprite spr4;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Frame1()
    {
        portalMask.sprite = spr1;
    }
    public void Frame2()
    {
        portalMask.sprite = spr2;
    }
    public void Frame3()
    {
        portalMask.sprite = spr3;
    }
    public void Frame4()
    {
        portalMask.sprite = spr4;
    }
}
