using UnityEngine;
using Steamworks;

// the Steam side of AchievementCfg: achievements and stats through Steam's user stats
public class AchievementSteamCfg : MonoBehaviour {
    public static AchievementSteamCfg instance;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    public void UnlockSteamAchievement(string achievementName) {
        if (SteamManager.Initialized) {
            SteamUserStats.SetAchievement(achievementName);
            SteamUserStats.StoreStats();
        }
    }

    public void SubmitSteamStats(string statsName, int incValue) {
        if (SteamManager.Initialized) {
            int value;
            SteamUserStats.GetStat(statsName, out value);
            SteamUserStats.SetStat(statsName, value + incValue);
            SteamUserStats.StoreStats();
        }
    }

    public void ResetSteamStats(bool achievementsToo) {
        if (SteamManager.Initialized) {
            SteamUserStats.ResetAllStats(achievementsToo);
            SteamUserStats.StoreStats();
        }
    }
}
