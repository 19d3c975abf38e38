/*
 * Raises the haveTLFellblade flag on CharStatsManager in Start and lowers it in OnDestroy.
 */
using UnityEngine;

public class FelbladeTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.haveTLFellblade = true;
        talentName = "Felblade";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveTLFellblade = false;
    }
}
