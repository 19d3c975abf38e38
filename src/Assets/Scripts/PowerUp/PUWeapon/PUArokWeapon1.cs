/*
 * Switches WeaponManager to weapon type 1 once, when the component starts.
 */
using UnityEngine;

public class PUArokWeapon1 : MonoBehaviour
{
    void Start()
    {
        WeaponManager.instance.weaponType = 1;
    }
}
