// Stand-in for Steamworks.NET's API classes (SteamAPI, SteamUser, SteamFriends, SteamUserStats, SteamUtils): a local
// Steam client kept in memory for the session; stats, achievements and leaderboards live in SteamLocalClient.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public static class SteamAPI
	{
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register()
		{
			EngineHooks.reset += SteamClientState.Reset;
		}

		public static bool Init()
		{
			if (!SteamLocalClient.steamRunning) return false;
			SteamClientState.initialized = true;
			return true;
		}

		public static void Shutdown() => SteamClientState.initialized = false;
		public static void RunCallbacks() => SteamClientState.Run();
		public static bool IsSteamRunning() => SteamLocalClient.steamRunning;
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) => false;
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID() => SteamClientState.initialized ? SteamLocalClient.steamID : CSteamID.Nil;
		public static bool BLoggedOn() => SteamClientState.initialized;
	}

	public static class SteamFriends
	{
		public static string GetPersonaName() => SteamClientState.initialized ? SteamLocalClient.personaName : "";
		public static string GetFriendPersonaName(CSteamID steamIDFriend) => SteamLocalClient.NameOf(steamIDFriend);
		public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly) => false;
		public static int GetSmallFriendAvatar(CSteamID steamIDFriend) => SteamLocalClient.AvatarOf(steamIDFriend, 32);
		public static int GetMediumFriendAvatar(CSteamID steamIDFriend) => SteamLocalClient.AvatarOf(steamIDFriend, 64);
		public static int GetLargeFriendAvatar(CSteamID steamIDFriend) => SteamLocalClient.AvatarOf(steamIDFriend, 184);
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID() => SteamLocalClient.appID;

		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			pnWidth = pnHeight = 0;
			if (!SteamLocalClient.images.TryGetValue(iImage, out var size)) return false;
			pnWidth = pnHeight = (uint)size;
			return true;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			if (!SteamLocalClient.images.TryGetValue(iImage, out var size) || pubDest == null) return false;
			int n = size * size * 4;
			if (nDestBufferSize < n || pubDest.Length < n) return false;
			for (int i = 0; i < n; i += 4)
			{
				pubDest[i] = (byte)(iImage * 40);
				pubDest[i + 1] = 0x80;
				pubDest[i + 2] = 0xC0;
				pubDest[i + 3] = 0xFF;
			}
			return true;
		}
	}

	public static class SteamUserStats
	{
		static bool On => SteamClientState.initialized;

		public static bool RequestCurrentStats()
		{
			if (!On) return false;
			SteamClientState.Broadcast(new UserStatsReceived_t { m_nGameID = SteamLocalClient.appID.m_AppId, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamLocalClient.steamID });
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			if (!On || string.IsNullOrEmpty(pchName)) return false;
			SteamLocalClient.intStats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool GetStat(string pchName, out float pData)
		{
			pData = 0f;
			if (!On || string.IsNullOrEmpty(pchName)) return false;
			SteamLocalClient.floatStats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (!On || string.IsNullOrEmpty(pchName)) return false;
			SteamLocalClient.intStats[pchName] = nData;
			return true;
		}

		public static bool SetStat(string pchName, float fData)
		{
			if (!On || string.IsNullOrEmpty(pchName)) return false;
			SteamLocalClient.floatStats[pchName] = fData;
			return true;
		}

		public static bool StoreStats()
		{
			if (!On) return false;
			SteamLocalClient.storeCount++;
			SteamClientState.Broadcast(new UserStatsStored_t { m_nGameID = SteamLocalClient.appID.m_AppId, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static SteamAPICall_t RequestUserStats(CSteamID steamIDUser)
		{
			if (!On) return SteamAPICall_t.Invalid;
			return SteamClientState.Post(new UserStatsReceived_t { m_nGameID = SteamLocalClient.appID.m_AppId, m_eResult = SteamLocalClient.IsKnown(steamIDUser) ? EResult.k_EResultOK : EResult.k_EResultFail, m_steamIDUser = steamIDUser });
		}

		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out int pData)
		{
			pData = 0;
			if (!On || string.IsNullOrEmpty(pchName) || !SteamLocalClient.IsKnown(steamIDUser)) return false;
			if (steamIDUser == SteamLocalClient.steamID) SteamLocalClient.intStats.TryGetValue(pchName, out pData);
			else if (SteamLocalClient.userStats.TryGetValue(steamIDUser, out var stats)) stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			if (!On || string.IsNullOrEmpty(pchName)) return false;
			pbAchieved = SteamLocalClient.achievements.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (!On || string.IsNullOrEmpty(pchName)) return false;
			SteamLocalClient.achievements.Add(pchName);
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			if (!On || string.IsNullOrEmpty(pchName)) return false;
			SteamLocalClient.achievements.Remove(pchName);
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			if (!On) return false;
			SteamLocalClient.intStats.Clear();
			SteamLocalClient.floatStats.Clear();
			if (bAchievementsToo) SteamLocalClient.achievements.Clear();
			return true;
		}

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			if (!On) return SteamAPICall_t.Invalid;
			var board = SteamLocalClient.FindBoard(pchLeaderboardName);
			return SteamClientState.Post(new LeaderboardFindResult_t
			{
				m_hSteamLeaderboard = board == null ? new SteamLeaderboard_t(0) : new SteamLeaderboard_t(board.id),
				m_bLeaderboardFound = (byte)(board == null ? 0 : 1)
			});
		}

		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			if (!On || string.IsNullOrEmpty(pchLeaderboardName)) return SteamAPICall_t.Invalid;
			var board = SteamLocalClient.FindBoard(pchLeaderboardName) ?? SteamLocalClient.CreateBoard(pchLeaderboardName, eLeaderboardSortMethod, eLeaderboardDisplayType);
			return SteamClientState.Post(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t(board.id), m_bLeaderboardFound = 1 });
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard) => SteamLocalClient.Board(hSteamLeaderboard)?.name ?? "";
		public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard) => SteamLocalClient.Board(hSteamLeaderboard)?.entries.Count ?? 0;
		public static ELeaderboardSortMethod GetLeaderboardSortMethod(SteamLeaderboard_t hSteamLeaderboard) => SteamLocalClient.Board(hSteamLeaderboard)?.sort ?? ELeaderboardSortMethod.k_ELeaderboardSortMethodNone;
		public static ELeaderboardDisplayType GetLeaderboardDisplayType(SteamLeaderboard_t hSteamLeaderboard) => SteamLocalClient.Board(hSteamLeaderboard)?.display ?? ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNone;

		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			var board = SteamLocalClient.Board(hSteamLeaderboard);
			if (!On || board == null) return SteamAPICall_t.Invalid;
			var ranked = board.Ranked();
			var picked = new List<SteamLocalClient.Entry>();
			int userIndex = ranked.FindIndex(e => e.user == SteamLocalClient.steamID);
			switch (eLeaderboardDataRequest)
			{
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
					for (int r = Math.Max(1, nRangeStart); r <= Math.Min(nRangeEnd, ranked.Count); r++) picked.Add(ranked[r - 1]);
					break;
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
					if (userIndex >= 0)
						for (int i = Math.Max(0, userIndex + nRangeStart); i <= Math.Min(ranked.Count - 1, userIndex + nRangeEnd); i++) picked.Add(ranked[i]);
					break;
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
					foreach (var e in ranked) if (e.user == SteamLocalClient.steamID || SteamLocalClient.friends.Contains(e.user)) picked.Add(e);
					break;
			}
			var handle = SteamLocalClient.StoreDownload(ranked, picked);
			return SteamClientState.Post(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = handle, m_cEntryCount = picked.Count });
		}

		public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
		{
			var board = SteamLocalClient.Board(hSteamLeaderboard);
			if (!On || board == null) return SteamAPICall_t.Invalid;
			var ranked = board.Ranked();
			var users = new List<CSteamID>(prgUsers ?? Array.Empty<CSteamID>());
			if (cUsers < users.Count) users.RemoveRange(cUsers, users.Count - cUsers);
			var picked = ranked.FindAll(e => users.Contains(e.user));
			var handle = SteamLocalClient.StoreDownload(ranked, picked);
			return SteamClientState.Post(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = handle, m_cEntryCount = picked.Count });
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = default;
			if (!SteamLocalClient.downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out var list) || index < 0 || index >= list.Count) return false;
			var d = list[index];
			pLeaderboardEntry = d.Key;
			if (pDetails != null)
			{
				int n = Math.Min(Math.Min(cDetailsMax, pDetails.Length), d.Value.Length);
				Array.Copy(d.Value, pDetails, n);
			}
			return true;
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			var board = SteamLocalClient.Board(hSteamLeaderboard);
			if (!On || board == null) return SteamAPICall_t.Invalid;
			var r = board.Upload(SteamLocalClient.steamID, eLeaderboardUploadScoreMethod, nScore, pScoreDetails, cScoreDetailsCount);
			r.m_hSteamLeaderboard = hSteamLeaderboard;
			return SteamClientState.Post(r);
		}
	}

	// Stand-in only: the local Steam client's data (readable by tests; other users' scores can be added with AddEntry).
	public static class SteamLocalClient
	{
		public class Entry
		{
			public CSteamID user;
			public int score;
			public int[] details;
			public long order;
		}

		public class Leaderboard
		{
			public ulong id;
			public string name;
			public ELeaderboardSortMethod sort;
			public ELeaderboardDisplayType display;
			public readonly List<Entry> entries = new List<Entry>();

			public List<Entry> Ranked()
			{
				var list = new List<Entry>(entries);
				list.Sort((a, b) =>
				{
					int c = sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? a.score.CompareTo(b.score) : b.score.CompareTo(a.score);
					return c != 0 ? c : a.order.CompareTo(b.order);
				});
				return list;
			}

			public int RankOf(CSteamID user) => Ranked().FindIndex(e => e.user == user) + 1;

			internal LeaderboardScoreUploaded_t Upload(CSteamID user, ELeaderboardUploadScoreMethod method, int score, int[] details, int count)
			{
				int previous = RankOf(user);
				var entry = entries.Find(e => e.user == user);
				int n = Math.Max(0, Math.Min(Math.Min(count, 64), details == null ? 0 : details.Length));
				var kept = new int[n];
				if (n > 0) Array.Copy(details, kept, n);
				bool better = entry == null || method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
					|| (sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? score < entry.score : score > entry.score);
				if (better)
				{
					if (entry == null) entries.Add(entry = new Entry { user = user });
					entry.score = score;
					entry.details = kept;
					entry.order = nextOrder++;
				}
				return new LeaderboardScoreUploaded_t
				{
					m_bSuccess = 1,
					m_nScore = score,
					m_bScoreChanged = (byte)(better ? 1 : 0),
					m_nGlobalRankNew = RankOf(user),
					m_nGlobalRankPrevious = previous
				};
			}
		}

		public static bool steamRunning = true;
		public static string personaName = "Player";
		public static CSteamID steamID = new CSteamID(76561198000000001UL);
		public static AppId_t appID = new AppId_t(480);
		public static int storeCount;
		public static readonly Dictionary<string, int> intStats = new Dictionary<string, int>();
		public static readonly Dictionary<string, float> floatStats = new Dictionary<string, float>();
		public static readonly HashSet<string> achievements = new HashSet<string>();
		public static readonly List<Leaderboard> leaderboards = new List<Leaderboard>();
		public static readonly List<CSteamID> friends = new List<CSteamID>();
		public static readonly Dictionary<CSteamID, Dictionary<string, int>> userStats = new Dictionary<CSteamID, Dictionary<string, int>>();
		internal static readonly Dictionary<ulong, List<KeyValuePair<LeaderboardEntry_t, int[]>>> downloads = new Dictionary<ulong, List<KeyValuePair<LeaderboardEntry_t, int[]>>>();
		internal static readonly Dictionary<int, int> images = new Dictionary<int, int>();
		static readonly Dictionary<CSteamID, string> names = new Dictionary<CSteamID, string>();
		static ulong nextBoard = 1, nextDownload = 1, nextUser = 2;
		static long nextOrder;

		// Adds (or replaces) another user's score on a board, creating the board (descending) when missing.
		public static CSteamID AddEntry(string boardName, string userName, int score, int[] details = null)
		{
			CSteamID user = default;
			foreach (var kv in names) if (kv.Value == userName) user = kv.Key;
			if (!user.IsValid())
			{
				user = new CSteamID(76561198000000000UL + nextUser++);
				names[user] = userName;
			}
			var board = FindBoard(boardName) ?? CreateBoard(boardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			board.Upload(user, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, details, details == null ? 0 : details.Length);
			return user;
		}

		public static Leaderboard FindBoard(string name) => leaderboards.Find(b => b.name == name);

		internal static Leaderboard CreateBoard(string name, ELeaderboardSortMethod sort, ELeaderboardDisplayType display)
		{
			var b = new Leaderboard { id = nextBoard++, name = name, sort = sort, display = display };
			leaderboards.Add(b);
			return b;
		}

		internal static Leaderboard Board(SteamLeaderboard_t handle) => leaderboards.Find(b => b.id == handle.m_SteamLeaderboard);

		internal static SteamLeaderboardEntries_t StoreDownload(List<Entry> ranked, List<Entry> picked)
		{
			var list = new List<KeyValuePair<LeaderboardEntry_t, int[]>>();
			foreach (var e in picked)
			{
				var entry = new LeaderboardEntry_t { m_steamIDUser = e.user, m_nGlobalRank = ranked.IndexOf(e) + 1, m_nScore = e.score, m_cDetails = e.details.Length };
				list.Add(new KeyValuePair<LeaderboardEntry_t, int[]>(entry, (int[])e.details.Clone()));
			}
			ulong id = nextDownload++;
			downloads[id] = list;
			return new SteamLeaderboardEntries_t(id);
		}

		internal static bool IsKnown(CSteamID user) => user == steamID || names.ContainsKey(user);

		internal static string NameOf(CSteamID user)
		{
			if (user == steamID) return personaName;
			return names.TryGetValue(user, out var n) ? n : "[unknown]";
		}

		internal static int AvatarOf(CSteamID user, int size)
		{
			if (!SteamClientState.initialized || (user != steamID && !names.ContainsKey(user))) return 0;
			int handle = (int)(user.m_SteamID % 100000) * 4 + (size == 32 ? 1 : size == 64 ? 2 : 3);
			images[handle] = size;
			return handle;
		}

		internal static void ResetData()
		{
			steamRunning = true;
			personaName = "Player";
			steamID = new CSteamID(76561198000000001UL);
			storeCount = 0;
			intStats.Clear();
			floatStats.Clear();
			achievements.Clear();
			leaderboards.Clear();
			friends.Clear();
			userStats.Clear();
			downloads.Clear();
			images.Clear();
			names.Clear();
			nextBoard = nextDownload = 1;
			nextUser = 2;
			nextOrder = 0;
		}
	}
}
