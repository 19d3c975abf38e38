/*
 * Writes Devourclaw's values (10 and 0.01) into the character stats while attached, and zeroes
 * them on destroy.
 */
using UnityEngine;

public class DevourclawTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Devourclaw";
		CharStatsManager.instance.devourclawHellbreak = 10;
		CharStatsManager.instance.devourclawHp = 0.01f;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.devourclawHellbreak = 0;
		CharStatsManager.instance.devourclawHp = 0f;
	}
}
