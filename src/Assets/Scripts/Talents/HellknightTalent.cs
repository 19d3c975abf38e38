/*
 * Start adds 0.1 to reduceDmgTLDemonhide, sets addHpChar to 20, raises full HP by that amount and
 * then restores 20 HP; OnDestroy does nothing.
 */
using UnityEngine;

public class HellknightTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Hellknight";
        CharStatsManager.instance.reduceDmgTLDemonhide += 0.1f;

        CharStatsManager.instance.addHpChar = 20;
        HPManager.instance.AddFullHp(CharStatsManager.instance.addHpChar);
        HPManager.instance.RestoreHp(20f, false);
    }

    void OnDestroy()
    {
    }
}
