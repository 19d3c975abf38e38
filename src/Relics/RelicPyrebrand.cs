using UnityEngine;

public class RelicPyrebrand : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.defaultWeapon = 2;
        RelicManager.instance.multiplyCapacityWeapon = 1.5f;
    }
}
