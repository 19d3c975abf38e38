using UnityEngine;

// Token: 0x02000169 RID: 361
public class CombustionTalent : ComponentTalent
{
	// Token: 0x06000F43 RID: 3907 RVA: 0x0007C8C3 File Offset: 0x0007AAC3
	private void Start()
	{
		this.talentName = "Combustion";
		CharStatsManager.instance.haveTLCombustion = true;
	}

	// Token: 0x06000F44 RID: 3908 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void OnDestroy()
	{
	}
}
