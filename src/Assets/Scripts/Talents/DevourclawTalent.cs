using UnityEngine;

// Token: 0x02000188 RID: 392
public class DevourclawTalent : ComponentTalent
{
	// Token: 0x06000F8F RID: 3983 RVA: 0x0007CD75 File Offset: 0x0007AF75
	private void Start()
	{
		this.talentName = "Devourclaw";
		CharStatsManager.instance.devourclawHellbreak = 10;
		CharStatsManager.instance.devourclawHp = 0.01f;
	}

	// Token: 0x06000F90 RID: 3984 RVA: 0x0000F962 File Offset: 0x0000DB62
	private void OnDestroy()
	{
		CharStatsManager.instance.devourclawHellbreak = 0;
		CharStatsManager.instance.devourclawHp = 0f;
	}
}
