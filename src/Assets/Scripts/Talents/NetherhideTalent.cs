/*
 * Sets netherhideDef on CharStatsManager to 0.025 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class NetherhideTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Netherhide";
        CharStatsManager.instance.netherhideDef = 0.025f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.netherhideDef = 0f;
    }
}
