/*
 * Start raises haveTLNethermaster and sets bnsDmgNethermaster to 0.05 on CharStatsManager;
 * OnDestroy lowers the flag and zeroes the bonus.
 */
using UnityEngine;

public class NethermasterTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Nethermaster";
        CharStatsManager.instance.haveTLNethermaster = true;
        CharStatsManager.instance.bnsDmgNethermaster = 0.05f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveTLNethermaster = false;
        CharStatsManager.instance.bnsDmgNethermaster = 0f;
    }
}
