/*
 * Pauses or resumes this object's DOTweenAnimation to match
 * TimeScaleManager.instance.pauseAnimAcc, checking in Start and then every FixedUpdate. timePaused
 * holds the applied state, so DOPause or DOPlay runs only when the flag changes.
 */
using UnityEngine;
using DG.Tweening;

public class ChainTormentedSoul : MonoBehaviour
{
    public bool timePaused;
    // Start is called before the first frame update
    void Start()
    {
        // TimeScaleManager.instance is read without a null check here, so it has to be set before
        // this Start runs.
        if (TimeScaleManager.instance.pauseAnimAcc)
        {
            if (!timePaused)
            {
                timePaused = true;
                GetComponent<DOTweenAnimation>().DOPause();
            }
        }
        else
        {
            if (!TimeScaleManager.instance.pauseAnimAcc && timePaused)
            {
                timePaused = false;
                GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }

    void FixedUpdate()
    {
        if (TimeScaleManager.instance.pauseAnimAcc)
        {
            if (!timePaused)
            {
                timePaused = true;
                GetComponent<DOTweenAnimation>().DOPause();
            }
        }
        else
        {
            if (!TimeScaleManager.instance.pauseAnimAcc && timePaused)
            {
                timePaused = false;
                GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }
}
