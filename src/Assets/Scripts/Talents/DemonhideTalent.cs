/// <summary>
/// Adds 0.2 to damage reduction, stacking on the current value. Destroy resets it to 0.
/// </summary>
public class DemonhideTalent : ComponentTalent
{
	private void Start()
	{
		CharStatsManager.instance.reduceDmgTLDemonhide += 0.2f;
		this.talentName = "Demonhide";
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.reduceDmgTLDemonhide = 0f;
	}
}
