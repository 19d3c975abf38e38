/*
 * Keeps the stage's dust and smoke particle objects at the camera's height, and pauses or resumes
 * them following TimeScaleManager's pauseParticleDust flag.
 */
using UnityEngine;
using DG.Tweening;

public class StageEffect : MonoBehaviour
{
    public GameObject partDebu1;
    public GameObject partDebu2;
    public GameObject partAsap;

    public bool pausePartDebuAsap = false;

    void Awake()
    {

    }

    void Start()
    {
        // With the dust setting off, all three are destroyed at start.
        if (!GlobalCfg.instance.dustParticle)
        {
            Destroy(partAsap);
            Destroy(partDebu1);
            Destroy(partDebu2);
        }
    }

    void FixedUpdate()
    {
        if (GlobalCfg.instance.resetDust)
        {
            GlobalCfg.instance.resetDust = false;
        }

        if (GlobalCfg.instance.dustParticle)
        {
            // Only y follows the camera; each object keeps its own x.
            partDebu1.transform.position = new Vector2(partDebu1.transform.position.x, CamObject.instance.transform.position.y);
            partDebu2.transform.position = new Vector2(partDebu2.transform.position.x, CamObject.instance.transform.position.y);
            partAsap.transform.position = new Vector2(partAsap.transform.position.x, CamObject.instance.transform.position.y);
        }

        if (TimeScaleManager.instance != null)
        {
            if (TimeScaleManager.instance.pauseParticleDust)
            {
                // pausePartDebuAsap records the state already applied, so Pause and Play run once
                // per change instead of every step.
                if (!pausePartDebuAsap)
                {
                    // Only partAsap is checked; once destroyed it compares equal to null, which
                    // skips all three.
                    if (partAsap != null)
                    {
                        partAsap.GetComponent<ParticleSystem>().Pause();
                        partDebu1.GetComponent<ParticleSystem>().Pause();
                        partDebu2.GetComponent<ParticleSystem>().Pause();
                        pausePartDebuAsap = true;
                    }
                }
            }
            else
            {
                if (!TimeScaleManager.instance.pauseParticleDust && pausePartDebuAsap)
                {
                    if (partAsap != null)
                    {
                        partAsap.GetComponent<ParticleSystem>().Play();
                        partDebu1.GetComponent<ParticleSystem>().Play();
                        partDebu2.GetComponent<ParticleSystem>().Play();
                        pausePartDebuAsap = false;
                    }
                }
            }
        }
    }
}
