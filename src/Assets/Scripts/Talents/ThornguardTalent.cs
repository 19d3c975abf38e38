/*
 * Sets RelicManager's immuneSpike to true in Start and to false in OnDestroy.
 */
using UnityEngine;

public class ThornguardTalent : ComponentTalent
{
    void Start()
    {
        RelicManager.instance.immuneSpike = true;
        talentName = "Thornguard";
    }

    void OnDestroy()
    {
        RelicManager.instance.immuneSpike = false;
    }
}
