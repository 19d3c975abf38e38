using UnityEngine;

public class RelicBareFang : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.noArtifact = true;
        RelicManager.instance.chanceDoubleDmg = 25;
    }
}
