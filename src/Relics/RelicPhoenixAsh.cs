using UnityEngine;

public class RelicPhoenixAsh : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.revive = 0.5f;
        RelicManager.instance.levelIncLife = true;
    }
}
