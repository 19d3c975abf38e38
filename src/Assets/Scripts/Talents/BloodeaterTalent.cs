/*
 * With a step of 100, SoulManager restores 2% of full HP for every 100 souls gathered. Destroying
 * the component clears both values.
 */
using UnityEngine;

public class BloodeaterTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Bloodeater";
		CharStatsManager.instance.bloodEaterSoul = 100;
		CharStatsManager.instance.bloodEaterRestore = 0.02f;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.bloodEaterSoul = 0;
		CharStatsManager.instance.bloodEaterRestore = 0f;
	}
}
