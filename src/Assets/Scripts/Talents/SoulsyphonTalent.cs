/*
 * Sets valueSoulsyphon on CharStatsManager to 0.1 in Start and to 0 in OnDestroy.
 */
using UnityEngine;

public class SoulsyphonTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Soulsyphon";
        CharStatsManager.instance.valueSoulsyphon = 0.1f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.valueSoulsyphon = 0f;
    }
}
