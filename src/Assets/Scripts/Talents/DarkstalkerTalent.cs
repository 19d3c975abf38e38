using UnityEngine;

// Token: 0x02000175 RID: 373
public class DarkstalkerTalent : ComponentTalent
{
	// Token: 0x06000F5F RID: 3935 RVA: 0x0007CB3A File Offset: 0x0007AD3A
	private void Start()
	{
		this.talentName = "Darkstalker";
		CharStatsManager.instance.noWallSlide = true;
		CharStatsManager.instance.attackHellbreak = true;
	}

	// Token: 0x06000F60 RID: 3936 RVA: 0x0000F3A6 File Offset: 0x0000D5A6
	private void OnDestroy()
	{
		CharStatsManager.instance.noWallSlide = false;
		CharStatsManager.instance.attackHellbreak = false;
	}
}
