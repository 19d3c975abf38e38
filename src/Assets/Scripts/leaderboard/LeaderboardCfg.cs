/*
 * Forwards leaderboard setup, score uploads and per-rank queries to a Steam leaderboard handler,
 * guarded by the onlineEnable and steamEnable settings. When either setting is off, each getter
 * returns a default: an empty string, 0, a zeroed 20-entry array, or null. The showed flag is a
 * one-shot signal that IsShowed reads and clears.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.UI;

public class LeaderboardCfg : MonoBehaviour {
    /// <summary>
    /// Set by the first instance in Awake; later instances destroy their GameObject.
    /// </summary>
    public static LeaderboardCfg instance;
    public int ctrHellbreak;
    public int totUserLeaderboard;
    public string currentLeaderboardName;
    public string tmpCurrentLeaderboardName;
    public bool currentLeaderboardInitialized;
    /// <summary>
    /// Number of users to show. Every Init call sets it, even when the Steam call is skipped.
    /// </summary>
    public int totShowUser = 10;
    public string showingType;
    public string showingMode;
    
    public bool showed;
    public Texture2D avatar;
    
    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else if(instance != this) {
            Destroy(this.gameObject);    
        }
        
        showed = false;
        // Default mode label until other code changes it.
        showingMode = "Quest Mode";
    }
    
    /// <summary>
    /// Starts the Steam leaderboard handler only when both the online and Steam settings are on.
    /// </summary>
    void Start() {
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            LeaderboardSteamCfg.instance.OnStart();
        }
    }
    
    /// <summary>
    /// Read-and-clear: returns true once for each time showed is set, then false until it is set
    /// again.
    /// </summary>
    public bool IsShowed() {
        bool isReturn = showed;
        if (showed) {
            showed = false;
        }
        return isReturn;
    }
    
    /// <summary>
    /// create is passed on to the Steam handler, and totShow is stored locally regardless of the
    /// settings.
    /// </summary>
    public void Init(string leaderboardName, string vshowingType, bool create = false, int totShow = 10) {
        totShowUser = totShow;
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            LeaderboardSteamCfg.instance.Init(leaderboardName, vshowingType, create);
        }
    }
    
    /// <summary>
    /// The detail array is forwarded as given, along with the score.
    /// </summary>
    public void UpdateScore(string leaderboardName, int score, int[] detail) {
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            LeaderboardSteamCfg.instance.UpdateScore(leaderboardName, score, detail);
        }
    }
    
    public string GetUserAccountName(int idxRank) {
        string temp = "";
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            temp = LeaderboardSteamCfg.instance.GetUserAccountName(idxRank);
        }
        return temp;
    }
    
    public int GetUserScore(int idxRank) {
        int temp = 0;
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            temp = LeaderboardSteamCfg.instance.GetUserScore(idxRank);
        }
        return temp;
    }
    
    public int GetUserRank(int idxRank) {
        int temp = 0;
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            temp = LeaderboardSteamCfg.instance.GetUserRank(idxRank);
        }
        return temp;
    }
    
    /// <summary>
    /// Offline callers still get a 20-entry array of zeros; online, the array comes from the Steam
    /// handler with whatever length it returns.
    /// </summary>
    public int[] GetUserDetail(int idxRank) {
        int[] temp = new int[20];
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            temp = LeaderboardSteamCfg.instance.GetUserDetail(idxRank);
        }
        return temp;
    }
    
    public string GetUserStats(int idxRank, string statsName) {
        string tempString = "";
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            tempString = LeaderboardSteamCfg.instance.GetUserStats(idxRank,statsName);
        }
        return tempString;
    }
    
    public Texture2D GetUserProfile(int idxRank) {
        Texture2D tempString = null;
        if (GlobalCfg.instance.onlineEnable &&
            GlobalCfg.instance.steamEnable) {
            tempString = LeaderboardSteamCfg.instance.GetUserProfile(idxRank);
        }
        return tempString;
    }
}
