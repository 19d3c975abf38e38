/*
 * Sets a 10 chance and a 0.2 HP limit. SoulManager uses them to drop an extra mini green soul when
 * HP is low.
 */
using UnityEngine;

public class DeathcrisisTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Deathcrisis";
		CharStatsManager.instance.chanceDeathcrisis = 10;
		CharStatsManager.instance.limitDeathcrisis = 0.2f;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.chanceDeathcrisis = 0;
		CharStatsManager.instance.limitDeathcrisis = 0f;
	}
}
