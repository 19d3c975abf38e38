using UnityEngine;

public class RelicSoulUrn : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.startSoul = 100;
        RelicManager.instance.multiplySoul = 1.5f;
    }
}
