using UnityEngine;

public class RelicVeiledEye : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.hideTalent = true;
        RelicManager.instance.discountTalent = 0.3f;
    }
}
