// Stand-in for Steamworks.NET's handle types, enums and callback structs (namespace Steamworks).
namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultNoConnection = 3,
		k_EResultInvalidParam = 8,
		k_EResultFileNotFound = 9
	}

	public enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal = 0,
		k_ELeaderboardDataRequestGlobalAroundUser = 1,
		k_ELeaderboardDataRequestFriends = 2,
		k_ELeaderboardDataRequestUsers = 3
	}

	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodNone = 0,
		k_ELeaderboardSortMethodAscending = 1,
		k_ELeaderboardSortMethodDescending = 2
	}

	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNone = 0,
		k_ELeaderboardDisplayTypeNumeric = 1,
		k_ELeaderboardDisplayTypeTimeSeconds = 2,
		k_ELeaderboardDisplayTypeTimeMilliSeconds = 3
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodNone = 0,
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
		k_ELeaderboardUploadScoreMethodForceUpdate = 2
	}

	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
		public static readonly AppId_t Invalid = new AppId_t(0);
		public override string ToString() => m_AppId.ToString();
	}

	public struct CSteamID : System.IEquatable<CSteamID>
	{
		public ulong m_SteamID;
		public static readonly CSteamID Nil = new CSteamID();
		public CSteamID(ulong id) { m_SteamID = id; }
		public uint GetAccountID() => (uint)(m_SteamID & 0xFFFFFFFF);
		public bool IsValid() => m_SteamID != 0;
		public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
		public override bool Equals(object obj) => obj is CSteamID c && Equals(c);
		public override int GetHashCode() => m_SteamID.GetHashCode();
		public override string ToString() => m_SteamID.ToString();
		public static bool operator ==(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;
		public static bool operator !=(CSteamID a, CSteamID b) => a.m_SteamID != b.m_SteamID;
		public static explicit operator ulong(CSteamID id) => id.m_SteamID;
		public static explicit operator CSteamID(ulong id) => new CSteamID(id);
	}

	public struct SteamAPICall_t : System.IEquatable<SteamAPICall_t>
	{
		public ulong m_SteamAPICall;
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
		public bool Equals(SteamAPICall_t other) => m_SteamAPICall == other.m_SteamAPICall;
		public override bool Equals(object obj) => obj is SteamAPICall_t c && Equals(c);
		public override int GetHashCode() => m_SteamAPICall.GetHashCode();
		public override string ToString() => m_SteamAPICall.ToString();
		public static bool operator ==(SteamAPICall_t a, SteamAPICall_t b) => a.m_SteamAPICall == b.m_SteamAPICall;
		public static bool operator !=(SteamAPICall_t a, SteamAPICall_t b) => a.m_SteamAPICall != b.m_SteamAPICall;
	}

	public struct SteamLeaderboard_t : System.IEquatable<SteamLeaderboard_t>
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
		public bool Equals(SteamLeaderboard_t other) => m_SteamLeaderboard == other.m_SteamLeaderboard;
		public override bool Equals(object obj) => obj is SteamLeaderboard_t c && Equals(c);
		public override int GetHashCode() => m_SteamLeaderboard.GetHashCode();
		public override string ToString() => m_SteamLeaderboard.ToString();
		public static bool operator ==(SteamLeaderboard_t a, SteamLeaderboard_t b) => a.m_SteamLeaderboard == b.m_SteamLeaderboard;
		public static bool operator !=(SteamLeaderboard_t a, SteamLeaderboard_t b) => a.m_SteamLeaderboard != b.m_SteamLeaderboard;
	}

	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
		public override string ToString() => m_SteamLeaderboardEntries.ToString();
	}

	public struct UGCHandle_t
	{
		public ulong m_UGCHandle;
	}

	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
		public int m_cDetails;
		public UGCHandle_t m_hUGC;
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
		public CSteamID m_steamIDUser;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public bool m_bGroupAchievement;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}
}
