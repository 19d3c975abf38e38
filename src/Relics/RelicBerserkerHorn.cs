using UnityEngine;

public class RelicBerserkerHorn : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.killIncAttack = true;
        RelicManager.instance.decreaseDamage = 0.25f;
    }
}
