using UnityEngine;

// Token: 0x02000178 RID: 376
public class DeathcrisisTalent : ComponentTalent
{
	// Token: 0x06000F67 RID: 3943 RVA: 0x0007CBAE File Offset: 0x0007ADAE
	private void Start()
	{
		this.talentName = "Deathcrisis";
		CharStatsManager.instance.chanceDeathcrisis = 10;
		CharStatsManager.instance.limitDeathcrisis = 0.2f;
	}

	// Token: 0x06000F68 RID: 3944 RVA: 0x0000F450 File Offset: 0x0000D650
	private void OnDestroy()
	{
		CharStatsManager.instance.chanceDeathcrisis = 0;
		CharStatsManager.instance.limitDeathcrisis = 0f;
	}
}
