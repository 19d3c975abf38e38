using UnityEngine;

// Token: 0x0200017F RID: 383
public class DeathmongerTalent : ComponentTalent
{
	// Token: 0x06000F79 RID: 3961 RVA: 0x0007CC62 File Offset: 0x0007AE62
	private void Start()
	{
		CharStatsManager.instance.bnsTLDeathmonger = 0.25f;
		CharStatsManager.instance.durTLDeathmonger = 5;
		CharStatsManager.instance.haveTLDeathmonger = true;
		this.talentName = "Deathmonger";
	}

	// Token: 0x06000F7A RID: 3962 RVA: 0x0000F78B File Offset: 0x0000D98B
	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLDeathmonger = false;
	}
}
