/*
 * Runs a slow-time phase. While durationSpeed runs, it pauses enemy time, animation acceleration
 * and dust particles through TimeScaleManager, turns on two camera filters, makes the character
 * invincible, sets speedActive and lowers the music vol parameter. Update undoes all of this when
 * the timer ends and removes the component via PowerUpManager. OnDestroy repeats the undo only
 * while the timer is still running, so a component destroyed early still restores the game state.
 */
using UnityEngine;

public class PUSpeed : MonoBehaviour
{
    public int durationPowerUp = 7;
    public DurationObj duration;

    void Start()
    {
        duration = GetComponent<DurationObj>();
        // With a base of 7 and subDurPowUp 0.3, the cut is floor(2.1) = 2, and increaseDurationPU
        // then scales the remaining 5.
        durationPowerUp -= (Mathf.FloorToInt(durationPowerUp * GameCfg.instance.subDurPowUp));
        duration.AddDuration("durationSpeed", durationPowerUp + CharStatsManager.instance.increaseDurationPU*durationPowerUp);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("chronoLoop"));
        TimeScaleManager.instance.pauseAnimAcc = true;
        TimeScaleManager.instance.pauseEnemyTime = true;
        TimeScaleManager.instance.pauseParticleDust = true;
        MainCamera.instance.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = true;
        MainCamera.instance.GetComponent<CameraFilterPack_Vision_Aura>().enabled = true;
        LevelManager.instance.WhiteFlash(0.8f, 1);
        CharManager.instance.invincible = true;
        PowerUpManager.instance.speedActive = true;
        // The vol parameter goes to 0.7 here and is set back to 1 in both undo paths.
        FMODMusicScript.instance.ChangeParameter("vol",0.7f,0.1f,1);
    }

    private void OnDestroy() {
        // The IsRunning guard limits this undo to early removal, while the phase is still active.
        if(duration.IsRunning("durationSpeed")){
            PowerUpManager.instance.speedActive = false;
            TimeScaleManager.instance.pauseAnimAcc = false;
            TimeScaleManager.instance.pauseEnemyTime = false;
            TimeScaleManager.instance.pauseParticleDust = false;
            // MainCamera can already be gone when this runs during teardown, so it is checked for
            // null here.
            if(MainCamera.instance != null){
                MainCamera.instance.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = false;
                MainCamera.instance.GetComponent<CameraFilterPack_Vision_Aura>().enabled = false;
            }
            PowerUpManager.instance.RemovePowerUp("Speed", "Item");
            LevelManager.instance.WhiteFlash(0.8f, 1);
            CharManager.instance.invincible = false;
            FMODMusicScript.instance.ChangeParameter("vol",1,0.1f,0.7f);
        }
    }
    
    void Update()
    {
        if(duration.OnEnded("durationSpeed")){
            PowerUpManager.instance.speedActive = false;
            TimeScaleManager.instance.pauseAnimAcc = false;
            TimeScaleManager.instance.pauseEnemyTime = false;
            TimeScaleManager.instance.pauseParticleDust = false;
            MainCamera.instance.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = false;
            MainCamera.instance.GetComponent<CameraFilterPack_Vision_Aura>().enabled = false;
            PowerUpManager.instance.RemovePowerUp("Speed", "Item");
            LevelManager.instance.WhiteFlash(0.8f, 1);
            CharManager.instance.invincible = false;
            FMODMusicScript.instance.ChangeParameter("vol",1,0.1f,0.7f);
        }
    }
}
