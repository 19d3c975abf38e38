/*
 * Sets bnsDmgAllWeapon on CharStatsManager to 0.25 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class RelicmasterTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.bnsDmgAllWeapon = 0.25f;
        talentName = "Relicmaster";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.bnsDmgAllWeapon = 0f;
    }
}
