/*
 * Start sets redemptionHpBelow to 0.5 and redemptionRestore to 0.15; OnDestroy changes nothing.
 */
using UnityEngine;

public class RedemptionTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Redemption";
        CharStatsManager.instance.redemptionHpBelow = 0.5f;
        CharStatsManager.instance.redemptionRestore = 0.15f;
    }

    void OnDestroy()
    {
    }
}
