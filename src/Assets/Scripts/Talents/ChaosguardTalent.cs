/*
 * Sets a 20 duration value, starts a 999-long shield timer, shows the shield effect and sets
 * shield HP to 1. Destroy clears only durChaosguard.
 */
using UnityEngine;

public class ChaosguardTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Chaosguard";
		CharStatsManager.instance.durChaosguard = 20f;
		CharManager.instance.duration.AddDuration("durationShield", 999f);
		CharManager.instance.shieldVFX.SetActive(true);
		CharManager.instance.shieldVFX.GetComponent<Animator>().Play("PUEffectShield");
		HPManager.instance.shieldHp = 1f;
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.durChaosguard = 0f;
	}
}
