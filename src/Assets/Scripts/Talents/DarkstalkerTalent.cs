/*
 * Turns wall sliding off and turns on attacking through hellbreak while attached; destroy reverts
 * both.
 */
using UnityEngine;

public class DarkstalkerTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Darkstalker";
		CharStatsManager.instance.noWallSlide = true;
		CharStatsManager.instance.attackHellbreak = true;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.noWallSlide = false;
		CharStatsManager.instance.attackHellbreak = false;
	}
}
