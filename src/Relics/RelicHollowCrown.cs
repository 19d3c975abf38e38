using UnityEngine;

public class RelicHollowCrown : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.enemyLessHP = 0.2f;
        RelicManager.instance.noBlight = true;
    }
}
