/*
 * Sets SoulManager's isMultiply flag and plays the multiply effect for a timed window, then clears
 * both and removes itself via PowerUpManager. Unlike the other timed power-ups here, its length is
 * only cut by subDurPowUp and never extended by increaseDurationPU.
 */
using UnityEngine;

public class PUMultiply : MonoBehaviour
{
    public int durationPowerUp = 15;
    public DurationObj duration;
    

    void Start()
    {
        duration = GetComponent<DurationObj>();
        durationPowerUp -= (Mathf.FloorToInt(durationPowerUp * GameCfg.instance.subDurPowUp));
        duration.AddDuration("durationMultiply", durationPowerUp);
        SoulManager.instance.isMultiply = true;
        CharManager.instance.multiplyVFX.SetActive(true);
        CharManager.instance.multiplyVFX.GetComponent<Animator>().Play("PUEffectMultiply");
    }


    void Update()
    {
        if(duration.OnEnded("durationMultiply")){
            CharManager.instance.multiplyVFX.SetActive(false);
            SoulManager.instance.isMultiply = false;
            PowerUpManager.instance.RemovePowerUp("Multiply", "Item");
        }
    }
}
