using UnityEngine;

// Token: 0x0200018A RID: 394
public class DevourTalent : ComponentTalent
{
	// Token: 0x06000F94 RID: 3988 RVA: 0x0007CE1D File Offset: 0x0007B01D
	private void Start()
	{
		CharStatsManager.instance.bnsHpGetPU = 0.1f;
		this.talentName = "Devour";
	}

	// Token: 0x06000F95 RID: 3989 RVA: 0x0000FA2A File Offset: 0x0000DC2A
	private void OnDestroy()
	{
		CharStatsManager.instance.bnsHpGetPU = 0f;
	}
}
