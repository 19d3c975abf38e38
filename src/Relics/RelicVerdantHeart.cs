using UnityEngine;

public class RelicVerdantHeart : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.addChanceGreenSoul = 10;
        RelicManager.instance.longerChanceGreenSoul = -20;
    }
}
