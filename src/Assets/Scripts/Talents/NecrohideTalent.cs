/*
 * Start sets necrohideReduceDmg and necrohideHpBelow to 0.5 each; OnDestroy leaves them unchanged.
 */
using UnityEngine;

public class NecrohideTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Necrohide";
        CharStatsManager.instance.necrohideReduceDmg = 0.5f;
        CharStatsManager.instance.necrohideHpBelow = 0.5f;
    }

    void OnDestroy()
    {
    }
}
