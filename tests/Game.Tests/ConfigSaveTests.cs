using System.IO;
using AmplifyBloom;
using BayatGames.SaveGameFree;
using UnityEngine;
using Xunit;

public class ConfigSaveTests : EngineTest
{
	static string SaveFile(string id) => Path.Combine(Application.persistentDataPath, id);

	// Boots a new session over the same save folder, as the game does when it is opened again.
	static void Reboot()
	{
		string path = Application.persistentDataPath;
		EngineHost.Reset();
		Application.persistentDataPath = path;
		Program.Boot();
		EngineHost.Step(1);
	}

	[Fact]
	public void ConfigBootFillsEveryCfgFromTheDataFilesAndASecondCopyDestroysItself()
	{
		Program.Boot();
		EngineHost.Step(1);

		Assert.Equal(4, GlobalCfg.instance.totalStagePerWorld);
		Assert.Equal(100, Char1Cfg.instance.maxHp);
		Assert.Equal(6f, Char1Cfg.instance.speed);
		Assert.Equal(new[] { 0, 100, 100, 100 }, Char1Cfg.instance.c1WpnAmmo);
		Assert.Equal(new[] { 50, 55, 55, 55 }, Char1Cfg.instance.c1HlbrkDmg);
		Assert.Equal(3f, Char1Cfg.instance.c1FireDpsDur);
		Assert.Null(Char1Cfg.instance.cfg);
		Assert.Equal(new[] { "Bloodlust", "Madhell", "Hellrisen", "Godslayer", "Deathrush" }, ChallengeCfg.instance.nameChallenge[..5]);
		Assert.Equal(1.75f, DeathRushCfg.instance.minionBonusTime[1]);
		Assert.Equal(new[] { 10000, 29999 }, new[] { RankCfg.instance.min[1], RankCfg.instance.max[1] });
		Assert.Equal(10, LevelCfg.instance.incExpNextLevel);
		Assert.Equal("Withered Heart", LevelCfg.instance.nameReward[2]);
		Assert.Equal("Relic", LevelCfg.instance.typeReward[2]);
		Assert.Equal(65, TalentCfg.instance.totTalent);
		Assert.Equal("Bloodwrath", TalentCfg.instance.nameTalent[64]);
		Assert.Equal(88, TalentCfg.instance.priceTalent[64]);
		Assert.Equal("Ethereal Cloak", RelicCfg.instance.nameRelic[3]);
		Assert.Equal(200, RelicCfg.instance.priceRelic[3]);
		Assert.True(RelicCfg.instance.availableRelic[3]);

		// A scene holding the persistent objects again: the new copies go, the first ones and their values stay.
		Char1Cfg firstChar = Char1Cfg.instance;
		GlobalCfg firstGlobal = GlobalCfg.instance;
		GameObject char1Again = new GameObject("Char1Cfg");
		char1Again.AddComponent<Char1Cfg>();
		GameObject challengeAgain = new GameObject("ChallengeCfg");
		challengeAgain.AddComponent<ChallengeCfg>();
		GameObject globalAgain = new GameObject("GlobalCfg");
		globalAgain.AddComponent<GlobalCfg>();
		Assert.True(globalAgain == null);
		EngineHost.Step(1);
		Assert.True(char1Again == null);
		Assert.True(challengeAgain == null);
		Assert.Same(firstChar, Char1Cfg.instance);
		Assert.Same(firstGlobal, GlobalCfg.instance);
		Assert.Equal(100, Char1Cfg.instance.maxHp);
		Assert.Equal("Madhell", ChallengeCfg.instance.nameChallenge[1]);
	}

	// The scene's GlobalCfg with its build setting, set in the editor before Awake.
	static GlobalCfg SceneGlobalCfg(GlobalCfg.publishEnum build, bool prologue = false, string defaultLanguage = "")
	{
		GameObject go = new GameObject("GlobalCfg");
		go.SetActive(false);
		GlobalCfg cfg = go.AddComponent<GlobalCfg>();
		cfg.build = build;
		cfg.prologue = prologue;
		cfg.warrior = GlobalCfg.nameHero.Zelos;
		cfg.defaultLanguage = defaultLanguage;
		go.SetActive(true);
		return cfg;
	}

	[Fact]
	public void GlobalCfgBuildSettingPicksConsoleExpoOrPrologueAndOnlineFromTheNetwork()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GlobalCfg cfg = SceneGlobalCfg(GlobalCfg.publishEnum.PS4);
		Assert.True(cfg.consoleRelease);
		Assert.False(cfg.steamEnable);
		Assert.True(cfg.isOnline);
		Assert.Equal("P", cfg.consoleInitial);
		Assert.Equal(2, cfg.heroSelected);

		EngineHost.Reset();
		cfg = SceneGlobalCfg(GlobalCfg.publishEnum.NintendoSwitch);
		Assert.False(cfg.isOnline);
		Assert.Equal("N", cfg.gamepadInitial);

