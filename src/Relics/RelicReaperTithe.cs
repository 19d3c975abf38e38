using UnityEngine;

public class RelicReaperTithe : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.killIncLife = true;
        RelicManager.instance.disableHeal = true;
    }
}
