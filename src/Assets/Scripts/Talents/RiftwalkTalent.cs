/*
 * Raises haveTLRiftwalk on CharStatsManager in Start and lowers it in OnDestroy.
 */
using UnityEngine;

public class RiftwalkTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.haveTLRiftwalk = true;
        talentName = "Riftwalk";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveTLRiftwalk = false;
    }
}
