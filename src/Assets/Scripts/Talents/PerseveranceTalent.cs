/*
 * Start sets addHpChar to 10, raises full HP by that amount and then restores 10 HP; OnDestroy
 * does nothing.
 */
using UnityEngine;

public class PerseveranceTalent : ComponentTalent
{
    void Start()
    {
        CharStatsManager.instance.addHpChar = 10;
        talentName = "Perseverance";
        HPManager.instance.AddFullHp(CharStatsManager.instance.addHpChar);
        HPManager.instance.RestoreHp(10f, false);
    }

    void OnDestroy()
    {
    }
}
