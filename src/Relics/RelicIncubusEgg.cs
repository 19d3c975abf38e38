using UnityEngine;

public class RelicIncubusEgg : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.compActive = true;
        RelicManager.instance.subtractSoul = true;
    }
}
