using UnityEngine;

// Token: 0x0200015D RID: 349
public class AtrociousTalent : ComponentTalent
{
	// Token: 0x06000F2A RID: 3882 RVA: 0x0007C3AC File Offset: 0x0007A5AC
	private void Start()
	{
		this.talentName = "Atrocious";
		CharStatsManager.instance.atrociousSoul = 100;
		CharStatsManager.instance.atrociousDmg = 0.02f;
	}

	// Token: 0x06000F2B RID: 3883 RVA: 0x0000EE37 File Offset: 0x0000D037
	private void OnDestroy()
	{
		CharStatsManager.instance.atrociousSoul = 0;
		CharStatsManager.instance.atrociousDmg = 0f;
	}
}
