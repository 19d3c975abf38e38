/*
 * Sets addTotalEnemyPU to 1 and addChanceBigRedsoul to 7 on CharStatsManager in Start, and zeroes
 * both in OnDestroy.
 */
using UnityEngine;

public class FortunemakerTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.addTotalEnemyPU = 1;
        CharStatsManager.instance.addChanceBigRedsoul = 7;
        talentName = "Fortunemaker";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.addTotalEnemyPU = 0;
        CharStatsManager.instance.addChanceBigRedsoul = 0;
    }
}
