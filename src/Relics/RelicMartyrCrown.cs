using UnityEngine;

public class RelicMartyrCrown : MonoBehaviour
{
    void Awake(){
        RelicManager.instance.freeTalent = true;
        RelicManager.instance.upgradeTalentDecLife = true;
    }
}
