/*
 * Sets multiplyMiniBossSoul to 1.5 in Start and returns it to 1 in OnDestroy.
 */
using UnityEngine;

public class SoulsplitterTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.multiplyMiniBossSoul = 1.50f;
        talentName = "Soulsplitter";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.multiplyMiniBossSoul = 1f;
    }
}
