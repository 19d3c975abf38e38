/*
 * Sets bnsDmgHauntergaze on CharStatsManager to 0.12 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class HauntergazeTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.bnsDmgHauntergaze = 0.12f;
        talentName = "Hauntergaze";
    }

    void OnDestroy()
    {
        CharStatsManager.instance.bnsDmgHauntergaze = 0f;
    }
}
