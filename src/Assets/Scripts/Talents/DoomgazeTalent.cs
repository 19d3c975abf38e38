using UnityEngine;

// Token: 0x0200018C RID: 396
public class DoomgazeTalent : ComponentTalent
{
	// Token: 0x06000F99 RID: 3993 RVA: 0x0007CE45 File Offset: 0x0007B045
	private void Start()
	{
		this.talentName = "Doomgaze";
		CharStatsManager.instance.dmgDoomgaze = 2;
		CharStatsManager.instance.timeDoomgaze = 2;
		CharStatsManager.instance.ctrTimeDoomgaze = 0;
	}

	// Token: 0x06000F9A RID: 3994 RVA: 0x0000FAD8 File Offset: 0x0000DCD8
	private void OnDestroy()
	{
		CharStatsManager.instance.dmgDoomgaze = 0;
		CharStatsManager.instance.timeDoomgaze = 0;
		CharStatsManager.instance.ctrTimeDoomgaze = 0;
	}
}
