/*
 * Makes a breakable object blink with a dim tint at intervals and, when it is destroyed, places
 * the matching destruction object from LevelManager at its spot and shows it. Start sets a random
 * first delay, and FixedUpdate then walks a chain of DurationObj timers ("flashing",
 * "flashingOff1", "flashingOff2", "flashingOff") in which each ended timer starts the next one,
 * forming a loop. partType selects which LevelManager object appears on destroy.
 */
using UnityEngine;
using System;

public class BreakableObject : MonoBehaviour
{
    public string partType;
    public DurationObj duration;
    // Start is called before the first frame update
    void Start()
    {
        duration = GetComponent<DurationObj>();
        // The random delay of 0 to 3 seconds means objects that start together blink out of step.
        duration.AddDuration("flashing", UnityEngine.Random.Range(0f, 3f));

        GetComponent<_2dxFX_ColorRGB>()._ColorR = 0.4f;
        GetComponent<_2dxFX_ColorRGB>()._ColorG = 0.4f;
        GetComponent<_2dxFX_ColorRGB>()._ColorB = 0.4f;
        // The tint effect starts off and is first enabled when "flashing" ends.
        GetComponent<_2dxFX_ColorRGB>().enabled = false;
        GetComponent<Enemy>().centerPoint = transform;
    }

    void FixedUpdate()
    {
        // The else-if chain handles at most one step per FixedUpdate. One cycle is tint 0.1 for
        // 0.03 s, then 0.2 for 0.03 s, then 0.1 for 0.03 s, then off for 1.5 s, so there is one
        // flash about every 1.59 s.
        if (duration.OnEnded("flashing"))
        {
            GetComponent<_2dxFX_ColorRGB>()._ColorR = 0.1f;
            GetComponent<_2dxFX_ColorRGB>()._ColorG = 0.1f;
            GetComponent<_2dxFX_ColorRGB>()._ColorB = 0.1f;
            GetComponent<_2dxFX_ColorRGB>().enabled = true;
            duration.AddDuration("flashingOff1", 0.03f);
        }
        else if (duration.OnEnded("flashingOff1"))
        {
            GetComponent<_2dxFX_ColorRGB>()._ColorR = 0.2f;
            GetComponent<_2dxFX_ColorRGB>()._ColorG = 0.2f;
            GetComponent<_2dxFX_ColorRGB>()._ColorB = 0.2f;
            duration.AddDuration("flashingOff2", 0.03f);
        }
        else if (duration.OnEnded("flashingOff2"))
        {
            GetComponent<_2dxFX_ColorRGB>()._ColorR = 0.1f;
            GetComponent<_2dxFX_ColorRGB>()._ColorG = 0.1f;
            GetComponent<_2dxFX_ColorRGB>()._ColorB = 0.1f;
            duration.AddDuration("flashingOff", 0.03f);
        }
        else if (duration.OnEnded("flashingOff"))
        {
            GetComponent<_2dxFX_ColorRGB>().enabled = false;
            duration.AddDuration("flashing", 1.5f);
        }
    }

    void OnDestroy()
    {
        // Only the values "Door", "Root" and "Pillar" match. Any other partType shows nothing.
        // Only x and y are copied, so the destruction object keeps its z value.
        if (LevelManager.instance.partDoorDest != null && partType == "Door")
        {
            LevelManager.instance.partDoorDest.transform.position = new Vector2(transform.position.x, transform.position.y);
            LevelManager.instance.partDoorDest.SetActive(true);
        }

        if (LevelManager.instance.partRootDest != null && partType == "Root")
        {
            LevelManager.instance.partRootDest.transform.position = new Vector2(transform.position.x, transform.position.y);
            LevelManager.instance.partRootDest.SetActive(true);
        }

        if (LevelManager.instance.partPillarDest != null && partType == "Pillar")
        {
            LevelManager.instance.partPillarDest.transform.position = new Vector2(transform.position.x, transform.position.y);
            LevelManager.instance.partPillarDest.SetActive(true);
        }
    }
}
