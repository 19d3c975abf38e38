/*
 * Sets Grimhand's duration to 20, soul value to 100 and attack increase to 0.5 on CharStatsManager
 * in Start, and zeroes all three in OnDestroy.
 */
using UnityEngine;

public class GrimhandTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Grimhand";
        CharStatsManager.instance.durGrimhand = 20;
        CharStatsManager.instance.grimhandTalentSoul = 100;
        CharStatsManager.instance.incAtkGrimhand = 0.5f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.durGrimhand = 0;
        CharStatsManager.instance.grimhandTalentSoul = 0;
        CharStatsManager.instance.incAtkGrimhand = 0f;
    }
}
