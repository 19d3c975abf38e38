/*
 * Keeps the Bloodwrath flag on in the character stats until the component is destroyed.
 */
using UnityEngine;

public class BloodwrathTalent : ComponentTalent
{
	private void Start()
	{
		CharStatsManager.instance.haveTLBloodwrath = true;
		this.talentName = "Bloodwrath";
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLBloodwrath = false;
	}
}
