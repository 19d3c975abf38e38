using System.Linq;
using BayatGames.SaveGameFree;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : EngineTest
{
	static string Txt(GameObject g) => g.GetComponent<Text>().text;

	// the home screen's leaderboard panel: three rows, the Global/Friends/User marks, the detail page
	static (HomeManager, LeaderboardScene, LeaderboardDetailScene) HomeWithLeaderboard()
	{
		HomeManager home = SceneKit.Build<HomeManager>(null, h => h.gameObject.AddComponent<DurationObj>());
		home.panelLeaderboard.SetActive(false);
		home.panelConsole.SetActive(false);
		home.panelLeaderboardDetail.SetActive(false);
		home.panelLeaderboardStats.SetActive(false);
		LeaderboardScene board = SceneKit.Build<LeaderboardScene>(null, b =>
		{
			for (int i = 0; i < 3; i++)
			{
				BoxLeaderboard row = SceneKit.Build<BoxLeaderboard>("row" + i);
				row.gameObject.AddComponent<Image>();
				row.profile.AddComponent<RawImage>();
				row.boxRank.AddComponent<Image>();
				b.boxLeaderboard.Add(row);
				b.redSelection.Add(SceneKit.Child(b, "red" + i));
			}
		});
		LeaderboardDetailScene detail = SceneKit.Build<LeaderboardDetailScene>(null, d =>
		{
			d.relic.gameObject.AddComponent<Image>();
			for (int i = 0; i < 12; i++)
			{
				GameObject buff = SceneKit.Child(d, "buff" + i);
				buff.AddComponent<Animator>();
				buff.AddComponent<Image>();
				d.arrBuffTalent.Add(buff);
			}
			for (int i = 0; i < 10; i++) d.arrTxtStats.Add(SceneKit.Child(d, "stat" + i).AddComponent<Text>());
			d.txtLeaderboardMode.AddComponent<I2.Loc.Localize>();
			d.txtLeaderboardMode2.AddComponent<I2.Loc.Localize>();
		});
		return (home, board, detail);
	}

	[Fact]
	public void ScoreUploadedAtTheResultShowsInTheLeaderboardWithRankAndDetailsAcrossModesAndViews()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Program.Boot();
		EngineHost.Step(1);
		CSteamID rival = SteamLocalClient.AddEntry("Quest Mode", "Rival", 1500, new int[20]);
		SteamLocalClient.userStats[rival] = new System.Collections.Generic.Dictionary<string, int> { ["STA_PlayTime"] = 3725, ["STA_Death"] = 7 };
		SteamLocalClient.AddEntry("Quest Mode", "Stranger", 300, new int[20]);

		// the result of a lost quest run at world 1 stage 2
		ScoreManager score = SceneKit.Build<ScoreManager>();
		score.AddScore(900);
		score.demonsKilled = 42;
		score.soulsGathered = 17;
		score.time = 95;
		GameManager game = SceneKit.Build<GameManager>();
		game.stage = 2;
		SceneKit.Build<HPManager>();
		SceneKit.Build<TalentManager>();
		SceneKit.Build<MainCamera>(null, c => { c.gameObject.AddComponent<Camera>(); c.gameObject.AddComponent<DurationObj>(); c.gameObject.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>(); });
		ResultManager result = SceneKit.Build<ResultManager>();
		EngineHost.RunSeconds(12f);
		Assert.True(result.endResult);
		int uploaded = score.GetScore();
		Assert.Equal(uploaded, SteamLocalClient.leaderboards.Single(b => b.name == "Quest Mode").entries.Single(e => e.user == SteamUser.GetSteamID()).score);

		// at home the leaderboard opens on the quest board: rows in rank order
		SceneManager.LoadScene("Scene_Home");
		EngineHost.Step(1);
		var (home, board, detail) = HomeWithLeaderboard();
		EngineHost.Step(1);
		Tap(KeyCode.L);
		EngineHost.Step(2);
		Assert.True(home.panelLeaderboard.activeSelf);
		Assert.Equal(3, LeaderboardCfg.instance.totUserLeaderboard);
		Assert.Equal(new[] { "1", "2", "3" }, board.boxLeaderboard.Select(r => Txt(r.txtRank)));
		Assert.Equal(new[] { "Rival", "Player", "Stranger" }, board.boxLeaderboard.Select(r => Txt(r.txtUser)));
		Assert.Equal(uploaded.ToString(), Txt(board.boxLeaderboard[1].txtScore));

		// the player's row opens its details: hero, hp, souls, demons, time
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.True(home.panelLeaderboardDetail.activeSelf);
		Assert.Equal(1, detail.idx);
		Assert.Equal(uploaded.ToString(), detail.txtScore.text);
		Assert.Equal("17", detail.txtSoul.text);
		Assert.Equal("42", detail.txtDemon.text);
		Assert.Equal("Player", detail.txtAccountName.text);
		Assert.Equal((int)HPManager.instance.GetFullHp() + "", detail.txtLife.text.Split('/')[1]);
		Tap(KeyCode.Escape);
		Assert.False(home.panelLeaderboardDetail.activeSelf);

		// the rival's row, its stats page: the rival's own Steam stats
		Tap(KeyCode.UpArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.Alpha1);
		Assert.True(home.panelLeaderboardStats.activeSelf);
		Assert.Equal("01:02:05", detail.arrTxtStats[3].text);
		Assert.Equal("7", detail.arrTxtStats[4].text);
		Tap(KeyCode.Escape);

		// Friends: only the player (no friend on the board); User: the rows around the player
		Tap(KeyCode.RightArrow);
		EngineHost.Step(2);
		Assert.Equal("Friends", LeaderboardCfg.instance.showingType);
		Assert.Equal(1, LeaderboardCfg.instance.totUserLeaderboard);
		Assert.Equal("Player", Txt(board.boxLeaderboard[0].txtUser));
		Assert.False(board.boxLeaderboard[1].gameObject.activeSelf);
		Tap(KeyCode.RightArrow);
		EngineHost.Step(2);
		Assert.Equal("User", LeaderboardCfg.instance.showingType);
		Assert.Equal(3, LeaderboardCfg.instance.totUserLeaderboard);
		Assert.True(board.redSelection[2].activeSelf);

		// the next mode has no board yet: nothing shown; the previous one wraps to the last mode
		Tap(KeyCode.Alpha2);
		EngineHost.Step(2);
		Assert.Equal("BLOODLUST I", board.titleLeaderboardMode.text);
		Assert.Equal(0, LeaderboardCfg.instance.totUserLeaderboard);
		Assert.All(board.boxLeaderboard, r => Assert.False(r.gameObject.activeSelf));
		Tap(KeyCode.Alpha1);
		EngineHost.Step(2);
		Assert.Equal("QUEST MODE", board.titleLeaderboardMode.text);
		Tap(KeyCode.Alpha1);
		Assert.Equal("HELLRISEN III", board.titleLeaderboardMode.text);
	}

	[Fact]
	public void AchievementsUnlockAndStatsAddUpOnSteamOnlineOnlyAndConsoleBuildsCountInSaveData()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Program.Boot();
		EngineHost.Step(1);
		AchievementCfg.instance.UnlockAchievement("ACH_Brood");
		GameCfg.instance.AddBlight(30);
		GameCfg.instance.AddBlight(12);
		Assert.Contains("ACH_Brood", SteamLocalClient.achievements);
		Assert.Equal(42, SteamLocalClient.intStats["STA_BlightsCollect"]);
		Assert.Equal(42, SaveDataGame.instance.GetBlight());

		// offline: nothing reaches Steam
		GlobalCfg.instance.isOnline = false;
		AchievementCfg.instance.UnlockAchievement("ACH_DeadFire");
		AchievementCfg.instance.SubmitStats("STA_BlightsCollect", 5);
		Assert.DoesNotContain("ACH_DeadFire", SteamLocalClient.achievements);
		Assert.Equal(42, SteamLocalClient.intStats["STA_BlightsCollect"]);
		GlobalCfg.instance.isOnline = true;
		AchievementCfg.instance.ResetStats(true);
		Assert.Empty(SteamLocalClient.achievements);
		Assert.Empty(SteamLocalClient.intStats);

		// a console build (no Steam) counts thunder kills in the save data, saved when the count reaches 500
		GlobalCfg.instance.consoleRelease = true;
		GlobalCfg.instance.steamEnable = false;
		SaveDataGame.instance.gameData.stats_Thunder = 498;
		AchievementCfg.instance.SubmitStats("STA_Thunder", 1);
		Assert.Equal(499, SaveDataGame.instance.gameData.stats_Thunder);
		Assert.Equal(0, SaveGame.Load<SaveDataGame.GameData>("GameData").stats_Thunder);
		AchievementCfg.instance.SubmitStats("STA_Thunder", 1);
		AchievementCfg.instance.SubmitStats("STA_Thunder", 1);
		Assert.Equal(500, SaveDataGame.instance.gameData.stats_Thunder);
		Assert.Equal(500, SaveGame.Load<SaveDataGame.GameData>("GameData").stats_Thunder);
		Assert.Empty(SteamLocalClient.intStats);
	}
}
