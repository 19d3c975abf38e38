/*
 * Sets chanceFatalburst on CharStatsManager to 20 in Start and back to 0 in OnDestroy.
 */
using UnityEngine;

public class FatalburstTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.chanceFatalburst = 20f;
        talentName = "Fatalburst";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.chanceFatalburst = 0f;
    }
}
