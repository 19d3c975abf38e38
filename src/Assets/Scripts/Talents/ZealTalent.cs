/*
 * Start sets bnsPercentHpTLZeal to 0.02 and everyHitTLZeal to 12 on CharStatsManager; OnDestroy
 * zeroes both.
 */
using UnityEngine;

public class ZealTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Zeal";
        CharStatsManager.instance.bnsPercentHpTLZeal = 0.02f;
        CharStatsManager.instance.everyHitTLZeal = 12;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.bnsPercentHpTLZeal = 0f;
        CharStatsManager.instance.everyHitTLZeal = 0;
    }
}
