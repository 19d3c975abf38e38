using UnityEngine;

// Token: 0x02000168 RID: 360
public class ChaosbombTalent : ComponentTalent
{
	// Token: 0x06000F41 RID: 3905 RVA: 0x0007C8AC File Offset: 0x0007AAAC
	private void Start()
	{
		this.talentName = "Chaosbomb";
		CharStatsManager.instance.haveTLChaosbomb = true;
	}

	// Token: 0x06000F42 RID: 3906 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void OnDestroy()
	{
	}
}
