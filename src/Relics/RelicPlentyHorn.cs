using UnityEngine;

public class RelicPlentyHorn : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.addPU = 2;
        RelicManager.instance.addEnemyPU = true;
    }
}
