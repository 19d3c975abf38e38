/*
 * Sets a 0.25 bonus, a duration of 5 and the Deathmonger flag. Destroy clears only the flag.
 */
using UnityEngine;

public class DeathmongerTalent : ComponentTalent
{
	private void Start()
	{
		CharStatsManager.instance.bnsTLDeathmonger = 0.25f;
		CharStatsManager.instance.durTLDeathmonger = 5;
		CharStatsManager.instance.haveTLDeathmonger = true;
		this.talentName = "Deathmonger";
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLDeathmonger = false;
	}
}
