/*
 * Sets chanceNecropyre to 7 and percentNecropyre to 0.2 on CharStatsManager in Start, and zeroes
 * both in OnDestroy.
 */
using UnityEngine;

public class NecropyreTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.chanceNecropyre = 7;
        CharStatsManager.instance.percentNecropyre = 0.2f;
        talentName = "Necropyre";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.chanceNecropyre = 0;
        CharStatsManager.instance.percentNecropyre = 0f;
    }
}
