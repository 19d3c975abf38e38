/*
 * Start adds 1 to addAmmoWeapon, grows WeaponManager's maxAmmo by that multiple and adds ammo;
 * OnDestroy resets addAmmoWeapon to 0.
 */
using UnityEngine;

public class NethergainTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.addAmmoWeapon += 1;
        // With addAmmoWeapon at 1 and maxAmmo at 30, maxAmmo becomes 60; the next line then reads
        // the new 60 and adds 60 ammo.
        WeaponManager.instance.maxAmmo += Mathf.FloorToInt(WeaponManager.instance.maxAmmo * CharStatsManager.instance.addAmmoWeapon);
        WeaponManager.instance.AddAmmo(Mathf.FloorToInt(WeaponManager.instance.maxAmmo * CharStatsManager.instance.addAmmoWeapon));
        talentName = "Nethergain";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.addAmmoWeapon = 0f;
    }
}
