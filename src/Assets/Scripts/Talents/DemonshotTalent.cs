/// <summary>
/// Sets a 0.12 range increase while attached and resets it to 0 on destroy.
/// </summary>
public class DemonshotTalent : ComponentTalent
{
	private void Start()
	{
		CharStatsManager.instance.increaseRange = 0.12f;
		this.talentName = "Demonshot";
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.increaseRange = 0f;
	}
}
