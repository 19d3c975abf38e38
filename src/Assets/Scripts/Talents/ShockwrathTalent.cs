/*
 * Start raises haveTLShockwrath; OnDestroy leaves it raised.
 */
using UnityEngine;

public class ShockwrathTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Shockwrath";
        CharStatsManager.instance.haveTLShockwrath = true;
    }

    void OnDestroy()
    {
    }
}
