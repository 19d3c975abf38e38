/*
 * Raises GlobalCfg's bonusSoulSecret in Start and sets it back to 150 in OnDestroy.
 */
using UnityEngine;

public class SoultradeTalent : ComponentTalent
{
    void Start()
    {
        talentName = "Soultrade";
        // 150 + FloorToInt(150 × 1.75) = 150 + FloorToInt(262.5) = 150 + 262 = 412.
        GlobalCfg.instance.bonusSoulSecret = 150 + Mathf.FloorToInt(150 * ((75f / 100) + 1f));
    }

    void OnDestroy()
    {
        GlobalCfg.instance.bonusSoulSecret = 150;
    }
}
