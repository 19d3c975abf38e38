/*
 * Start sets everyEnemyTLSoulstrike to 3 and increaseSpawnSoulstrike to 1.5; OnDestroy sets them
 * to 0 and 1.
 */
using UnityEngine;

public class SoulstrikeTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Soulstrike";
        CharStatsManager.instance.everyEnemyTLSoulstrike = 3;
        // 50 / 100 + 1 gives a 1.5 multiplier.
        CharStatsManager.instance.increaseSpawnSoulstrike = (50f / 100) + 1f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.everyEnemyTLSoulstrike = 0;
        CharStatsManager.instance.increaseSpawnSoulstrike = 1f;
    }
}
