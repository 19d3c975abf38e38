/*
 * Start raises haveTLFallenblood and sets percentageFallenblood to 10 and percentValueFallenblood
 * to 0.75 on CharStatsManager; OnDestroy lowers the flag and zeroes both numbers.
 */
using UnityEngine;

public class FallenbloodTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Fallenblood";
        CharStatsManager.instance.haveTLFallenblood = true;
        CharStatsManager.instance.percentageFallenblood = 10;
        CharStatsManager.instance.percentValueFallenblood = 0.75f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveTLFallenblood = false;
        CharStatsManager.instance.percentageFallenblood = 0;
        CharStatsManager.instance.percentValueFallenblood = 0f;
    }
}
