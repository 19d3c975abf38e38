using UnityEngine;

public class RelicSkyTalon : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.addDmgFly = 1.5f;
        RelicManager.instance.multiplySpikeDmg = 2f;
    }
}
