/*
 * Only sets the talent name; this component changes no stats.
 */
using UnityEngine;

public class DevildanceTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Devildance";
	}

	private void OnDestroy()
	{
	}
}
