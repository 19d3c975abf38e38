/*
 * Start stores 10 in magnetRadTLSoulCatcher and widens magnetRadiusChar by it; OnDestroy subtracts
 * that field again.
 */
using UnityEngine;

public class SoulcatcherTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.magnetRadTLSoulCatcher = 10f;
        CharStatsManager.instance.magnetRadiusChar += CharStatsManager.instance.magnetRadTLSoulCatcher;
        talentName = "Soulcatcher";
    }

    void OnDestroy()
    {
        // This subtracts whatever magnetRadTLSoulCatcher holds at this point, so the field must
        // still be 10 for exactly 10 to be removed.
        CharStatsManager.instance.magnetRadiusChar -= CharStatsManager.instance.magnetRadTLSoulCatcher;
    }
}
