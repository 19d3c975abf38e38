/*
 * Turns the Deathshock flag on; destroying the component leaves it set.
 */
using UnityEngine;

public class DeathshockTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Deathshock";
		CharStatsManager.instance.haveTLDeathshock = true;
	}

	private void OnDestroy()
	{
	}
}
