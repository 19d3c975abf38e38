/*
 * Sets durationFlashing on CharStatsManager to 4 in Start and to 3 in OnDestroy.
 */
using UnityEngine;

public class WraithlordTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.durationFlashing = 4;
        talentName = "Wraithlord";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.durationFlashing = 3;
    }
}
