using UnityEngine;

// Token: 0x02000166 RID: 358
public class BruteheartTalent : ComponentTalent
{
	// Token: 0x06000F3D RID: 3901 RVA: 0x0007C84C File Offset: 0x0007AA4C
	private void Start()
	{
		CharStatsManager.instance.dmgBruteheart = 2f;
		if (GlobalCfg.instance.heroSelected == 1)
		{
			DamageManager.instance.damageCombo3 *= CharStatsManager.instance.dmgBruteheart;
		}
		this.talentName = "Bruteheart";
	}

	// Token: 0x06000F3E RID: 3902 RVA: 0x0000F01B File Offset: 0x0000D21B
	private void OnDestroy()
	{
		CharStatsManager.instance.dmgBruteheart = 1f;
	}
}
