using UnityEngine;

// Token: 0x02000163 RID: 355
public class BloodeaterTalent : ComponentTalent
{
	// Token: 0x06000F36 RID: 3894 RVA: 0x0007C791 File Offset: 0x0007A991
	private void Start()
	{
		this.talentName = "Bloodeater";
		CharStatsManager.instance.bloodEaterSoul = 100;
		CharStatsManager.instance.bloodEaterRestore = 0.02f;
	}

	// Token: 0x06000F37 RID: 3895 RVA: 0x0000EF5A File Offset: 0x0000D15A
	private void OnDestroy()
	{
		CharStatsManager.instance.bloodEaterSoul = 0;
		CharStatsManager.instance.bloodEaterRestore = 0f;
	}
}
