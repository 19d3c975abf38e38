using UnityEngine;

public class RelicGluttonMaw : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.killIncMaxLife = true;
        RelicManager.instance.hpDecreaseby1 = true;
    }
}
