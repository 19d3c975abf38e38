using UnityEngine;

public class RelicWardingClaw : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.attackBullet = true;
        RelicManager.instance.bulletEnemySlower = 0.3f;
    }
}
