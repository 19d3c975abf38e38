/*
 * Sets HPManager's shieldHp to shieldHP and shows the shield effect; its timer is kept on
 * CharManager's DurationObj under durationShield, and nothing in this class ends it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PUShield : MonoBehaviour
{
    public int durationPowerUp = 20;
    public int shieldHP = 30;
   
    void Start()
    {
        CharManager.instance.duration.AddDuration("durationShield", durationPowerUp + CharStatsManager.instance.increaseDurationPU*durationPowerUp);
        CharManager.instance.shieldVFX.SetActive(true);
        CharManager.instance.shieldVFX.GetComponent<Animator>().Play("PUEffectShield");
        HPManager.instance.shieldHp = shieldHP;

    }
}
