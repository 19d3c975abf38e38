/*
 * Adds 0.2 to bnsBaseDmg in Start and subtracts the same 0.2 in OnDestroy, so other contributions
 * to that sum stay intact.
 */
using UnityEngine;

public class FelforgeTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Felforge";
        CharStatsManager.instance.bnsBaseDmg += 0.2f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.bnsBaseDmg -= 0.2f;
    }
}
