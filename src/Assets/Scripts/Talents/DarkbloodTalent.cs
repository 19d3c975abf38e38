// Token: 0x02000172 RID: 370
public class DarkbloodTalent : ComponentTalent
{
	// Token: 0x06000F58 RID: 3928 RVA: 0x0007CAC0 File Offset: 0x0007ACC0
	private void Start()
	{
		this.talentName = "Darkblood";
		CharStatsManager.instance.addHpChar = 25;
		HPManager.instance.AddFullHp(CharStatsManager.instance.addHpChar);
		HPManager.instance.RestoreHp(25f, false);
	}

	// Token: 0x06000F59 RID: 3929 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void OnDestroy()
	{
	}
}
