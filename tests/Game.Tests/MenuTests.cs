using System.Collections.Generic;
using System.Linq;
using BayatGames.SaveGameFree;
using FMODUnity;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
	static string Scene => SceneManager.GetActiveScene().name;

	static void GoToScene(string name)
	{
		SceneManager.LoadScene(name);
		EngineHost.Step(1);
	}

	static GameObject Child(string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	static bool SfxPlayed(string name) => RuntimeManager.playedOneShots.Any(s => s.path == "event:/SFX/" + name);

	static FMOD.Studio.EventInstanceState Music => FMODMusicScript.instance.audioevent.State;

	// ---------- Cutscenes ----------

	class CutsceneScene
	{
		public Cutscene cutscene;
		public PageCutscene page1, page2;
		public Text speaker, line;
	}

	// A cutscene scene: two pages (the first turns to the second, the second goes to `lastScene`), the hero art and texts.
	static CutsceneScene BuildCutscene(string lastScene)
	{
		CutsceneScene s = new CutsceneScene();
		GameObject root = new GameObject("Cutscene");
		Cutscene c = s.cutscene = root.AddComponent<Cutscene>();
		GameObject p1 = Child("Page1"), p2 = Child("Page2", false);
		c.page.Add(p1.AddComponent<Animator>());
		c.page.Add(p2.AddComponent<Animator>());
		s.page1 = p1.AddComponent<PageCutscene>();
		s.page1.nextPage = c.page[1];
		s.page2 = p2.AddComponent<PageCutscene>();
		s.page2.nextScene = lastScene;
		c.gamepad = Child("Gamepad");
		c.keyboard = Child("Keyboard");
		c.arok1 = Child("Arok1"); c.arok2 = Child("Arok2");
		c.zelos1 = Child("Zelos1"); c.zelos2 = Child("Zelos2");
		c.sydna1 = Child("Sydna1"); c.sydna2 = Child("Sydna2");
		GameObject speaker = Child("Speaker");
		s.speaker = speaker.AddComponent<Text>();
		c.textSpeaker = speaker.AddComponent<Localize>();
		GameObject line = Child("Line");
		s.line = line.AddComponent<Text>();
		line.AddComponent<Localize>().mTerm = "Ending1";
		c.arrText.Add(s.line);
		EngineHost.Step(1);
		return s;
	}

	[Fact]
	public void CutscenesPlayTheirMusicAndArtTurnPagesAndSkipToTheSceneThatFollows()
	{
		Program.Boot();
		GoToScene("Scene_Intro");
		CutsceneScene s = BuildCutscene("Scene_MainMenu");
		Assert.Equal("event:/BGM/intro", Music.path);
		Assert.Equal(FMOD.Studio.PLAYBACK_STATE.PLAYING, Music.playbackState);
		Assert.Equal(0.2f, Music.volume, 4);
		Assert.True(s.cutscene.keyboard.activeSelf && !s.cutscene.gamepad.activeSelf);
		s.page1.SendMessage("NextScene");
		Assert.False(s.page1.gameObject.activeSelf);
		Assert.True(s.page2.gameObject.activeSelf);
		Assert.Equal("Scene_Intro", Scene);
		InputGameManager.instance.deviceType = "Gamepad";
		EngineHost.Step(1);
		Assert.True(s.cutscene.gamepad.activeSelf && !s.cutscene.keyboard.activeSelf);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_MainMenu", Scene);
		Assert.True(SfxPlayed("buttonStart"));

		// The ending, for Sydna: her art and her lines; Skip → result.
		GlobalCfg.instance.heroSelected = 3;
		GoToScene("Scene_Ending");
		s = BuildCutscene("");
		Assert.Equal("event:/BGM/ending", Music.path);
		Assert.True(s.cutscene.sydna1.activeSelf && s.cutscene.sydna2.activeSelf);
		Assert.False(s.cutscene.arok1.activeSelf || s.cutscene.zelos2.activeSelf);
		Assert.Equal("IntroSpeaker3", s.speaker.text);
		Assert.Equal("Ending1Sydna", s.line.text);
		s.page1.SendMessage("NextScene");
		s.page2.SendMessage("NextScene");    // last page without a next scene: stays
		EngineHost.Step(1);
		Assert.Equal("Scene_Ending", Scene);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_Result", Scene);

		// A hero's own ending: its music; the last page's event goes on, Skip goes to the early ending.
		GlobalCfg.instance.heroSelected = 2;
		GoToScene("Scene_Ending2");
		s = BuildCutscene("Scene_MainMenu");
		Assert.Equal("event:/BGM/ending_zelos", Music.path);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_EndingEarly", Scene);

		GoToScene("Scene_Ending1");
		s = BuildCutscene("Scene_MainMenu");
		Assert.Equal("event:/BGM/ending_arok", Music.path);
		Tap(KeyCode.Return);    // Zelos is playing: Arok's ending is not his, Skip does nothing
		Assert.Equal("Scene_Ending1", Scene);
		s.page1.SendMessage("NextScene");
		s.page2.SendMessage("NextScene");
		EngineHost.Step(1);
		Assert.Equal("Scene_MainMenu", Scene);
	}

	[Fact]
	public void APrologueBuildSendsTheLogoIntroAndLastPageToTheDemoMenu()
	{
		Program.Boot();
		GlobalCfg.instance.prologue = GlobalCfg.instance.prologueRelease = true;
		new GameObject("Logo").AddComponent<LogoRensarexManager>().changeScene = "Scene_Intro";
		EngineHost.RunSeconds(3.6f);
		Assert.Equal("Scene_DemoMainMenu", Scene);

		GoToScene("Scene_Intro");
		BuildCutscene("Scene_MainMenu");
		Tap(KeyCode.Return);
		Assert.Equal("Scene_DemoMainMenu", Scene);

		GoToScene("Scene_Intro");
		CutsceneScene s = BuildCutscene("Scene_MainMenu");
		s.page1.SendMessage("NextScene");
		s.page2.SendMessage("NextScene");
		EngineHost.Step(1);
		Assert.Equal("Scene_DemoMainMenu", Scene);
	}

	// ---------- Language picker ----------

	static LanguageSceneManager BuildLanguageScene(params string[] codes)
	{
		GameObject go = new GameObject("LanguageSceneManager");
		LanguageSceneManager m = go.AddComponent<LanguageSceneManager>();
		for (int i = 0; i < codes.Length; i++)
		{
			GameObject flag = Child("Flag" + codes[i]);
			flag.transform.position = new Vector3(i * 4f, 0f, 0f);
			flag.AddComponent<SpriteRenderer>();
			flag.AddComponent<Flag>().langCode = codes[i];
			m.arrFlag.Add(flag);
		}
		m.durRotation = 0.3f;
		m.whiteFlashUI = Child("WhiteFlash").AddComponent<Image>();
		m.blackTransitionUI = Child("BlackTransition").AddComponent<Image>();
		m.whiteFlashUI.enabled = m.blackTransitionUI.enabled = false;
		EngineHost.Step(1);
		return m;
	}

	[Fact]
	public void LanguagePickerRotatesTheFlagsSetsTheLanguageAndKeepsItIntoTheMainMenu()
	{
		Program.Boot();
		GoToScene("Scene_Language");
		LanguageSceneManager m = BuildLanguageScene("en-US", "ja", "de", "fr");
		Assert.Equal("en-US", LocalizationManager.CurrentLanguageCode);
		Assert.Equal(1, m.arrFlag[0].GetComponent<SpriteRenderer>().sortingOrder);

		Tap(KeyCode.RightArrow);
		Assert.Equal("ja", LocalizationManager.CurrentLanguageCode);
		EngineHost.RunSeconds(0.5f);
		SpriteRenderer ja = m.arrFlag[1].GetComponent<SpriteRenderer>();
		Assert.Equal((0f, 1f, 1), (m.arrFlag[1].transform.position.x, m.arrFlag[1].transform.localScale.x, ja.sortingOrder));
		Assert.Equal(Color.white, ja.color);
		Assert.Equal((-4f, 0.5f), (m.arrFlag[0].transform.position.x, m.arrFlag[0].transform.localScale.x));

		Tap(KeyCode.LeftArrow);
		Tap(KeyCode.LeftArrow);    // past the first flag: round to the last
		Assert.Equal((3, "fr"), (m.buttonSelect, LocalizationManager.CurrentLanguageCode));
		Tap(KeyCode.RightArrow);    // past the last flag: round to the first
		Tap(KeyCode.RightArrow);
		Assert.Equal((1, "ja"), (m.buttonSelect, LocalizationManager.CurrentLanguageCode));
		Assert.True(SfxPlayed("buttonList"));

		Tap(KeyCode.Return);
		Tap(KeyCode.RightArrow);    // the flags no longer move once chosen
		Assert.Equal((1, "ja"), (m.buttonSelect, LocalizationManager.CurrentLanguageCode));
		Assert.True(m.whiteFlashUI.enabled);
		EngineHost.RunSeconds(1f);
		Assert.True(m.blackTransitionUI.enabled);
		Assert.Equal("Scene_Language", Scene);
		EngineHost.RunSeconds(1f);
		Assert.Equal("Scene_MainMenu", Scene);
		Assert.Equal("ja", LocalizationManager.CurrentLanguageCode);
	}

	// ---------- Main menu ----------

	static GameObject UI(string name, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.SetActive(active);
		return go;
	}

	static List<GameObject> Rows(string name, int count, System.Type graphic)
	{
		List<GameObject> rows = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			GameObject row = UI(name + i);
			row.AddComponent(graphic);
			row.AddComponent<Animator>();
			if (graphic == typeof(Text)) row.AddComponent<Localize>();
			rows.Add(row);
		}
		return rows;
	}

	static Text LocalizedText(string name)
	{
		GameObject go = UI(name);
		go.AddComponent<Localize>();
		return go.AddComponent<Text>();
	}

	static MainMenuManager BuildMainMenu(string version = "")
	{
		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("CamObject").AddComponent<CamObject>();

		GameObject rewardsGo = UI("Rewards");
		rewardsGo.AddComponent<DurationObj>();
		LevelResultScene rewards = rewardsGo.AddComponent<LevelResultScene>();
		rewards.iconRewards = UI("IconRewards");
		rewards.iconRewards.AddComponent<Image>();
		rewards.iconRewards.AddComponent<Animator>();
		rewards.frameNoLevel = UI("FrameNoLevel");
		rewards.frameNoLevel.AddComponent<Animator>();
		rewards.noLevel = UI("NoLevel");
		rewards.noLevel.AddComponent<TMPro.TextMeshProUGUI>();
		rewards.txtNameReward = LocalizedText("NameReward");
		rewards.txtDscReward = LocalizedText("DscReward");
		rewards.txtAvailable = LocalizedText("Available");
		rewards.widthBar = 2;
		SceneParts.Fill(rewards, true);

		GameObject grimGo = UI("Grimoire");
		grimGo.AddComponent<DurationObj>();
		grimGo.SetActive(false);
		GrimmoireManager grim = grimGo.AddComponent<GrimmoireManager>();
		grim.listArrEnemy = new[] { 1, 2, 3 };
		grim.grim = UI("GrimRow");
		grim.grim.AddComponent<Text>();
		grim.grim.AddComponent<Localize>();
		grim.txtTitle = LocalizedText("GrimTitle").gameObject;
		grim.txtDesc = LocalizedText("GrimDesc").gameObject;
		grim.enemy = UI("Enemy");
		grim.enemy.AddComponent<Animator>();
		grim.enemy.AddComponent<Image>();
		SceneParts.Fill(grim, true);
		grimGo.SetActive(true);

		GameObject optionsGo = UI("GameOptions");
		optionsGo.AddComponent<DurationObj>();
		GameOptions options = optionsGo.AddComponent<GameOptions>();
		options.arrSelector = Rows("Selector", 11, typeof(SpriteRenderer));
		options.arrBarSFX = Rows("BarSFX", 8, typeof(SpriteRenderer));
		options.arrBarMusic = Rows("BarMusic", 8, typeof(SpriteRenderer));
		options.textLang = LocalizedText("Lang"); options.textRes = LocalizedText("Res");
		options.textGraphic = LocalizedText("Graphic"); options.textShake = LocalizedText("Shake");
		options.textDynamicZoom = LocalizedText("DynamicZoom"); options.textScreenEffect = LocalizedText("ScreenEffect");
		SceneParts.Fill(options, true);

		GameObject go = new GameObject("MainMenuManager");
		go.AddComponent<DurationObj>();
		MainMenuManager m = go.AddComponent<MainMenuManager>();
		m.rewardsScene = rewards;
		m.grimScene = grim;
		m.arrBtnSelect = Rows("Button", 6, typeof(SpriteRenderer));
		m.arrTxtSelect = Rows("ButtonText", 6, typeof(Text));
		m.arrBtnSelect2 = Rows("Mode", 3, typeof(SpriteRenderer));
		m.arrTxtSelect2 = Rows("ModeText", 3, typeof(Text));
		m.notifikasi = Rows("Badge", 2, typeof(SpriteRenderer));
		m.scrollText = UI("ScrollText");
		m.scrollText.AddComponent<Scrollbar>();
		m.creditsScroll = UI("CreditsScroll");
		m.dustPart1 = UI("Dust1"); m.dustPart2 = UI("Dust2"); m.cloud = UI("Cloud");
		SceneParts.Fill(m, true);
		m.version.text = version;
		EngineHost.Step(1);
		return m;
	}

	static string Selected(List<GameObject> buttons) =>
		string.Join("", buttons.Select(b => b.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Select") ? "S" : "-"));

	// The intro camera slide, cut short by Submit as a player does.
	static MainMenuManager OpenMainMenu(string version = "")
	{
		GoToScene("Scene_MainMenu");
		MainMenuManager m = BuildMainMenu(version);
		EngineHost.RunSeconds(0.2f);
		Tap(KeyCode.Return);
		EngineHost.RunSeconds(0.6f);
		return m;
	}

	[Fact]
	public void MainMenuStartOpensQuestGauntletOrWeeklyEachInItsScene()
	{
		Program.Boot();
		foreach ((int right, string scene) in new[] { (0, "Scene_Home"), (1, "Scene_Challenge"), (3, "Scene_WeeklyChallenge") })
		{
			SaveDataGame.instance.gameData.notifikasi = "1" + new string('0', 39);
			MainMenuManager m = OpenMainMenu();
			Assert.Equal("event:/BGM/Menu", Music.path);
			Assert.True(m.controlEnable && m.panelMainMenu.activeSelf && m.title.activeSelf);
			Assert.Equal("S-----", Selected(m.arrBtnSelect));
			Tap(KeyCode.Return);
			Assert.True(m.panelStart.activeSelf);
			Assert.False(m.panelMainMenu.activeSelf || m.title.activeSelf);
			for (int i = 0; i < right; i++) Tap(KeyCode.RightArrow);    // the third press finds no fourth mode
			Assert.Equal(new[] { "S--", "-S-", "--S" }[System.Math.Min(right, 2)], Selected(m.arrBtnSelect2));
			Tap(KeyCode.Return);
			Assert.False(m.controlEnable);
			Tap(KeyCode.Return);    // a second Submit during the transition starts nothing more
			EngineHost.RunSeconds(5.5f);
			Assert.Equal("Scene_MainMenu", Scene);
			EngineHost.RunSeconds(0.2f);
			Assert.Equal(scene, Scene);
			Assert.True(GameManager.instance == null);
			Assert.Equal(scene == "Scene_Home" ? '1' : '0', SaveDataGame.instance.gameData.notifikasi[0]);
		}
		Assert.Equal('0', SaveGame.Load<SaveDataGame.GameData>("GameData").notifikasi[0]);
	}

	[Fact]
	public void MainMenuRowsOpenRewardsGrimoireOptionsCreditsAndQuitAndCancelComesBack()
	{
		Program.Boot();
		SaveDataGame.instance.gameData.notifikasi = "01" + new string('0', 38);
		SaveDataGame.instance.gameData.grimmoire = "01" + new string('0', 38);
		MainMenuManager m = OpenMainMenu();
		Assert.False(m.notifikasi[0].activeSelf);
		Assert.True(m.notifikasi[1].activeSelf);

		Tap(KeyCode.DownArrow);
		Assert.Equal("-S----", Selected(m.arrBtnSelect));
		Tap(KeyCode.Return);
		Assert.True(m.panelRewards.activeSelf && m.rewardsScene.enabled);
		EngineHost.Step(1);
		Assert.True(m.rewardsScene.controlEnabled);
		Tap(KeyCode.Escape);
		Assert.False(m.panelRewards.activeSelf || m.rewardsScene.enabled);
		Assert.True(m.panelMainMenu.activeSelf);
		Assert.Equal("-S----", Selected(m.arrBtnSelect));

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.True(m.panelGrimmoire.activeSelf && m.grimScene.enabled);
		Assert.Equal("?????", m.grimScene.arrGrim[0].GetComponent<Text>().text);
		Assert.NotEqual("?????", m.grimScene.arrGrim[1].GetComponent<Text>().text);
		Assert.Equal('0', SaveGame.Load<SaveDataGame.GameData>("GameData").notifikasi[1]);
		EngineHost.Step(2);
		Assert.False(m.notifikasi[1].activeSelf);
		Tap(KeyCode.Escape);
		Assert.False(m.panelGrimmoire.activeSelf || m.grimScene.enabled);

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.True(m.panelOptions.activeSelf && m.panelGame.activeSelf && GameOptions.instance.arrSelector[0].activeSelf);
		SaveDataGame.instance.optionData.volSFX = 1;
		Tap(KeyCode.Escape);    // leaving the options saves them
		Assert.False(m.panelOptions.activeSelf);
		Assert.Equal(1, SaveGame.Load<SaveDataGame.OptionData>("OptionData").volSFX);

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.True(m.panelCredits.activeSelf);
		EngineHost.RunSeconds(2f);
		Assert.InRange(m.creditsScroll.transform.localPosition.y, 60f, 80f);
		Tap(KeyCode.Escape);
		Assert.False(m.panelCredits.activeSelf);

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);    // the last row: nothing below
		Assert.Equal("-----S", Selected(m.arrBtnSelect));
		Tap(KeyCode.Return);
		Assert.True(m.panelConfirm.activeSelf);
		Tap(KeyCode.Escape);
		Assert.False(m.panelConfirm.activeSelf);
		for (int i = 0; i < 6; i++) Tap(KeyCode.UpArrow);
		Assert.Equal("S-----", Selected(m.arrBtnSelect));
		for (int i = 0; i < 5; i++) Tap(KeyCode.DownArrow);
		Assert.False(Application.isQuitting);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void MainMenuShowsPatchNotesOnANewVersionSkipsAnEmptyGrimoireAndHidesWeeklyWithoutSteam()
	{
		Program.Boot();
		MainMenuManager m = OpenMainMenu("1.2");
		Assert.True(m.panelUpdatePatch.activeSelf);
		Assert.False(m.panelMainMenu.activeSelf);
		Assert.Equal("1.2", SaveGame.Load<SaveDataGame.GameData>("GameData").version);
		EngineHost.Step(1);
		Tap(KeyCode.Return);
		Assert.False(m.panelUpdatePatch.activeSelf);
		Assert.True(m.panelMainMenu.activeSelf && m.panelLeaderboad.activeSelf);
		Assert.Equal(0.3f, m.arrBtnSelect[2].GetComponent<SpriteRenderer>().color.b, 4);

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);    // no enemy seen yet: the Grimoire row is passed over
		Assert.Equal("---S--", Selected(m.arrBtnSelect));
		Tap(KeyCode.UpArrow);
		Assert.Equal("-S----", Selected(m.arrBtnSelect));
		Tap(KeyCode.P);
		Assert.True(m.panelUpdatePatch.activeSelf);
		Assert.Equal(1f, m.scrollText.GetComponent<Scrollbar>().value);

		GlobalCfg.instance.steamEnable = false;
		m = OpenMainMenu("1.2");
		Assert.True(m.panelMainMenu.activeSelf);
		Assert.False(m.panelLeaderboad.activeSelf || m.arrBtnSelect2[2].activeSelf);
		Tap(KeyCode.Return);
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.RightArrow);
		Assert.Equal(1, m.selectButtonLeft);
		Tap(KeyCode.Escape);
		Assert.True(m.panelMainMenu.activeSelf && !m.panelStart.activeSelf);
	}
}
