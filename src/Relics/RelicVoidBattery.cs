using UnityEngine;

public class RelicVoidBattery : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.artifactWeaponDamage = true;
        RelicManager.instance.reduceDmgHellbreak = 0.5f;
    }
}
