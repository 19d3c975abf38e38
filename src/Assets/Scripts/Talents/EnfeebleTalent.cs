/*
 * Sets decBossMiniHp to 0.25; destroying the component leaves it set.
 */
using UnityEngine;

public class EnfeebleTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Enfeeble";
		CharStatsManager.instance.decBossMiniHp = 0.25f;
	}

	private void OnDestroy()
	{
	}
}
