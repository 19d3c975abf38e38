/*
 * Sets philantropicValue on CharStatsManager to 0.025 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class PhilantropicTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Philantropic";
        CharStatsManager.instance.philantropicValue = 0.025f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.philantropicValue = 0f;
    }
}
