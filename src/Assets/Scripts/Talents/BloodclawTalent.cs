using UnityEngine;

// Token: 0x02000161 RID: 353
public class BloodclawTalent : ComponentTalent
{
	// Token: 0x06000F32 RID: 3890 RVA: 0x0007C6F9 File Offset: 0x0007A8F9
	private void Start()
	{
		this.talentName = "Bloodclaw";
		CharStatsManager.instance.bloodClawHellbreak = 10;
		CharStatsManager.instance.bloodclawHp = 0.02f;
	}

	// Token: 0x06000F33 RID: 3891 RVA: 0x0000EEB5 File Offset: 0x0000D0B5
	private void OnDestroy()
	{
		CharStatsManager.instance.bloodClawHellbreak = 0;
		CharStatsManager.instance.bloodclawHp = 0f;
	}
}
