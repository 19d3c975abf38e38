// Token: 0x02000184 RID: 388
public class DemonhideTalent : ComponentTalent
{
	// Token: 0x06000F85 RID: 3973 RVA: 0x0007CD18 File Offset: 0x0007AF18
	private void Start()
	{
		CharStatsManager.instance.reduceDmgTLDemonhide += 0.2f;
		this.talentName = "Demonhide";
	}

	// Token: 0x06000F86 RID: 3974 RVA: 0x0000F8F9 File Offset: 0x0000DAF9
	private void OnDestroy()
	{
		CharStatsManager.instance.reduceDmgTLDemonhide = 0f;
	}
}
