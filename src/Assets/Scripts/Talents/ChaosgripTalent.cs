/*
 * Turns Chaosgrip on with a 1.3 spawn multiplier. On destroy the flag goes off and the multiplier
 * returns to 1.
 */
using UnityEngine;

public class ChaosgripTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Chaosgrip";
		CharStatsManager.instance.haveTLChaosgrip = true;
		CharStatsManager.instance.increaseSpawnChaosGrip = 1.3f;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLChaosgrip = false;
		CharStatsManager.instance.increaseSpawnChaosGrip = 1f;
	}
}
