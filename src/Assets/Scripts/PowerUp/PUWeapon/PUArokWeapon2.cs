/*
 * Switches WeaponManager to weapon type 2 once, when the component starts.
 */
using UnityEngine;

public class PUArokWeapon2 : MonoBehaviour
{
    void Start()
    {
        WeaponManager.instance.weaponType = 2;
    }
}
