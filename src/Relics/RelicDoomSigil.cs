using UnityEngine;

public class RelicDoomSigil : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.setDmgHellbreak = 300;
        RelicManager.instance.hellbreakHeal = 0.1f;
    }
}