		EngineHost.Reset();
		cfg = SceneGlobalCfg(GlobalCfg.publishEnum.SteamDefault, prologue: true);
		Assert.True(cfg.expoBuildRelease && cfg.prologueRelease && !cfg.consoleRelease);
	}

	[Fact]
	public void SaveDataKeepsBlightLevelAndOptionsAcrossSessionsAndClearDataStartsAfresh()
	{
		Program.Boot();
		EngineHost.Step(1);
		SaveDataGame save = SaveDataGame.instance;
		Assert.Equal(0, save.GetBlight());
		Assert.Equal(1, save.GetLevelExp());
		Assert.True(File.Exists(SaveFile("GameData")) && File.Exists(SaveFile("OptionData")));

		save.AddBLight(120);
		save.AddBLight(-20);
		save.AddLevelExp(2);
		save.gameData.unlockHero = "1100000000";
		save.SaveGameData();
		save.optionData.volSFX = 3;
		save.optionData.resWidth = 1280;
		save.optionData.resHeight = 720;
		save.optionData.fullscreen = false;
		save.SaveOptionData();
		Assert.DoesNotContain("unlockHero", File.ReadAllText(SaveFile("GameData")));

		Reboot();
		save = SaveDataGame.instance;
		Assert.Equal(100, save.GetBlight());
		Assert.Equal(3, save.GetLevelExp());
		Assert.Equal("1100000000", save.gameData.unlockHero);
		Assert.Equal(3, save.optionData.volSFX);
		Assert.Equal(0.3f, SoundManagerScript.instance.volSFX, 4);
		Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));

		save.SetLevelExp(7);
		save.SaveGameData();
		Assert.Equal(7, SaveGame.Load<SaveDataGame.GameData>("GameData").levelExp);
		save.ClearData();
		Assert.False(File.Exists(SaveFile("GameData")) || File.Exists(SaveFile("OptionData")));
		Reboot();
		Assert.Equal(0, SaveDataGame.instance.GetBlight());
		Assert.Equal(1, SaveDataGame.instance.GetLevelExp());
		Assert.Equal("1000000000", SaveDataGame.instance.gameData.unlockHero);
	}

	[Fact]
	public void AnOlderSaveIsPaddedToTheCurrentFormatAndItsOptionsApplied()
	{
		SaveDataGame.GameData old = new SaveDataGame.GameData();
		old.blight = 30;
		old.levelExp = 4;
		old.totNextExp = 0;
		old.maxDifficulty4 = 0;
		old.unlockHero = "11";
		old.notifikasi = "1";
		old.unlockChallenge = "1";
		old.difficultyChallenge[0] = "12";
		old.rankWorld3[9] = "";
		SaveDataGame.OptionData oldOptions = new SaveDataGame.OptionData();
		oldOptions.graphic = 0;
		oldOptions.volSFX = 2;
		oldOptions.resWidth = 1600;
		oldOptions.resHeight = 900;
		oldOptions.controlGamepad0 = oldOptions.controlGamepad1 = oldOptions.controlGamepad2 = null;
		SaveGame.Encode = true;
		SaveGame.Save("GameData", old);
		SaveGame.Save("OptionData", oldOptions);

		GameObject camera = new GameObject("Main Camera");
		AmplifyBloomEffect bloom = camera.AddComponent<AmplifyBloomEffect>();
		SceneGlobalCfg(GlobalCfg.publishEnum.SteamDefault, defaultLanguage: "de");
		Program.Boot();
		EngineHost.Step(1);

		SaveDataGame save = SaveDataGame.instance;
		Assert.Equal((30, 4, 100, 1), (save.GetBlight(), save.GetLevelExp(), save.gameData.totNextExp, save.gameData.maxDifficulty4));
		Assert.Equal("1100000000", save.gameData.unlockHero);
		Assert.Equal("1" + new string('0', 39), save.gameData.notifikasi);
		Assert.Equal("1" + new string('0', 29), save.gameData.unlockChallenge);
		Assert.Equal("12" + new string('0', 18), save.gameData.difficultyChallenge[0]);
		Assert.Equal(new string('0', 20), save.gameData.rankWorld3[9]);
		Assert.Equal(new[] { 0, 20, 19, 22, 18, 101 }, save.optionData.controlGamepad1);
		Assert.False(GlobalCfg.instance.dustParticle);
		Assert.Equal(0.2f, SoundManagerScript.instance.volSFX, 4);
		Assert.Equal((1600, 900), (Screen.width, Screen.height));
		Assert.Equal("de", save.optionData.lang);
		Assert.True(bloom.enabled);

		save.optionData.graphic = 3;
		save.SaveOptionData();
		Assert.True(GlobalCfg.instance.dustParticle);
		Assert.False(bloom.enabled);
	}

	[Fact]
	public void AnExpoBuildUnlocksTheShowContentAndWritesNoSave()
	{
		SceneGlobalCfg(GlobalCfg.publishEnum.Expo);
		Program.Boot();
		EngineHost.Step(1);
		SaveDataGame save = SaveDataGame.instance;
		Assert.Equal("1100000000", save.gameData.unlockHero);
		Assert.Equal(new string('1', 30), save.gameData.unlockChallenge);
		Assert.True(save.gameData.boughtRelic[49]);
		save.AddBLight(10);
		save.SaveGameData();
		save.SaveOptionData();
		Assert.Equal(10, save.gameData.blight);
		Assert.False(File.Exists(SaveFile("GameData")) || File.Exists(SaveFile("OptionData")));

		EngineHost.Reset();
		SceneGlobalCfg(GlobalCfg.publishEnum.SteamDefault, prologue: true);
		Program.Boot();
		EngineHost.Step(1);
		Assert.True(SaveDataGame.instance.gameData.boughtRelic[6]);
		Assert.False(SaveDataGame.instance.gameData.boughtRelic[7]);
		Assert.True(File.Exists(SaveFile("OptionData")));
		Assert.False(File.Exists(SaveFile("GameData")));
	}
}
