using UnityEngine;
using UnityEngine.UI;

// the relic prefab's component on the relic screen
public class RelicIcon : MonoBehaviour
{
    public int price;
    public int uidRelic;
    public int idx;
    public int pos;
    public string relicName;
    public Image equip;
}
