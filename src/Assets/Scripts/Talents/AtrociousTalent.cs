/*
 * Sets a 100-soul step; SoulManager adds 0.01 to atrociousDmg at each step. Both values are zeroed
 * on destroy.
 */
using UnityEngine;

public class AtrociousTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Atrocious";
		CharStatsManager.instance.atrociousSoul = 100;
		CharStatsManager.instance.atrociousDmg = 0.02f;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.atrociousSoul = 0;
		CharStatsManager.instance.atrociousDmg = 0f;
	}
}
