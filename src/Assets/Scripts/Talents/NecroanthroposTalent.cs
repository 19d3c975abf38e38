/*
 * Gives CharStatsManager a revivePercent of 0.35 in Start and zeroes it in OnDestroy.
 */
using UnityEngine;

public class NecroanthroposTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Necroanthropos";
        // A nonzero revivePercent that is already set is kept rather than overwritten with 0.35.
        if (CharStatsManager.instance.revivePercent == 0)
        {
            CharStatsManager.instance.revivePercent = 0.35f;
        }
    }

    void OnDestroy()
    {
        CharStatsManager.instance.revivePercent = 0f;
    }
}
