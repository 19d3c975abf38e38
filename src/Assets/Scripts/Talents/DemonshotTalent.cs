// Token: 0x02000185 RID: 389
public class DemonshotTalent : ComponentTalent
{
	// Token: 0x06000F88 RID: 3976 RVA: 0x0007CD40 File Offset: 0x0007AF40
	private void Start()
	{
		CharStatsManager.instance.increaseRange = 0.12f;
		this.talentName = "Demonshot";
	}

	// Token: 0x06000F89 RID: 3977 RVA: 0x0000F94B File Offset: 0x0000DB4B
	private void OnDestroy()
	{
		CharStatsManager.instance.increaseRange = 0f;
	}
}
