/*
 * Start sets the Ragingsoul duration to 10 and percent to 0.5 and raises its flag; OnDestroy
 * lowers only the flag and leaves the duration and percent set.
 */
using UnityEngine;

public class RagingsoulTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Ragingsoul";
        CharStatsManager.instance.durTLRagingsoul = 10;
        CharStatsManager.instance.haveTLRagingsoul = true;
        CharStatsManager.instance.percentTLRagingsoul = 0.5f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveTLRagingsoul = false;
    }
}
