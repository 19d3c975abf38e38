/*
 * Keeps an Animator frozen or running to match TimeScaleManager.instance.pauseAnimAcc, and lets it
 * animate only while this object is visible to a camera. timePaused remembers the state last
 * applied, so speed is written only when the flag changes.
 */
using UnityEngine;

public class AccAnim : MonoBehaviour
{
    public bool timePaused;
    public Animator myAnim;
    void Start()
    {
        myAnim = GetComponent<Animator>();
        if (TimeScaleManager.instance != null)
        {
            if (TimeScaleManager.instance.pauseAnimAcc)
            {
                if (!timePaused)
                {
                    timePaused = true;
                    myAnim.speed = 0;
                }
            }
            else
            {
                if (!TimeScaleManager.instance.pauseAnimAcc && timePaused)
                {
                    timePaused = false;
                    myAnim.speed = 1;
                }
            }
        }

        // The Animator starts disabled and is turned on by OnBecameVisible once a renderer on this
        // object enters a camera view.
        myAnim.enabled = false;
    }


    void OnBecameInvisible()
    {
        myAnim.enabled = false;
    }

    void OnBecameVisible()
    {
        myAnim.enabled = true;
    }

    void FixedUpdate()
    {
        // Runs every physics step, so a pause toggled mid-level is applied within one FixedUpdate.
        if (TimeScaleManager.instance != null)
        {
            if (TimeScaleManager.instance.pauseAnimAcc)
            {
                if (!timePaused)
                {
                    timePaused = true;
                    myAnim.speed = 0;
                }
            }
            else
            {
                if (!TimeScaleManager.instance.pauseAnimAcc && timePaused)
                {
                    timePaused = false;
                    myAnim.speed = 1;
                }
            }
        }
    }
}
