using UnityEngine;

// a reward card of the gacha screen
public class CardGacha : MonoBehaviour
{
    public int idx;
    public int idxReward;
    public int rewardValue;
    public int targetRandomPos;
    public string rewardType;
    public GameObject item;
    public GameObject itemTalent;
    public GameObject textValue;
    public GameObject textDesc;
    public GameObject doorLeft;
    public GameObject doorRight;
}
