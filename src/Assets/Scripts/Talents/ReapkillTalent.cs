/*
 * Start sets a Reapkill enemy limit of 4, a duration of 7 and a 0.04 HP-percent bonus on
 * CharStatsManager; OnDestroy zeroes all four Reapkill fields.
 */
using UnityEngine;

public class ReapkillTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Reapkill";
        CharStatsManager.instance.limitEnemyTLReapkill = 4;
        CharStatsManager.instance.durTLReapkill = 7;
        CharStatsManager.instance.bnsPercentHpTLReapkill = 0.04f;
        // The enemy counter restarts at zero each time this talent starts.
        CharStatsManager.instance.ctrEnemyTLReapkill = 0;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.limitEnemyTLReapkill = 0;
        CharStatsManager.instance.durTLReapkill = 0;
        CharStatsManager.instance.bnsPercentHpTLReapkill = 0f;
        CharStatsManager.instance.ctrEnemyTLReapkill = 0;
    }
}
