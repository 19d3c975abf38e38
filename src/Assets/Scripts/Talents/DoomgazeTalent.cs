/*
 * Sets Doomgaze damage and time to 2 and starts its counter at 0. Destroy zeroes all three values.
 */
using UnityEngine;

public class DoomgazeTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Doomgaze";
		CharStatsManager.instance.dmgDoomgaze = 2;
		CharStatsManager.instance.timeDoomgaze = 2;
		CharStatsManager.instance.ctrTimeDoomgaze = 0;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.dmgDoomgaze = 0;
		CharStatsManager.instance.timeDoomgaze = 0;
		CharStatsManager.instance.ctrTimeDoomgaze = 0;
	}
}
