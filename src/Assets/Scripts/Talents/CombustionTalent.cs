/*
 * Turns the Combustion flag on; destroying the component leaves it set.
 */
using UnityEngine;

public class CombustionTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Combustion";
		CharStatsManager.instance.haveTLCombustion = true;
	}

	private void OnDestroy()
	{
	}
}
