/*
 * Raises DamageManager's addPUDamage by 7 for a timed window, then removes itself through
 * PowerUpManager and sets the bonus back to 0.
 */
using UnityEngine;


public class PUDamage : MonoBehaviour
{
    public int durationPowerUp = 20;
    public DurationObj duration;
    
    void Start()
    {
        duration = GetComponent<DurationObj>();
        // The length scales by increaseDurationPU: a base of 20 with 0.5 gives 30.
        duration.AddDuration("durationPowerUp",durationPowerUp + CharStatsManager.instance.increaseDurationPU*durationPowerUp);
        DamageManager.instance.addPUDamage += 7f;
    }

    private void FixedUpdate() {
        if(duration.OnEnded("durationPowerUp")){
            PowerUpManager.instance.RemovePowerUp("Damage", "Item");
            DamageManager.instance.addPUDamage = 0;
        }
    }
}
