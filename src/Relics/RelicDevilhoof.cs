using UnityEngine;

public class RelicDevilhoof : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.addSpeed = 1f;
        RelicManager.instance.addJumpStr = 2f;
    }
}
