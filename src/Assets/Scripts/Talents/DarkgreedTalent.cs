using UnityEngine;

// Token: 0x02000174 RID: 372
public class DarkgreedTalent : ComponentTalent
{
	// Token: 0x06000F5C RID: 3932 RVA: 0x0007CB21 File Offset: 0x0007AD21
	private void Start()
	{
		this.talentName = "Darkgreed";
		CharStatsManager.instance.haveTLDarkgreed = true;
	}

	// Token: 0x06000F5D RID: 3933 RVA: 0x0000F379 File Offset: 0x0000D579
	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLDarkgreed = false;
	}
}
