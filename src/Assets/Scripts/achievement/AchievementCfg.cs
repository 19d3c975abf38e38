/*
 * Routes achievement unlocks, stat submissions and stat resets to a Steam handler when the game is
 * online with Steam enabled. On console releases it also counts three stats locally. A single
 * instance is kept across scene loads and reached through the static instance field. The local
 * counters rise to fixed thresholds and unlock the matching achievement when reached.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.UI;

public class AchievementCfg : MonoBehaviour {
    public static AchievementCfg instance;
    public int ctrHellbreak;
    
    void Awake() {
        // The first instance registers itself, and a later one destroys its GameObject, so callers
        // use instance.
        if (instance == null) {
            instance = this;
        }
        else if(instance != this) {
            Destroy(this.gameObject);    
        }
        DontDestroyOnLoad(this);
    }
    
    public void UnlockAchievement(string achievementName) {
        if (GlobalCfg.instance.isOnline &&
            GlobalCfg.instance.steamEnable) {
            AchievementSteamCfg.instance.UnlockSteamAchievement(achievementName);
        }
    }
    
    public void SubmitStats(string statsName, int incValue) {
        if (GlobalCfg.instance.isOnline &&
            GlobalCfg.instance.steamEnable) {
            AchievementSteamCfg.instance.SubmitSteamStats(statsName,incValue);
        }
        
        // Console counting runs whether or not Steam is active. Each named stat rises by 1 per
        // call and stops at its threshold of 500, 200 or 500. For example, the 500th STA_Thunder
        // call reaches 500, unlocks ACH_Thunder and saves, and later calls change nothing. Saving
        // happens only at that crossing.
        if (GlobalCfg.instance.consoleRelease) {
            if (statsName == "STA_Thunder" &&
                    SaveDataGame.instance.gameData.stats_Thunder < 500) {
                SaveDataGame.instance.gameData.stats_Thunder++;
                if (SaveDataGame.instance.gameData.stats_Thunder >= 500) {
                    UnlockAchievement("ACH_Thunder");
                    SaveDataGame.instance.SaveGameData();
                }
            }
            
            if (statsName == "STA_Scorcher" &&
                    SaveDataGame.instance.gameData.stats_Scorcher < 200) {
                SaveDataGame.instance.gameData.stats_Scorcher++;
                if (SaveDataGame.instance.gameData.stats_Scorcher >= 200) {
                    UnlockAchievement("ACH_Scorcher");
                    SaveDataGame.instance.SaveGameData();
                }
            }
            
            if (statsName == "STA_Slaughter" &&
                    SaveDataGame.instance.gameData.stats_Slaughter < 500) {
                SaveDataGame.instance.gameData.stats_Slaughter++;
                if (SaveDataGame.instance.gameData.stats_Slaughter >= 500) {
                    UnlockAchievement("ACH_Slaughter");
                    SaveDataGame.instance.SaveGameData();
                }
            }
        }
    }
    
    /// <summary>
    /// achievementstoo is passed through to the Steam reset; offline or without Steam, nothing
    /// happens.
    /// </summary>
    public void ResetStats(bool achievementstoo = false) {
        if (GlobalCfg.instance.isOnline &&
            GlobalCfg.instance.steamEnable) {
            AchievementSteamCfg.instance.ResetSteamStats(achievementstoo);
        }
    }
}
