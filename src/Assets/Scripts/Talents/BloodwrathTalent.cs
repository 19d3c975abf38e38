using UnityEngine;

// Token: 0x02000165 RID: 357
public class BloodwrathTalent : ComponentTalent
{
	// Token: 0x06000F3A RID: 3898 RVA: 0x0007C829 File Offset: 0x0007AA29
	private void Start()
	{
		CharStatsManager.instance.haveTLBloodwrath = true;
		this.talentName = "Bloodwrath";
	}

	// Token: 0x06000F3B RID: 3899 RVA: 0x0000EFFE File Offset: 0x0000D1FE
	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLBloodwrath = false;
	}
}
