/*
 * Start raises haveTLPainbringer and sets durPainbringer to 20 and valuePainbringer to 0.5;
 * OnDestroy lowers the flag and zeroes the duration, while valuePainbringer stays at 0.5.
 */
using UnityEngine;

public class PainbringerTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Painbringer";
        CharStatsManager.instance.haveTLPainbringer = true;
        CharStatsManager.instance.durPainbringer = 20;
        CharStatsManager.instance.valuePainbringer = 0.5f;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.haveTLPainbringer = false;
        CharStatsManager.instance.durPainbringer = 0;
        CharStatsManager.instance.valuePainbringer = 0.5f;
    }
}
