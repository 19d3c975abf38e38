using System.Collections.Generic;
using UnityEngine;
using Steamworks;

// the Steam side of LeaderboardCfg: finds a board, downloads its rows (score, rank, details), uploads scores
public class LeaderboardSteamCfg : MonoBehaviour {
    public static LeaderboardSteamCfg instance;
    public const int totDetail = 20;

    CallResult<LeaderboardFindResult_t> findResult;
    CallResult<LeaderboardFindResult_t> uploadFindResult;
    CallResult<LeaderboardScoresDownloaded_t> downloadResult;
    string showingType;
    LeaderboardEntry_t[] entries = new LeaderboardEntry_t[0];
    int[][] details = new int[0][];
    int uploadScore;
    int[] uploadDetail;
    Dictionary<CSteamID, Texture2D> avatars = new Dictionary<CSteamID, Texture2D>();

    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    public void OnStart() {
        if (findResult == null) {
            findResult = CallResult<LeaderboardFindResult_t>.Create(OnFound);
            uploadFindResult = CallResult<LeaderboardFindResult_t>.Create(OnFoundForUpload);
            downloadResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnDownloaded);
        }
        if (SteamManager.Initialized) {
            LeaderboardCfg.instance.avatar = Avatar(SteamUser.GetSteamID());
        }
    }

    // vshowingType: "Global" (top rows), "Friends", "User" (rows around the player)
    public void Init(string leaderboardName, string vshowingType, bool create) {
        if (!SteamManager.Initialized) {
            return;
        }
        OnStart();
        LeaderboardCfg.instance.tmpCurrentLeaderboardName = leaderboardName;
        LeaderboardCfg.instance.showingType = vshowingType;
        LeaderboardCfg.instance.currentLeaderboardInitialized = false;
        showingType = vshowingType;
        if (create) {
            findResult.Set(SteamUserStats.FindOrCreateLeaderboard(leaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
        }
        else {
            findResult.Set(SteamUserStats.FindLeaderboard(leaderboardName));
        }
    }

    void OnFound(LeaderboardFindResult_t result, bool ioFailure) {
        if (ioFailure || result.m_bLeaderboardFound == 0) {
            Show(0);
            return;
        }
        LeaderboardCfg.instance.currentLeaderboardName = LeaderboardCfg.instance.tmpCurrentLeaderboardName;
        LeaderboardCfg.instance.currentLeaderboardInitialized = true;
        int tot = LeaderboardCfg.instance.totShowUser;
        if (showingType == "Friends") {
            downloadResult.Set(SteamUserStats.DownloadLeaderboardEntries(result.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 1, tot));
        }
        else if (showingType == "User") {
            downloadResult.Set(SteamUserStats.DownloadLeaderboardEntries(result.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -(tot / 2), tot - 1 - tot / 2));
        }
        else {
            downloadResult.Set(SteamUserStats.DownloadLeaderboardEntries(result.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, tot));
        }
    }

    void OnDownloaded(LeaderboardScoresDownloaded_t result, bool ioFailure) {
        int count = ioFailure ? 0 : result.m_cEntryCount;
        entries = new LeaderboardEntry_t[count];
        details = new int[count][];
        for (int i = 0; i < count; i++) {
            details[i] = new int[totDetail];
            SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, i, out entries[i], details[i], totDetail);
            SteamUserStats.RequestUserStats(entries[i].m_steamIDUser);
        }
        Show(count);
    }

    void Show(int count) {
        if (count == 0) {
            entries = new LeaderboardEntry_t[0];
            details = new int[0][];
        }
        LeaderboardCfg.instance.totUserLeaderboard = count;
        LeaderboardCfg.instance.showed = true;
    }

    // keeps the player's best score on the board (made if new), with the run's details
    public void UpdateScore(string leaderboardName, int score, int[] detail) {
        if (!SteamManager.Initialized) {
            return;
        }
        OnStart();
        uploadScore = score;
        uploadDetail = detail;
        uploadFindResult.Set(SteamUserStats.FindOrCreateLeaderboard(leaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
    }

    void OnFoundForUpload(LeaderboardFindResult_t result, bool ioFailure) {
        if (!ioFailure && result.m_bLeaderboardFound != 0) {
            SteamUserStats.UploadLeaderboardScore(result.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, uploadScore, uploadDetail, uploadDetail.Length);
        }
    }

    bool Has(int idxRank) {
        return idxRank >= 0 && idxRank < entries.Length;
    }

    public string GetUserAccountName(int idxRank) {
        return Has(idxRank) ? SteamFriends.GetFriendPersonaName(entries[idxRank].m_steamIDUser) : "";
    }

    public int GetUserScore(int idxRank) {
        return Has(idxRank) ? entries[idxRank].m_nScore : 0;
    }

    public int GetUserRank(int idxRank) {
        return Has(idxRank) ? entries[idxRank].m_nGlobalRank : 0;
    }

    public int[] GetUserDetail(int idxRank) {
        int[] detail = new int[totDetail];
        if (Has(idxRank)) {
            details[idxRank].CopyTo(detail, 0);
        }
        return detail;
    }

    // the row's user's stats (asked for when the rows were downloaded)
    public string GetUserStats(int idxRank, string statsName) {
        int value = 0;
        if (Has(idxRank)) {
            SteamUserStats.GetUserStat(entries[idxRank].m_steamIDUser, statsName, out value);
        }
        return value.ToString();
    }

    public Texture2D GetUserProfile(int idxRank) {
        return Has(idxRank) ? Avatar(entries[idxRank].m_steamIDUser) : null;
    }

    // the user's large Steam avatar, made once
    Texture2D Avatar(CSteamID user) {
        Texture2D tex;
        if (!avatars.TryGetValue(user, out tex)) {
            uint width, height;
            int image = SteamFriends.GetLargeFriendAvatar(user);
            if (image != 0 && SteamUtils.GetImageSize(image, out width, out height)) {
                byte[] rgba = new byte[width * height * 4];
                if (SteamUtils.GetImageRGBA(image, rgba, rgba.Length)) {
                    int row = (int)width * 4;
                    byte[] flipped = new byte[rgba.Length];
                    for (int y = 0; y < (int)height; y++) {
                        System.Array.Copy(rgba, y * row, flipped, ((int)height - 1 - y) * row, row);
                    }
                    tex = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
                    tex.LoadRawTextureData(flipped);
                    tex.Apply();
                    avatars[user] = tex;
                }
            }
        }
        return tex;
    }
}
