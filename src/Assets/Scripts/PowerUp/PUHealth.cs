/*
 * Heals the character over a timed window. It restores regen HP at once, then again each time the
 * short durationRegen timer ends while durationHealth runs, and shows the regen effect until
 * durationHealth ends.
 */
using UnityEngine;

public class PUHealth : MonoBehaviour
{
    public int durationPowerUp = 15;
    public int durationRegen = 1;
    public int regen = 2;

    public DurationObj duration;
    

    void Start()
    {
        duration = GetComponent<DurationObj>();
        // Shortens the base by a floored fraction: 15 with subDurPowUp 0.2 loses 3, leaving 12,
        // before increaseDurationPU scales it up.
        durationPowerUp -= (Mathf.FloorToInt(durationPowerUp * GameCfg.instance.subDurPowUp));
        duration.AddDuration("durationHealth", durationPowerUp + CharStatsManager.instance.increaseDurationPU*durationPowerUp);
        duration.AddDuration("durationRegen", durationRegen);

        CharManager.instance.regenHpVfx.SetActive(true);
        HPManager.instance.RestoreHp(regen);
    }

    private void FixedUpdate() {
        if(duration.IsRunning("durationHealth") && duration.OnEnded("durationRegen")){
            // Re-arms the tick so healing repeats for as long as durationHealth keeps running.
            duration.AddDuration("durationRegen", durationRegen);
            HPManager.instance.RestoreHp(regen);
        }

        if(duration.OnEnded("durationHealth")){
            CharManager.instance.regenHpVfx.SetActive(false);
            PowerUpManager.instance.RemovePowerUp("Health", "Item");
        }
    }
}
