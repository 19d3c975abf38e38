using UnityEngine;

public class RelicSealedGate : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.noPortal = true;
        RelicManager.instance.noPortalShop = true;
    }
}
