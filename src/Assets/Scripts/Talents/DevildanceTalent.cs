using UnityEngine;

// Token: 0x02000186 RID: 390
public class DevildanceTalent : ComponentTalent
{
	// Token: 0x06000F8B RID: 3979 RVA: 0x0007CD68 File Offset: 0x0007AF68
	private void Start()
	{
		this.talentName = "Devildance";
	}

	// Token: 0x06000F8C RID: 3980 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void OnDestroy()
	{
	}
}
