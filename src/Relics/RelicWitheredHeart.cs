using UnityEngine;

public class RelicWitheredHeart : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.noGreenSoul = true;
        RelicManager.instance.hellbreakHeal = 0.1f;
    }
}
