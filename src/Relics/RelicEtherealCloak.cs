using UnityEngine;

public class RelicEtherealCloak : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.invisibleChar = true;
        RelicManager.instance.portalCostLife = 0.1f;
    }
}
