using UnityEngine;

public class RelicDoomSigil : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.setDmgHellbreak = 300;
        RelicManager.instance.hellbreakCostLife = 0.05f;
    }
}
