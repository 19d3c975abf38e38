/*
 * Start sets powersurgeDmg to 0.25 and powersurgeHpAbove to 0.5 on CharStatsManager; OnDestroy
 * zeroes both.
 */
using UnityEngine;

public class PowersurgeTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Powersurge";
        CharStatsManager.instance.powersurgeDmg = 0.25f;
        CharStatsManager.instance.powersurgeHpAbove = 0.5f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.powersurgeDmg = 0f;
        CharStatsManager.instance.powersurgeHpAbove = 0f;
    }
}
