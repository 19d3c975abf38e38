/*
 * Raises haveNetherblaze on CharStatsManager in Start and lowers it in OnDestroy.
 */
using UnityEngine;

public class NetherblazeTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Netherblaze";
        CharStatsManager.instance.haveNetherblaze = true;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveNetherblaze = false;
    }
}
