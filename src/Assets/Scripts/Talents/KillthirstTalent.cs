/*
 * Raises haveTLKillthirst on CharStatsManager in Start and lowers it in OnDestroy.
 */
using UnityEngine;

public class KillthirstTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.haveTLKillthirst = true;
        talentName = "Killthirst";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveTLKillthirst = false;
    }
}
