using UnityEngine;

// Token: 0x02000181 RID: 385
public class DeathshockTalent : ComponentTalent
{
	// Token: 0x06000F7E RID: 3966 RVA: 0x0007CCC0 File Offset: 0x0007AEC0
	private void Start()
	{
		this.talentName = "Deathshock";
		CharStatsManager.instance.haveTLDeathshock = true;
	}

	// Token: 0x06000F7F RID: 3967 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void OnDestroy()
	{
	}
}
