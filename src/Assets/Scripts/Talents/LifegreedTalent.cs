/*
 * Start sets SoulManager's chanceMiniHealth and chanceBigHealth to 14 and 6; OnDestroy sets them
 * to 8 and 2.
 */
using UnityEngine;

public class LifegreedTalent : ComponentTalent
{
    void Start()
    {
        SoulManager.instance.chanceMiniHealth = 14;
        SoulManager.instance.chanceBigHealth = 6;
        talentName = "Lifegreed";
    }

    void OnDestroy()
    {
        SoulManager.instance.chanceMiniHealth = 8;
        SoulManager.instance.chanceBigHealth = 2;
    }
}
