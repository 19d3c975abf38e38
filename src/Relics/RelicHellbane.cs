using UnityEngine;

public class RelicHellbane : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.relicDamage = 5;
        RelicManager.instance.increaseDamageTaken = 0.25f;
    }
}
