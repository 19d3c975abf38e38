/*
 * Sets a 0.1 HP bonus for power-ups and resets it to 0 on destroy.
 */
using UnityEngine;

public class DevourTalent : ComponentTalent
{
	private void Start()
	{
		CharStatsManager.instance.bnsHpGetPU = 0.1f;
		this.talentName = "Devour";
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.bnsHpGetPU = 0f;
	}
}
