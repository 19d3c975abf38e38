using UnityEngine;

// Token: 0x0200016E RID: 366
public class ChaosguardTalent : ComponentTalent
{
	// Token: 0x06000F4C RID: 3916 RVA: 0x0007C8F4 File Offset: 0x0007AAF4
	private void Start()
	{
		this.talentName = "Chaosguard";
		CharStatsManager.instance.durChaosguard = 20f;
		CharManager.instance.duration.AddDuration("durationShield", 999f);
		CharManager.instance.shieldVFX.SetActive(true);
		CharManager.instance.shieldVFX.GetComponent<Animator>().Play("PUEffectShield");
		HPManager.instance.shieldHp = 1f;
	}

	// Token: 0x06000F4D RID: 3917 RVA: 0x0000F1D4 File Offset: 0x0000D3D4
	private void OnDestroy()
	{
		CharStatsManager.instance.durChaosguard = 0f;
	}
}
