/*
 * Runs an electric trap that switches between on and off on a fixed period after a start delay.
 * The delay is either a random whole number of seconds or a set value. Named timers in the
 * DurationObj component pace everything. "delay" starts the cycle, "toggle" flips the state, and
 * "toggleReady" plays a warning animation one second before the trap turns on. The sprite and box
 * collider are shown together with the on state, and the first two objectTrap entries mirror it
 * through their animators.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElectricTrap : MonoBehaviour
{
    /// <summary>
    /// When true, the configured delay is ignored and a random start offset is used instead.
    /// </summary>
    public bool rdmDelay = true;
    public float delay;
    /// <summary>
    /// Seconds between state flips. The ready warning fires one second earlier, so values below 1
    /// give it a negative time.
    /// </summary>
    public float durOnOff = 2;
    public bool isVisible;
    public List<GameObject> objectTrap = new List<GameObject>();
    public DurationObj duration;
    // Start is called before the first frame update
    void Start()
    {
        // A zero delay is raised to 0.1 seconds before it is used.
        if (delay == 0)
        {
            delay = 0.1f;
        }

        duration = GetComponent<DurationObj>();
        if (rdmDelay)
        {
            // Integer Random.Range excludes the maximum, so the offset is 0, 1, 2 or 3 seconds.
            duration.AddDuration("delay", Random.Range(0, 4));
        }
        else duration.AddDuration("delay", delay);
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        // Only the first two objectTrap entries are driven, here and in every loop below.
        for (int i = 0; i < 2; i++)
        {
            objectTrap[i].GetComponent<Animator>().Play("Off");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (duration.OnEnded("delay"))
        {
            // Starts the first cycle. With durOnOff 2 and the delay ending at time d, Ready plays
            // at d+1, the trap turns on at d+2, off at d+4, Ready again at d+5 and on at d+6.
            duration.AddDuration("toggle", durOnOff);
            duration.AddDuration("toggleReady", durOnOff - 1);
        }

        if (duration.OnEnded("toggleReady"))
        {
            for (int i = 0; i < 2; i++)
            {
                objectTrap[i].GetComponent<Animator>().Play("Ready");
            }
        }
        if (duration.OnEnded("toggle"))
        {
            if (isVisible)
            {
                isVisible = false;
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<SpriteRenderer>().enabled = false;
                for (int i = 0; i < 2; i++)
                {
                    objectTrap[i].GetComponent<Animator>().Play("Off");
                }
                // The warning timer is re-armed only when turning off, so Ready precedes each on
                // phase but never an off phase.
                duration.AddDuration("toggleReady", durOnOff - 1);
            }
            else
            {
                // The spark sound plays only when the player is within 16 units, so distant traps
                // switch silently.
                if (Vector2.Distance(transform.position, CharManager.instance.transform.position) < 16)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("spark"));
                }

                isVisible = true;
                GetComponent<BoxCollider2D>().enabled = true;
                GetComponent<SpriteRenderer>().enabled = true;
                for (int i = 0; i < 2; i++)
                {
                    objectTrap[i].GetComponent<Animator>().Play("On");
                }
            }
            // Re-armed after every flip, so on and off phases each last durOnOff seconds.
            duration.AddDuration("toggle", durOnOff);
        }
    }
}
