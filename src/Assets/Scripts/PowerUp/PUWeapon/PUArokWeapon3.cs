/*
 * Switches WeaponManager to weapon type 3 once, when the component starts.
 */
using UnityEngine;

public class PUArokWeapon3 : MonoBehaviour
{
    void Start()
    {
        WeaponManager.instance.weaponType = 3;
    }
}
