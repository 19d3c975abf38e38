using UnityEngine;

public class RelicThunderstep : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.dashDamageActive = true;
        RelicManager.instance.addComboDuration = 2f;
    }
}
