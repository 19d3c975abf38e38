using System;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// What the scenes of these jobs hold, built as the Unity editor would have set them.
static class JobScene
{
	// a scene/UI object with the pieces the scripts read from it
	public static GameObject Ui(string name, bool active = true) => SceneParts.Ui(name, null, active);

	public static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	// the objects a run carries from scene to scene (made in the stage scene, kept by DontDestroyOnLoad)
	public static void Run(int world, int stage, int hero = 1)
	{
		if (GlobalCfg.instance == null)
		{
			Program.Boot();
			// the talent combo counters, sized 7 in the editor
			CharStatsManager.instance.totComboTalent.AddRange(new int[7]);
			CharStatsManager.instance.arrComboTalent.AddRange(new int[7]);
		}
		GlobalCfg.instance.heroSelected = hero;
		if (GameManager.instance == null) Add<GameManager>("GameManager");
		GameManager.instance.world = world;
		GameManager.instance.stage = stage;
		if (ScoreManager.instance == null) Add<ScoreManager>("ScoreManager");
		if (HPManager.instance == null) Add<HPManager>("HPManager");
		if (TalentManager.instance == null) Add<TalentManager>("TalentManager");
		if (SoulManager.instance == null) Add<SoulManager>("SoulManager");
		if (PowerUpManager.instance == null) new GameObject("PowerUpManager", typeof(DurationObj), typeof(PowerUpManager));
		EngineHost.Step(1);
	}

	// the scene's camera
	public static MainCamera Camera()
	{
		GameObject cam = new GameObject("Main Camera", typeof(UnityEngine.Camera), typeof(DurationObj));
		cam.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
		return cam.AddComponent<MainCamera>();
	}

	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		EngineHost.Step(1);
	}

	public static void PressAnyKey()
	{
		EngineHost.Press(KeyCode.Space);
		EngineHost.Step(2);
		EngineHost.Release(KeyCode.Space);
		EngineHost.Step(1);
	}
}

public class ResultTests : EngineTest
{
	static ResultManager WorldResult(int world, bool win, int time, int score, int scoreWorld)
	{
		JobScene.Run(world, 4);
		GameManager.instance.isWin = win;
		ScoreManager.instance.time = time;
		ScoreManager.instance.demonsKilled = 10;
		ScoreManager.instance.soulsGathered = 50;
		ScoreManager.instance.SetScore(score);
		ScoreManager.instance.targetScore = score;
		ScoreManager.instance.SetScoreWorld(scoreWorld);
		JobScene.Load("Scene_Result");
		JobScene.Camera();
		ResultManager result = SceneParts.Fill(JobScene.Add<ResultManager>("ResultManager"));
		foreach (GameObject frame in new[] { result.gameOverFrame, result.gameOverRed, result.chapterEndFrame, result.chapterEndRed, result.frameResult, result.lblPressAny, result.lblRank })
			frame.SetActive(false);
		EngineHost.RunSeconds(10f);
		return result;
	}

	[Fact]
	public void WorldResultAddsTheBonusesRanksByWorldScoreGivesExpThenGoesOnOrEnds()
	{
		ResultManager result = WorldResult(1, true, 100, 1000, 9000);
		// time bonus 600-100, boss 500, 10 demons x4, 50 souls /2 into both scores
		Assert.Equal(2065, ScoreManager.instance.GetScore());
		Assert.Equal(10065, ScoreManager.instance.GetScoreWorld());
		Assert.Equal(2, GameManager.instance.rankWorld);
		Assert.True(result.rankRed.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("RankRed2"));
		Assert.Equal(120, LevelCfg.instance.addLevel);
		Assert.True(result.endResult && result.lblPressAny.activeSelf);
		Assert.Equal("2065", result.txtScore.text);
		JobScene.PressAnyKey();
		Assert.Equal("Scene_Gacha", SceneManager.GetActiveScene().name);
		Assert.Equal(2, GameManager.instance.world);
		Assert.Equal(1, GameManager.instance.stage);
		Assert.Equal(0, ScoreManager.instance.time);

		// lost in world 2, stage 4: no time or boss bonus, exp by how far the run went, the run ends
		result = WorldResult(2, false, 100, 1000, 0);
		Assert.Equal(1065, ScoreManager.instance.GetScore());
		Assert.Equal(4 * 6 + 30, LevelCfg.instance.addLevel);
		Assert.False(result.lblRank.activeSelf);
		JobScene.PressAnyKey();
		Assert.Equal("Scene_LevelResult", SceneManager.GetActiveScene().name);
		Assert.True(TalentManager.instance == null);
	}

