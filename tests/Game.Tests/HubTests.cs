using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HubTests : EngineTest
{
	// The first scene, with the scene-held values the hub reads from GlobalCfg (the hero set in the editor, hero prices).
	static void Boot(int blight)
	{
		Program.Boot();
		GlobalCfg.instance.heroSelected = 1;
		GlobalCfg.instance.priceHero = new[] { 0, 300, 600 };
		SaveDataGame.instance.AddBLight(blight);
		EngineHost.Step(1);
	}

	// The relic prefabs under Resources/Relic: the icon with its price, name, image and equip mark.
	static void RelicPrefabs()
	{
		foreach (string name in RelicCfg.instance.nameRelic)
		{
			if (name == null) continue;
			GameObject prefab = (GameObject)Resources.Load("Relic/Relic" + name);
			if (prefab.GetComponent<RelicIcon>() != null) continue;
			prefab.AddComponent<Image>();
			RelicIcon icon = prefab.AddComponent<RelicIcon>();
			icon.relicName = name.Replace(" ", "");
			GameObject equip = new GameObject("Equip");
			equip.transform.SetParent(prefab.transform, false);
			icon.equip = equip.AddComponent<Image>();
		}
	}

	// Scene_Home (hero select and the relic page) or Scene_Challenge (hero select and the gauntlet rows).
	static HomeManager Hub(string scene)
	{
		SceneManager.LoadScene(scene);
		EngineHost.Step(1);
		GameObject page = new GameObject("Page2");                 // made first: its Update runs before the hub's, as the game expects
		page.SetActive(false);
		RelicSceneManager relics = null;
		ChallengeSceneManager challenge = null;
		if (scene == "Scene_Home")
		{
			RelicPrefabs();
			page.AddComponent<DurationObj>();
			relics = page.AddComponent<RelicSceneManager>();
			SceneParts.Fill(relics, ("arrPosRelic", 5));
			relics.panelConfirm.SetActive(false);
		}
		else
		{
			challenge = page.AddComponent<ChallengeSceneManager>();
			challenge.enabled = false;                              // enabled when a hero is picked
			SceneParts.Fill(challenge, ("arrPos", 3), ("arrBar", 3), ("arrLockBar", 2));
		}
		GameObject home = new GameObject("HomeManager");
		home.SetActive(false);
		home.AddComponent<DurationObj>();
		HomeManager h = home.AddComponent<HomeManager>();
		CharSelection cs = home.AddComponent<CharSelection>();
		SceneParts.Fill(h);
		SceneParts.Fill(cs, ("arrCharImage", 3), ("arrCharSkin", 3));
		cs.durability = new List<int> { 6, 4, 8 };
		cs.power = new List<int> { 6, 8, 4 };
		cs.agility = new List<int> { 5, 6, 7 };
		cs.speed = new List<int> { 5, 7, 6 };
		h.panelLeaderboard.SetActive(false);
		h.panelConsole.SetActive(false);
		h.relicScene = relics;
		h.challengeScene = challenge;
		page.SetActive(true);
		home.SetActive(true);
		EngineHost.Step(1);
		return h;
	}

	static void Wait(float s) => EngineHost.RunSeconds(s);

	[Fact]
	public void HomeStartResetsTheRunAndShowsProgressThenAHeroAndARelicStartTheQuestInTheFirstWorld()
	{
		Boot(500);
		SaveDataGame.instance.gameData.exp = 60;
		SaveDataGame.instance.gameData.maxDifficulty = 4;
		GameCfg.instance.addMinionDmg = 1f;                         // left from the last run
		GameCfg.instance.assistMode = true;
		HomeManager h = Hub("Scene_Home");
		Assert.Equal((0f, false, 8), (GameCfg.instance.addMinionDmg, GameCfg.instance.assistMode, GameCfg.instance.totChunkPerLevel));
		Assert.Equal(("1", "500"), (h.txtLevel.text, h.txtBlight.text));
		Assert.Equal(60f / (100 + LevelCfg.instance.incExpNextLevel), h.barExp.transform.localScale.x, 4);
		Assert.Equal(4, GlobalCfg.instance.questDifficulty);

		Tap(KeyCode.Return);                                        // Arok: on to the relic page
		Assert.Equal(1, h.warriorPage);
		Wait(0.6f);
		Tap(KeyCode.Escape);                                        // back to the heroes
		Assert.Equal(0, h.warriorPage);
		Wait(0.6f);
		Tap(KeyCode.Return);
		Wait(0.6f);
		Tap(KeyCode.Return);                                        // Hellbane, owned: the run starts
		Assert.False(h.controlEnabled);
		Assert.Equal("Quest Mode", LeaderboardCfg.instance.showingMode);
		Assert.False(GlobalCfg.instance.isChallenge || GlobalCfg.instance.isWeeklyChallenge);
		Assert.NotNull(RelicManager.instance.GetComponent<RelicHellbane>());
		Assert.Equal(5f, RelicManager.instance.relicDamage);
		Assert.Equal((0.25f, 0.1f, 0.25f, 8), (GameCfg.instance.addMinionDmg, GameCfg.instance.addTalentCost, GameCfg.instance.addBossDmg, GameCfg.instance.totChunkPerLevel));
		Wait(2.1f);
		Assert.Equal("Scene_InGame1", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CancelOnTheHeroPageGoesBackToTheMainMenu()
	{
		Boot(0);
		Hub("Scene_Home");
		Tap(KeyCode.Escape);
		Assert.Equal("Scene_MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void HeroesTurnWithLeftRightAndALockedHeroIsBoughtWithBlightOnlyWhenAffordable()
	{
		Boot(400);
		GlobalCfg.instance.heroSelected = 3;                        // a locked hero last picked: back to Arok
		HomeManager h = Hub("Scene_Home");
		CharSelection cs = CharSelection.instance;
		Assert.Equal(1, GlobalCfg.instance.heroSelected);
		Assert.Equal("0", cs.priceHero.text);                       // Arok's price, not Zelos's
		Tap(KeyCode.LeftArrow);                                     // wraps round to Sydna (600)
		Assert.Equal(3, GlobalCfg.instance.heroSelected);
		Assert.Equal("600", cs.priceHero.text);
		Assert.True(cs.lockChar.activeSelf && cs.txtMoreBlight.activeSelf);
		Tap(KeyCode.Return);                                        // a mistake: 400 blight is not enough
		Assert.Equal(400, SaveDataGame.instance.GetBlight());
		Assert.Equal("1000000000", SaveDataGame.instance.gameData.unlockHero);
		Assert.Equal(0, h.warriorPage);
		Tap(KeyCode.RightArrow);                                    // Arok, then Zelos (300)
		Tap(KeyCode.RightArrow);
		Assert.Equal((2, "300"), (GlobalCfg.instance.heroSelected, cs.priceHero.text));
		Assert.False(cs.txtMoreBlight.activeSelf);
		Tap(KeyCode.Return);                                        // bought and saved
		Assert.Equal(100, SaveDataGame.instance.GetBlight());
		Assert.Equal("1100000000", SaveDataGame.instance.gameData.unlockHero);
		Assert.False(cs.lockChar.activeSelf);
		SaveDataGame.GameData saved = BayatGames.SaveGameFree.SaveGame.Load<SaveDataGame.GameData>("GameData");
		Assert.Equal(("1100000000", 100), (saved.unlockHero, saved.blight));
		Tap(KeyCode.Return);                                        // now owned: on to the relics
		Assert.Equal(1, h.warriorPage);
	}

	[Fact]
	public void RelicsListFromTheCatalogueALockedOneIsBoughtWithBlightAndPickingOneStartsTheRunWithItsEffect()
	{
		Boot(300);
		SaveDataGame.instance.gameData.boughtRelic[9] = true;      // Veiled Eye: not on sale, but owned
		HomeManager h = Hub("Scene_Home");
		RelicSceneManager r = h.relicScene;
		Assert.Equal(8, r.arrRelic.Count);
		Assert.Equal("1/8", r.txtPaging.text);
		Assert.Equal("VeiledEye", r.arrRelic[7].GetComponent<RelicIcon>().relicName);
		Tap(KeyCode.Return);                                        // hero chosen: the relic page
		Wait(0.6f);
		Tap(KeyCode.RightArrow);                                    // Pyrebrand, 150, not owned
		Assert.Equal(("2/8", "150"), (r.txtPaging.text, r.txtPrice.text));
		Assert.True(r.lockObject.activeSelf);
		Tap(KeyCode.Return);                                        // asks first; Cancel keeps the blight
		Assert.True(r.panelConfirm.activeSelf);
		Tap(KeyCode.Escape);
		Assert.False(r.panelConfirm.activeSelf);
		Assert.Equal(1, h.warriorPage);
		Tap(KeyCode.Return); Tap(KeyCode.Return);                   // bought and saved
		Assert.Equal(150, SaveDataGame.instance.GetBlight());
		Assert.True(BayatGames.SaveGameFree.SaveGame.Load<SaveDataGame.GameData>("GameData").boughtRelic[1]);
		Assert.False(r.panelConfirm.activeSelf || r.lockObject.activeSelf);
		Tap(KeyCode.RightArrow); Tap(KeyCode.RightArrow);           // Ethereal Cloak, 200: a mistake, too dear
		Assert.True(r.txtMoreBlight.activeSelf);
		Tap(KeyCode.Return);
		Assert.False(r.panelConfirm.activeSelf);
		Assert.Equal(150, SaveDataGame.instance.GetBlight());
		Tap(KeyCode.LeftArrow); Tap(KeyCode.LeftArrow);
		Tap(KeyCode.Return);                                        // Pyrebrand picked: the run starts with it
		Assert.Equal("Pyrebrand", RelicManager.instance.relicName);
		Assert.Equal((2, 1.5f), (RelicManager.instance.defaultWeapon, RelicManager.instance.multiplyCapacityWeapon));
		Assert.NotNull(RelicManager.instance.GetComponent<RelicPyrebrand>());
		Wait(2.1f);
		Assert.Equal("Scene_InGame1", SceneManager.GetActiveScene().name);
		Assert.Equal(2, RelicManager.instance.defaultWeapon);
	}

	static string Effect(RelicManager m)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (FieldInfo f in typeof(RelicManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.Name != "idxRelic" && f.Name != "relicName" && f.Name != "arrRelicComponent") sb.Append(f.Name).Append('=').Append(f.GetValue(m)).Append(';');
		}
		return sb.ToString();
	}

	[Fact]
	public void ARelicTakenByItsCatalogueNameSetsItsOwnEffectAndReplacesTheOneBefore()
	{
		Boot(0);
		RelicManager m = RelicManager.instance;
		// numbers, two flags, a flag on by default turned off (and a name with a space), three fields
		List<string> names = new List<string> { "Pyrebrand", "Sealed Gate", "Iron Anchor", "Withered Heart" };
		Assert.Subset(new HashSet<string>(RelicCfg.instance.nameRelic), new HashSet<string>(names));
		string none = Effect(m);
		Dictionary<string, string> effects = new Dictionary<string, string>();
		foreach (string name in names)
		{
			m.AddRelic("Relic" + name);
			EngineHost.Step(1);
			Component only = Assert.Single(m.GetComponents<MonoBehaviour>(), c => c != m);
			Assert.Equal("Relic" + name.Replace(" ", ""), only.GetType().Name);
			effects[name] = Effect(m);
			Assert.NotEqual(none, effects[name]);
		}
		Assert.Equal(names.Count, new HashSet<string>(effects.Values).Count);  // each relic its own effect
		names.Reverse();
		foreach (string name in names)                                 // the one before leaves nothing behind
		{
			m.AddRelic("Relic" + name);
			EngineHost.Step(1);
			Assert.Equal(effects[name], Effect(m));
		}
	}

	static bool Showing(GameObject go, string state) => go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

	[Fact]
	public void GauntletRowsFollowTheSaveDataALockedOneRefusesAndSubmitSetsUpMadhellOrDeathrushAndStartsIt()
	{
		Boot(0);
		SaveDataGame.GameData g = SaveDataGame.instance.gameData;
		g.unlockChallenge = "100101000000000000000000000000";  // Bloodlust I, Madhell I and III
		g.difficultyChallenge[1] = "20000000000000000000";      // Madhell I cleared up to difficulty 3
		g.difficultyChallenge[4] = "30300000000000000000";
		g.rankWorld1[1] = "03000000000000000000";
		Hub("Scene_Challenge");
		ChallengeSceneManager c = HomeManager.instance.challengeScene;
		Tap(KeyCode.Return);                                        // hero picked: the gauntlet rows
		Assert.True(c.enabled);
		Assert.Equal(new List<string> { "Bloodlust", "Madhell", "Hellrisen", "Godslayer", "Deathrush" }, c.arrChallenge);
		Assert.Equal("100101000101101000000000000000", g.unlockChallenge); // Madhell unlocks Godslayer and Deathrush
		Assert.Equal('1', g.notifikasi[0]);
		Assert.Equal("Bloodlust", c.txtTitle.GetComponent<Text>().text);

		Tap(KeyCode.RightArrow);                                    // Madhell: at its best difficulty, no rank yet
		Assert.Equal(("Madhell", 2), (ChallengeCfg.instance.challengeTitle, ChallengeCfg.instance.difficultySelected));
		Assert.Equal("3", c.txtDifficulty.text);
		Assert.False(c.boxRank.activeSelf);
		Tap(KeyCode.DownArrow); Tap(KeyCode.DownArrow); Tap(KeyCode.LeftArrow); // difficulty 2: its rank shows
		Assert.True(c.boxRank.activeSelf && Showing(c.rankWhite, "rank3") && Showing(c.rankRed, "RankRed3"));
		Tap(KeyCode.RightArrow); Tap(KeyCode.RightArrow);           // no higher than cleared
		Assert.Equal(2, ChallengeCfg.instance.difficultySelected);
		Tap(KeyCode.UpArrow); Tap(KeyCode.RightArrow);              // Madhell II: locked, Submit refused
		Assert.True(c.lockChallenge.activeSelf);
		Tap(KeyCode.Return);
		Assert.True(HomeManager.instance.controlEnabled);
		Tap(KeyCode.LeftArrow); Tap(KeyCode.Return);                // Madhell I starts with one hp
		Assert.Equal(1, RelicManager.instance.startHp);
		Assert.True(GlobalCfg.instance.isChallenge);
		Assert.Equal("Madhell I", LeaderboardCfg.instance.showingMode);
		Wait(2.6f);
		Assert.Equal("Scene_InGame1", SceneManager.GetActiveScene().name);

		Hub("Scene_Challenge");
		Tap(KeyCode.Return);
		Tap(KeyCode.RightArrow); Tap(KeyCode.RightArrow); Tap(KeyCode.RightArrow); // Deathrush
		Tap(KeyCode.DownArrow); Tap(KeyCode.LeftArrow);             // world III
		Assert.Equal(("Deathrush", 2, 3), (ChallengeCfg.instance.challengeTitle, ChallengeCfg.instance.worldSelected, ChallengeCfg.instance.difficultySelected));
		Tap(KeyCode.Return);                                        // timed, from the difficulty's starting time
		Assert.True(ChallengeCfg.instance.questMode && ChallengeCfg.instance.timerOn);
		Assert.Equal(4, GlobalCfg.instance.questDifficulty);
		Assert.True(ChallengeCfg.instance.time > 0);
		Assert.Equal((float)DeathRushCfg.instance.startingTime[3], ChallengeCfg.instance.time);
		Assert.Equal(DeathRushCfg.instance.minionBonusTime[3], ChallengeCfg.instance.extendTime);
		Assert.Equal("Deathrush III", LeaderboardCfg.instance.showingMode);
		Wait(2.6f);
		Assert.Equal("Scene_InGame3", SceneManager.GetActiveScene().name);
	}
}
