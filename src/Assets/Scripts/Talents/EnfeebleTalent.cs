using UnityEngine;

// Token: 0x0200018E RID: 398
public class EnfeebleTalent : ComponentTalent
{
	// Token: 0x06000F9E RID: 3998 RVA: 0x0007CE83 File Offset: 0x0007B083
	private void Start()
	{
		this.talentName = "Enfeeble";
		CharStatsManager.instance.decBossMiniHp = 0.25f;
	}

	// Token: 0x06000F9F RID: 3999 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void OnDestroy()
	{
	}
}