	static int[] UploadedRun(int rank)
	{
		LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, "Global");
		EngineHost.Step(3);
		Assert.Equal(1, LeaderboardCfg.instance.totUserLeaderboard);
		return LeaderboardCfg.instance.GetUserDetail(rank);
	}

	[Fact]
	public void WorldResultUploadsTheScoreWithTheRunsTalentsEvenWithMoreTalentsThanDetailSlots()
	{
		JobScene.Run(1, 4);
		// 18 talents bought (the shop adds each as TalentManager does); details hold 17 (slots 8..24)
		foreach (int i in new[] { 0, 2, 3, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 })
		{
			TalentManager.instance.arrTalentComponent.Add(TalentManager.instance.gameObject.AddComponent(typeof(TalentManager).Assembly.GetType(TalentCfg.instance.nameTalent[i] + "Talent")));
			TalentManager.instance.arrTalentName.Add(TalentCfg.instance.nameTalent[i]);
		}
		EngineHost.Press(KeyCode.Space); // a key held through the tally and the rank
		ResultManager result = WorldResult(1, true, 100, 1000, 0);
		EngineHost.Release(KeyCode.Space);
		Assert.True(result.endResult);
		Assert.Equal("Scene_Gacha", SceneManager.GetActiveScene().name);
		int[] detail = UploadedRun(0);
		Assert.Equal(2065, LeaderboardCfg.instance.GetUserScore(0));
		Assert.Equal(new[] { 1, 1, (int)HPManager.instance.GetFullHp(), (int)HPManager.instance.GetFullHp(), 50, 10, 100 }, detail[..7]);
		Assert.Equal(1, detail[8]);
		Assert.Equal(14, detail[19]);
	}

	static ChallengeResultManager ChallengeResult(string title, int world, int difficulty, float hpPart, int time, bool win = true)
	{
		JobScene.Run(world + 1, 1);
		GlobalCfg.instance.isChallenge = true;
		ChallengeCfg.instance.challengeSelected = Array.IndexOf(ChallengeCfg.instance.nameChallenge, title);
		ChallengeCfg.instance.challengeTitle = title;
		ChallengeCfg.instance.worldSelected = world;
		ChallengeCfg.instance.difficultySelected = difficulty;
		GameManager.instance.isWin = win;
		HPManager.instance.SetHp(HPManager.instance.GetFullHp() * hpPart);
		ScoreManager.instance.time = time;
		ScoreManager.instance.SetScore(1000);
		ScoreManager.instance.targetScore = 1000;
		JobScene.Load("Scene_ResultChallenge");
		JobScene.Camera();
		ChallengeResultManager result = SceneParts.Fill(JobScene.Add<ChallengeResultManager>("ChallengeResultManager"));
		foreach (GameObject frame in new[] { result.gameOverFrame, result.chapterEndFrame, result.frameResult, result.lblPressAny, result.lblRank })
			frame.SetActive(false);
		EngineHost.RunSeconds(6f);
		Assert.True(result.endResult);
		return result;
	}

	[Fact]
	public void ChallengeResultAddsTheHpBonusRanksByHpOrTimeUnlocksTheNextDifficultyAndGoesOn()
	{
		// first clear of Bloodlust world 1 at its highest difficulty (0) with 80% hp
		ChallengeResultManager result = ChallengeResult("Bloodlust", 0, 0, 0.8f, 100);
		int bloodlust = ChallengeCfg.instance.challengeSelected;
		Assert.Equal(1400, ScoreManager.instance.GetScore());
		Assert.Equal(3, GameManager.instance.rankWorld);
		Assert.Equal(40, LevelCfg.instance.addLevel);
		Assert.Equal("1000000000", SaveDataGame.instance.gameData.difficultyChallenge[bloodlust][..10]);
		Assert.Equal('3', SaveDataGame.instance.gameData.rankWorld1[bloodlust][0]);
		Assert.Equal('1', SaveGame.Load<SaveDataGame.GameData>("GameData").difficultyChallenge[bloodlust][0]);
		Assert.True(result.rankWhite.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Rank3"));
		UploadedRun(0);
		Assert.Equal(1400, LeaderboardCfg.instance.GetUserScore(0));
		JobScene.PressAnyKey();
		Assert.Equal("Scene_LevelResult", SceneManager.GetActiveScene().name);

		// Madhell world 2 replayed below its highest difficulty: ranked by time (53 s > 44 + 7), less exp, nothing unlocked
		SaveDataGame.instance.gameData.difficultyChallenge[1] = "03000000000000000000";
		result = ChallengeResult("Madhell", 1, 1, 0.5f, 53);
		Assert.Equal(1250, ScoreManager.instance.GetScore());
		Assert.Equal(0, GameManager.instance.rankWorld);
		Assert.Equal(21, LevelCfg.instance.addLevel);
		Assert.Equal("03000000000000000000", SaveDataGame.instance.gameData.difficultyChallenge[1]);

		// lost: back to the challenge menu, the run's objects gone
		result = ChallengeResult("Hellrisen", 2, 0, 0f, 30, false);
		Assert.False(result.lblRank.activeSelf);
		Assert.Equal('0', SaveDataGame.instance.gameData.difficultyChallenge[2][2]);
		JobScene.PressAnyKey();
		Assert.Equal("Scene_Challenge", SceneManager.GetActiveScene().name);
		Assert.True(GameManager.instance == null && TalentManager.instance == null);
	}

	static LevelResultScene LevelResult(int level, int exp, int addLevel)
	{
		SaveDataGame.instance.SetLevelExp(level);
		SaveDataGame.instance.gameData.exp = exp;
		LevelCfg.instance.addLevel = addLevel;
		JobScene.Load("Scene_LevelResult");
		GameObject scene = new GameObject("LevelResult", typeof(DurationObj));
		scene.SetActive(false);
		LevelResultScene levels = SceneParts.Fill(scene.AddComponent<LevelResultScene>());
		levels.widthBar = 2;
		levels.noLevel.AddComponent<TMPro.TextMeshProUGUI>();
		foreach (GameObject o in new[] { levels.iconRewards, levels.frameNoLevel, levels.noLevel }) o.transform.SetParent(levels.scroll.transform);
		scene.SetActive(true);
		EngineHost.Step(1);
		return levels;
	}

	static Color RewardIcon(LevelResultScene levels, int level) => levels.arrRewards[level].GetComponent<Image>().color;

	[Fact]
	public void LevelResultAddsExpAndALevelUpGrantsItsRewardShowsItAndSaves()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		JobScene.Run(2, 1);
		GameManager.instance.isWin = true;
		EngineHost.RunSeconds(1.1f);
		Assert.True(GlobalCfg.instance.isOnline);

		// level 4 with 100 exp + 42: past 100 + 10 x 4, level 5 and its 60 blight, the rest kept (shown at the bar's 140)
		LevelResultScene levels = LevelResult(4, 100, 42);
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f), RewardIcon(levels, 5));
		EngineHost.RunSeconds(3f);
		Assert.Equal(5, SaveDataGame.instance.GetLevelExp());
		Assert.Equal(2, SaveDataGame.instance.gameData.exp);
		Assert.Equal(60, SaveDataGame.instance.GetBlight());
		Assert.Equal(5, SaveGame.Load<SaveDataGame.GameData>("GameData").levelExp);
		Assert.Equal(60, SaveGame.Load<SaveDataGame.GameData>("GameData").blight);
		Assert.Equal(Color.white, RewardIcon(levels, 5));
		Assert.Equal("[BonusBlight]", levels.txtAvailable.text);
		Assert.Equal(4 + 2f / 150, levels.bar.transform.localScale.x, 4);

		// level 6 + 20: level 7's talent (Bruteheart) counts to the talents owned; no blight
		levels = LevelResult(6, 150, 20);
		EngineHost.RunSeconds(3f);
		Assert.Equal(7, SaveDataGame.instance.GetLevelExp());
		Assert.Equal(60, SaveDataGame.instance.GetBlight());
		Assert.Equal("Bruteheart", levels.txtNameReward.text);
		Assert.Equal("[TalentAvailable]", levels.txtAvailable.text);
		Steamworks.SteamUserStats.GetStat("STA_TalentsOwned", out int talents);
		Assert.Equal(1, talents);

		// too little for a level: exp only; the bar browses the rewards; Submit goes on to the next world
		levels = LevelResult(7, 0, 30);
		EngineHost.RunSeconds(3f);
		Assert.Equal(7, SaveDataGame.instance.GetLevelExp());
		Assert.Equal(30, SaveDataGame.instance.gameData.exp);
		Assert.False(levels.levelUp);
		Assert.Equal(8, levels.select);
		Tap(KeyCode.RightArrow);
		Assert.Equal(9, levels.select);
		Assert.Equal("PUArokWeapon3", levels.txtNameReward.text);
		Assert.Equal("???", levels.txtDscReward.text);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_InGame2", SceneManager.GetActiveScene().name);

		// at the top level nothing is added; a lost run ends at home without the run's objects
		GameManager.instance.isWin = false;
		levels = LevelResult(LevelCfg.instance.maxLevel, 0, 30);
		EngineHost.RunSeconds(3f);
		Assert.Equal(0, SaveDataGame.instance.gameData.exp);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_Home", SceneManager.GetActiveScene().name);
		Assert.True(GameManager.instance == null);
	}

	static RewardGachaScene Gacha()
	{
		JobScene.Load("Scene_Gacha");
		JobScene.Add<BarHp>("BarHp");
		GameObject scene = new GameObject("RewardGachaScene");
		scene.SetActive(false);
		RewardGachaScene gacha = SceneParts.Fill(scene.AddComponent<RewardGachaScene>());
		gacha.popUp.SetActive(false);
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = new GameObject("Pos" + i);
			slot.transform.position = new Vector3(i * 3 - 3, 0, 0);
			gacha.pos.Add(slot);
			CardGacha card = SceneParts.Fill(JobScene.Ui("Card" + i).AddComponent<CardGacha>());
			card.idx = i;
			card.transform.position = new Vector3(10, 0, 0);
			gacha.card.Add(card.gameObject);
		}
		SceneParts.Fill(gacha.cardPopUp.AddComponent<CardGacha>());
		gacha.txtSoul.gameObject.AddComponent<TxtSoul>();
		scene.SetActive(true);
		EngineHost.RunSeconds(1f);
		return gacha;
	}

	static string Pick(RewardGachaScene gacha, int moves)
	{
		for (int i = 0; i < moves; i++) Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		EngineHost.RunSeconds(1.2f);
		Assert.True(gacha.popUp.activeSelf);
		return gacha.card[moves].GetComponent<CardGacha>().rewardType;
	}

	[Fact]
	public void GachaDealsThreeCardsThePickedOneHealsOrAddsSoulsOrBlightThenTheNextWorld()
	{
		JobScene.Run(2, 1);
		GameManager.instance.isWin = true;
		TalentManager.instance.initialized = true;  // the run's talent shops did it
		float full = HPManager.instance.GetFullHp();
		HPManager.instance.SetHp(full - 50);
		RewardGachaScene gacha = Gacha();
		// dealt: a heal first, then the souls and the blight in some order, each moved to its slot
		Assert.Equal(new[] { "Heal", "Blight", "Soul" }, new[] { 0, 1, 2 }.Select(i => gacha.card[i].GetComponent<CardGacha>().rewardType).OrderBy(t => t != "Heal").ThenBy(t => t).ToArray());
		Assert.Equal(0f, gacha.card[1].transform.position.x);
		Assert.Equal(1, gacha.phase);
		Assert.Equal("Heal", Pick(gacha, 0));
		Assert.Equal(full - 10, HPManager.instance.GetHp());
		Assert.Equal(HPManager.instance.GetHp() + "/" + full, gacha.txtHp.text);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_InGame2", SceneManager.GetActiveScene().name);

		// world 4: the third card (souls or blight), then the portal shop before the last boss
		GameManager.instance.world = 4;
		gacha = Gacha();
		string reward = Pick(gacha, 2);
		Assert.Equal(reward == "Soul" ? 100 : 0, SoulManager.instance.GetSoul());
		Assert.Equal(SoulManager.instance.GetSoul().ToString(), gacha.txtSoul.text);
		Assert.Equal(reward == "Soul" ? 0 : 3, SaveDataGame.instance.GetBlight());
		Assert.Equal(SaveDataGame.instance.GetBlight().ToString(), gacha.txtBlight.text);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_PreInGame4", SceneManager.GetActiveScene().name);
		Assert.False(ScoreManager.instance.stopTime);
	}

	static ResurrectScene Resurrect()
	{
		HPManager.instance.SubtractHp(HPManager.instance.GetHp(), 0, false, true);
		EngineHost.RunSeconds(2.1f);
		Assert.Equal("Scene_Resurrect", SceneManager.GetActiveScene().name);
		GameObject scene = new GameObject("ResurrectScene");
		scene.SetActive(false);
		ResurrectScene resurrect = SceneParts.Fill(scene.AddComponent<ResurrectScene>());
		for (int i = 0; i < 3; i++)
		{
			resurrect.heart.Add(JobScene.Ui("Heart" + i).GetComponent<Image>());
			resurrect.whiteHeart.Add(JobScene.Ui("WhiteHeart" + i).GetComponent<Image>());
		}
		scene.SetActive(true);
		EngineHost.Step(1);
		return resurrect;
	}

	[Fact]
	public void AssistModeDeathUsesALifeAndReplaysTheWorldUntilNoLifeIsLeft()
	{
		JobScene.Run(1, 1);
		GameCfg.instance.assistMode = true;
		GameCfg.instance.assistLife = 2;
		ScoreManager.instance.initScore = 700;
		ScoreManager.instance.SetScore(900);
		JobScene.Load("Scene_InGame1");

		ResurrectScene resurrect = Resurrect();
		Assert.True(resurrect.heart.All(h => h.gameObject.activeSelf));
		Assert.Equal(1, GameCfg.instance.assistLife);
		EngineHost.RunSeconds(4.1f);
		Assert.Equal("Scene_InGame1", SceneManager.GetActiveScene().name);
		Assert.Equal(700, ScoreManager.instance.GetScore());
		Assert.Equal(HPManager.instance.GetFullHp(), HPManager.instance.GetHp());

		GameManager.instance.world = 4;
		resurrect = Resurrect();
		Assert.Equal(new[] { true, true, false }, resurrect.heart.Select(h => h.gameObject.activeSelf));
		EngineHost.RunSeconds(4.1f);
		Assert.Equal("Scene_InGame4", SceneManager.GetActiveScene().name);
		Assert.True(GameManager.instance.showBoss4);

		// no life left: the result
		resurrect = Resurrect();
		Assert.Equal(new[] { true, false, false }, resurrect.heart.Select(h => h.gameObject.activeSelf));
		Assert.Equal(-1, GameCfg.instance.assistLife);
		EngineHost.RunSeconds(4.1f);
		Assert.Equal("Scene_Result", SceneManager.GetActiveScene().name);
	}
}
