using UnityEngine;

/// <summary>
/// Turns the Chaosbomb flag on; destroying the component leaves it set.
/// </summary>
public class ChaosbombTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Chaosbomb";
		CharStatsManager.instance.haveTLChaosbomb = true;
	}

	private void OnDestroy()
	{
	}
}
