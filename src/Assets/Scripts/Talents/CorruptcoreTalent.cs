using UnityEngine;

// Token: 0x02000170 RID: 368
public class CorruptcoreTalent : ComponentTalent
{
	// Token: 0x06000F52 RID: 3922 RVA: 0x0007CA69 File Offset: 0x0007AC69
	private void Start()
	{
		CharStatsManager.instance.increaseDurationPU += 0.4f;
		this.talentName = "Corruptcore";
	}

	// Token: 0x06000F53 RID: 3923 RVA: 0x0000F2A2 File Offset: 0x0000D4A2
	private void OnDestroy()
	{
		CharStatsManager.instance.increaseDurationPU = 0f;
	}
}
