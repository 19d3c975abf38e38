using UnityEngine;

public class RelicTitanBane : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.hpBossDecreasePercent = 0.75f;
        RelicManager.instance.increaseDamageBoss = 0.5f;
    }
}
