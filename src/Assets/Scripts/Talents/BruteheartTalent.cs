using UnityEngine;

/// <summary>
/// Sets the Bruteheart multiplier to 2. For hero 1 it doubles damageCombo3 once at start, so 10
/// becomes 20. Destroy resets the multiplier to 1.
/// </summary>
public class BruteheartTalent : ComponentTalent
{
	private void Start()
	{
		CharStatsManager.instance.dmgBruteheart = 2f;
		if (GlobalCfg.instance.heroSelected == 1)
		{
			DamageManager.instance.damageCombo3 *= CharStatsManager.instance.dmgBruteheart;
		}
		this.talentName = "Bruteheart";
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.dmgBruteheart = 1f;
	}
}
