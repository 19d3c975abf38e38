/*
 * Sets decDmgHarmless on CharStatsManager to 0.5 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class HarmlessTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Harmless";
        CharStatsManager.instance.decDmgHarmless = 0.5f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.decDmgHarmless = 0f;
    }
}
