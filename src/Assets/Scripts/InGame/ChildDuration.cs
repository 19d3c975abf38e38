/*
 * Holds one named, serializable countdown. The constructor stores its length but leaves it stopped
 * and paused, and StartDuration unpauses it and sets timeStamp to Time.time plus initDuration.
 */
using UnityEngine;

[System.Serializable]
public class ChildDurationObj
{

    public string nameDuration;
    public bool running;
    public int running2;

    public bool pause;
    public float initDuration;
    public float timeDuration;
    public float timeStamp;

    public ChildDurationObj(string newName, float newDurationBySecond )
    {
        this.nameDuration = newName;
        this.initDuration = newDurationBySecond;
        this.timeDuration = newDurationBySecond;

        this.running = false;
        this.running2 = -1;
        this.pause = true;
    }

    public bool IsDurationRunning()
    {
        return this.running;
    }

    /// <summary>
    /// Resets the length and timeStamp but not running or pause, so a stopped duration stays
    /// stopped until StartDuration is called.
    /// </summary>
    public void InitDuration(float newDurationBySecond)
    {
        this.initDuration = newDurationBySecond;
        this.timeDuration = newDurationBySecond;
        this.timeStamp = Time.time + this.initDuration;
    }

    public void StartDuration()
    {
        this.pause = false;
        this.timeStamp = Time.time + this.initDuration;
        this.running = true;
        this.running2 = 0;
    }

}
