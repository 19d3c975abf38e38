/*
 * Start sets chanceRestoreWeapon to 50 and restoreWeapon to 8 on CharStatsManager; OnDestroy
 * zeroes both.
 */
using UnityEngine;

public class VilehandTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.chanceRestoreWeapon = 50f;
        CharStatsManager.instance.restoreWeapon = 8;
        talentName = "Vilehand";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.chanceRestoreWeapon = 0f;
        CharStatsManager.instance.restoreWeapon = 0;
    }
}
