using UnityEngine;

public class RelicIronAnchor : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.dashActive = false;
        RelicManager.instance.immuneSpike = true;
    }
}
