/*
 * Sets multiplyDmgToBoss on CharStatsManager to 0.25 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class TitansbaneTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Titansbane";
        CharStatsManager.instance.multiplyDmgToBoss = 0.25f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.multiplyDmgToBoss = 0f;
    }
}
