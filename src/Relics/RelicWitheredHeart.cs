using UnityEngine;

public class RelicWitheredHeart : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.noGreenSoul = true;
        RelicManager.instance.multiplyHp = 1.5f;
        RelicManager.instance.startMultiplyHp = 0.5f;
    }
}
