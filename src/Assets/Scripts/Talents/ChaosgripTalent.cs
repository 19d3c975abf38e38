using UnityEngine;

// Token: 0x0200016C RID: 364
public class ChaosgripTalent : ComponentTalent
{
	// Token: 0x06000F48 RID: 3912 RVA: 0x0007C8C3 File Offset: 0x0007AAC3
	private void Start()
	{
		this.talentName = "Chaosgrip";
		CharStatsManager.instance.haveTLChaosgrip = true;
		CharStatsManager.instance.increaseSpawnChaosGrip = 1.3f;
	}

	// Token: 0x06000F49 RID: 3913 RVA: 0x0000F144 File Offset: 0x0000D344
	private void OnDestroy()
	{
		CharStatsManager.instance.haveTLChaosgrip = false;
		CharStatsManager.instance.increaseSpawnChaosGrip = 1f;
	}
}
