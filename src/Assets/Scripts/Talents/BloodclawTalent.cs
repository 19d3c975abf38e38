/*
 * Writes Bloodclaw's values (10 and 0.02) into the shared character stats while attached, and
 * zeroes them on destroy.
 */
using UnityEngine;

public class BloodclawTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Bloodclaw";
		CharStatsManager.instance.bloodClawHellbreak = 10;
		CharStatsManager.instance.bloodclawHp = 0.02f;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.bloodClawHellbreak = 0;
		CharStatsManager.instance.bloodclawHp = 0f;
	}
}
