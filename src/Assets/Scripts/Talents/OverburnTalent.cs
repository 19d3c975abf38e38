/*
 * Start sets dmgBnsTLOverburn to 0.5 and durTLOverburn to 20 on CharStatsManager; OnDestroy zeroes
 * both.
 */
using UnityEngine;

public class OverburnTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Overburn";
        CharStatsManager.instance.dmgBnsTLOverburn = 0.5f;
        CharStatsManager.instance.durTLOverburn = 20;
    }

    void OnDestroy()
    {
        CharStatsManager.instance.durTLOverburn = 0;
        CharStatsManager.instance.dmgBnsTLOverburn = 0f;
    }
}
