/*
 * Adds 0.4 to the power-up duration bonus, stacking on the current value. Destroy resets the bonus
 * to 0.
 */
using UnityEngine;

public class CorruptcoreTalent : ComponentTalent
{
	private void Start()
	{
		CharStatsManager.instance.increaseDurationPU += 0.4f;
		this.talentName = "Corruptcore";
	}

	private void OnDestroy()
	{
		CharStatsManager.instance.increaseDurationPU = 0f;
	}
}
