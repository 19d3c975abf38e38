/*
 * Sets valueNethergift on CharStatsManager to 0.1 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class NethergiftTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Nethergift";
        CharStatsManager.instance.valueNethergift = 0.1f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.valueNethergift = 0f;
    }
}
