/*
 * Keeps the Darkgreed flag on in the character stats until the component is destroyed.
 */
using UnityEngine;

public class DarkgreedTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Darkgreed";
		CharStatsManager.instance.haveTLDarkgreed = true;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLDarkgreed = false;
	}
}
