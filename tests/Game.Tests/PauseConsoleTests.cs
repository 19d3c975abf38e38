using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseConsoleTests : EngineTest
{
	static bool Playing(GameObject g, string state) => g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

	static GameObject[] Rows(Component c, string name, int n, params System.Type[] parts)
	{
		return Enumerable.Range(0, n).Select(i =>
		{
			GameObject g = SceneKit.Child(c, name + i);
			foreach (System.Type t in parts) g.AddComponent(t);
			return g;
		}).ToArray();
	}

	// a world scene with its HUD (pause frame closed) and the pause menu's rows, bars, talent and combo slots
	static PauseManager WorldWithPause()
	{
		Program.Boot();
		CharStatsManager.instance.arrComboTalent.AddRange(new[] { 1, 0, 0, 0, 0, 0, 0 }); // the combo slots, sized in the editor
		SceneManager.LoadScene("Scene_InGame1");
		EngineHost.Step(1);
		SceneKit.Build<GameManager>();
		SceneKit.Build<TalentManager>();
		UIManager ui = SceneKit.Build<UIManager>();
		ui.framePause.SetActive(false);
		ui.panelConsole.SetActive(false);
		ui.framePressSkip.SetActive(false);
		SceneKit.Build<InGameManager>();
		PauseManager pause = SceneKit.Build<PauseManager>(null, p =>
		{
			p.gameObject.AddComponent<DurationObj>();
			p.arrBtnSelect.AddRange(Rows(p, "row", 8, typeof(Animator)));
			p.arrBarSFX.AddRange(Rows(p, "sfx", 8));
			p.arrBarMusic.AddRange(Rows(p, "music", 8));
			p.arrBuffTalent.AddRange(Rows(p, "buff", 24, typeof(Image), typeof(Animator)));
			p.arrPosTalent.AddRange(Rows(p, "pos", 24));
			p.arrComboTalent.AddRange(Rows(p, "combo", 7, typeof(Image), typeof(Animator)));
			p.iconModifier.AddRange(SceneKit.Parts<Animator>(p, "icon", 4));
			p.glowModifier.AddRange(Rows(p, "glow", 4));
			p.btnResume.AddComponent<Animator>();
			p.btnRestart.AddComponent<Animator>();
			p.controlKeyboard.SetActive(false);
			p.controlGamepad.SetActive(false);
		});
		EngineHost.RunSeconds(1.1f);
		return pause;
	}

	[Fact]
	public void PauseStopsTimeRowsChangeVolumesResumeAndQuitToMenuAfterConfirm()
	{
		PauseManager pause = WorldWithPause();
		FMODMusicScript.instance.PlayMusic("event:/BGM/World 1");
		int sfx = SaveDataGame.instance.optionData.volSFX, music = SaveDataGame.instance.optionData.volMusic;

		Tap(KeyCode.Escape);
		Assert.True(InGameManager.instance.isPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(UIManager.instance.framePause.activeSelf);
		Assert.True(Playing(pause.arrBtnSelect[0], "Select"));
		Assert.Equal(sfx, pause.arrBarSFX.Count(b => b.activeSelf));
		Assert.Equal(new[] { 1f, 0.3f }, pause.arrComboTalent.Take(2).Select(c => c.GetComponent<Image>().color.a));

		// row 2: SFX volume down; row 3: music volume up (the bars and the music follow)
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Assert.Equal(2, pause.selectUp);
		Assert.True(Playing(pause.arrBtnSelect[2], "Select"));
		Tap(KeyCode.LeftArrow);
		Assert.Equal(sfx - 1, SaveDataGame.instance.optionData.volSFX);
		Assert.Equal((sfx - 1) * 0.125f, SoundManagerScript.instance.volSFX);
		Assert.Equal(sfx - 1, pause.arrBarSFX.Count(b => b.activeSelf));
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.RightArrow);
		Assert.Equal(music + 1, SaveDataGame.instance.optionData.volMusic);
		Assert.Equal((music + 1) * 0.05f, FMODMusicScript.instance.audioevent.State.volume, 4);

		// Cancel resumes and saves the options; paused again, the menu starts on row 0, the other rows plain
		Tap(KeyCode.Escape);
		Assert.False(InGameManager.instance.isPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(UIManager.instance.framePause.activeSelf);
		EngineHost.RunSeconds(1.1f);
		Tap(KeyCode.Escape);
		Assert.Equal(0, pause.selectUp);
		Assert.True(Playing(pause.arrBtnSelect[0], "Select"));
		Assert.True(Playing(pause.arrBtnSelect[3], "Default"));

		// Up from row 0 wraps to Quit: a confirm that Cancel closes, and Submit leaves for the main menu
		Tap(KeyCode.UpArrow);
		Assert.Equal(7, pause.selectUp);
		Tap(KeyCode.Return);
		Assert.True(pause.panelConfirm.activeSelf);
		Tap(KeyCode.Escape);
		Assert.False(pause.panelConfirm.activeSelf);
		Assert.True(InGameManager.instance.isPaused);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_MainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
	}

	// the console typed into: the text, then Return
	static void Type(ConsoleInGame console, string code)
	{
		console.textInput.text = code;
		Tap(KeyCode.Return);
	}

	[Fact]
	public void ConsoleCodesAtHomeAndInGameChangeWhatTheyNameUnknownOnesFailAndTheDebugPadTypesForYou()
	{
		Program.Boot();
		GlobalCfg.instance.debugConsoleEnable = true;
		SceneManager.LoadScene("Scene_Home");
		EngineHost.Step(1);
		HomeManager home = SceneKit.Build<HomeManager>(null, h => h.gameObject.AddComponent<DurationObj>());
		home.panelLeaderboard.SetActive(false);
		home.panelConsole.SetActive(false);
		ConsoleInGame console = SceneParts.Fill(home.panelConsole.AddComponent<ConsoleInGame>());
		console.ingame = false;
		EngineHost.Step(1);

		Tap(KeyCode.BackQuote);
		Assert.True(home.panelConsole.activeSelf);
		Type(console, "blight+50");
		Assert.Equal(50, SaveDataGame.instance.GetBlight());
		Assert.Equal("50", home.txtBlight.text);
		Assert.False(home.panelConsole.activeSelf);

		// an unknown code fails and keeps the console open; blight- takes
		Tap(KeyCode.BackQuote);
		Type(console, "blight*5");
		Type(console, "nothing");
		Assert.True(home.panelConsole.activeSelf);
		Assert.Equal("blight+50 [Incorrect]\nblight*5 [Incorrect]\nnothing [Incorrect]\n", console.textArea.text);
		Type(console, "blight-20");
		Assert.Equal(30, SaveDataGame.instance.GetBlight());

		// unlockgrim opens every grimoire page (the whole 40-page string); diff+ and cleardata
		Tap(KeyCode.BackQuote);
		Type(console, "unlockgrim");
		Assert.Equal(new string('1', 40), SaveDataGame.instance.gameData.grimmoire);
		Tap(KeyCode.BackQuote);
		Type(console, "diff+2");
		Assert.Equal(3, SaveDataGame.instance.gameData.maxDifficulty);
		Tap(KeyCode.BackQuote);
		Type(console, "cleardata"); // (the blight held in memory is kept)
		Assert.Equal(new SaveDataGame.GameData(true).grimmoire, SaveDataGame.instance.gameData.grimmoire);
		Assert.Equal(1, SaveDataGame.instance.gameData.maxDifficulty);

		// the debug pad: both bumpers open it with the console, D-pad down gives 30 blight
		DebugGamepad pad = SceneKit.Build<DebugGamepad>();
		pad.panelDebug.SetActive(false);
		InputGameManager.instance.deviceType = "Gamepad";
		EngineHost.PressButton("LeftBumper");
		EngineHost.Step(1);
		EngineHost.PressButton("RightBumper");
		EngineHost.Step(1);
		EngineHost.ReleaseButton("LeftBumper");
		EngineHost.ReleaseButton("RightBumper");
		EngineHost.Step(1);
		Assert.True(pad.panelDebug.activeSelf);
		Assert.True(pad.txtMenuXbox.gameObject.activeSelf);
		Assert.True(home.panelConsole.activeSelf);
		EngineHost.PressButton("DPadDown");
		EngineHost.Step(1);
		EngineHost.ReleaseButton("DPadDown");
		EngineHost.Step(1);
		Assert.Equal(60, SaveDataGame.instance.GetBlight());
		Assert.False(pad.panelDebug.activeSelf);
		Assert.False(home.panelConsole.activeSelf);

		// in game: hp- hurts the hero, world2 goes to the second world
		SceneManager.LoadScene("Scene_InGame1");
		EngineHost.Step(1);
		SceneKit.Build<GameManager>();
		SceneKit.Build<HPManager>();
		ConsoleInGame game = SceneKit.Build<ConsoleInGame>();
		float hp = HPManager.instance.GetHp();
		Type(game, "hp-10");
		Assert.Equal(hp - 10, HPManager.instance.GetHp());
		Assert.False(game.gameObject.activeSelf);
		game.gameObject.SetActive(true);
		Type(game, "world2");
		Assert.Equal("Scene_InGame2", SceneManager.GetActiveScene().name);
		Assert.Equal(2, GameManager.instance.world);
	}

	[Fact]
	public void SfxPlayAtTheOptionVolumeMusicFollowsTheSceneAndParametersFade()
	{
		Program.Boot();
		SoundManagerScript sound = SoundManagerScript.instance;
		sound.SetVolumeSFX(0.5f);
		sound.PlaySFX(sound.Load("button"));
		sound.PlaySFX(sound.Load("combo"), 0.5f);
		Assert.Equal(("event:/SFX/button", 0.5f), (RuntimeManager.playedOneShots.Last().path, RuntimeManager.playedOneShots.Last().volume));
		EngineHost.RunSeconds(0.55f);
		Assert.Equal("event:/SFX/combo", RuntimeManager.playedOneShots.Last().path);

		sound.PlayMainMenuMusic();
		FMOD.Studio.EventInstance menu = FMODMusicScript.instance.audioevent;
		Assert.Equal("event:/BGM/Menu", menu.State.path);
		Assert.Equal(FMOD.Studio.PLAYBACK_STATE.PLAYING, menu.State.playbackState);
		Assert.Equal(SaveDataGame.instance.optionData.volMusic * 0.05f, menu.State.volume, 4);

		// a fade of the music's "vol" parameter over a second
		FMODMusicScript.instance.ChangeParameter("vol", 0f, 1f, 1f);
		EngineHost.RunSeconds(0.5f);
		Assert.InRange(menu.State.parameters["vol"], 0.4f, 0.6f);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(0f, menu.State.parameters["vol"]);

		// world 2's first stage plays its music in place of the menu's; muted, nothing changes
		GameManager game = SceneKit.Build<GameManager>();
		game.world = 2;
		sound.StartCoroutine(sound.PlayInGameMusic());
		EngineHost.Step(1);
		Assert.Equal("event:/BGM/World 2", FMODMusicScript.instance.audioevent.State.path);
		Assert.Equal(FMOD.Studio.PLAYBACK_STATE.STOPPED, menu.State.playbackState);
		sound.isMusicMuted = true;
		sound.PlayMainMenuMusic();
		Assert.Equal("event:/BGM/World 2", FMODMusicScript.instance.audioevent.State.path);
	}

	[Fact]
	public void GrimoireListsOneRowPerEnemyMasksUnseenOnesAndScrolls()
	{
		Program.Boot();
		SaveDataGame.instance.gameData.grimmoire = "01" + new string('0', 38); // only enemy 2 seen
		GrimmoireManager grim = SceneKit.Build<GrimmoireManager>(null, g =>
		{
			g.gameObject.AddComponent<DurationObj>();
			g.grim = SceneKit.Child(g, "grim");
			g.grim.AddComponent<RectTransform>();
			g.grim.AddComponent<Text>();
			g.grim.AddComponent<I2.Loc.Localize>();
			g.enemy.AddComponent<Animator>();
			g.enemy.AddComponent<Image>();
			g.listArrEnemy = Enumerable.Range(1, 12).ToArray(); // the enemies listed, set in the scene
		});
		grim.InitScreen();
		Assert.Equal(12, grim.arrGrim.Count);
		Assert.Equal("?????", grim.arrGrim[0].GetComponent<Text>().text);
		Assert.Equal("Grim1", grim.arrGrim[1].GetComponent<Text>().text);
		Assert.Equal("1/12", grim.paging.text);
		Assert.False(grim.arrGrim[11].activeSelf);

		EngineHost.Press(KeyCode.DownArrow);
		EngineHost.Step(1);
		Assert.Equal(("Grim1", "2/12"), (SceneKit.Term(grim.txtTitle.GetComponent<Text>()), grim.paging.text));
		Assert.Equal(1f, grim.enemy.GetComponent<Image>().color.r);
		Assert.True(grim.enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Enemy2"));
		EngineHost.Step(1);
		Assert.Equal(1, grim.selectGrim);
		EngineHost.RunSeconds(0.65f);
		Assert.Equal(2, grim.selectGrim);
		Assert.Equal("????", grim.txtTitle.GetComponent<Text>().text);
		Assert.True(grim.enemy.GetComponent<Image>().color.r < 0.1f);

		// held down, it repeats to the last enemy and the page scrolls with it
		EngineHost.RunSeconds(2f);
		EngineHost.Release(KeyCode.DownArrow);
		EngineHost.Step(1);
		Assert.Equal(11, grim.selectGrim);
		Assert.True(grim.arrGrim[11].activeSelf);
		Assert.False(grim.arrGrim[0].activeSelf);
		Tap(KeyCode.UpArrow);
		Assert.Equal(10, grim.selectGrim);
	}

	[Fact]
	public void ExpoScreensInstructionStartsTheFirstWorldRankFromScoreBoundsThenMenuEarlyEndingToMenu()
	{
		Program.Boot();
		InstructionManager instruction = SceneKit.Build<InstructionManager>();
		EngineHost.Step(1);
		Assert.True(instruction.keyboard.activeSelf);
		Tap(KeyCode.Return);
		Assert.False(instruction.controlEnable);
		EngineHost.RunSeconds(2.1f);
		Assert.Equal("Scene_InGame1", SceneManager.GetActiveScene().name);

		// a score of 30000 is rank 2 (30000-59999); after the rank is shown the run's managers go and the menu follows
		ScoreManager score = SceneKit.Build<ScoreManager>();
		score.AddScore(30000);
		SceneKit.Build<GameManager>();
		SceneKit.Build<MainCamera>(null, c => { c.gameObject.AddComponent<Camera>(); c.gameObject.AddComponent<DurationObj>(); c.gameObject.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>(); });
		RankManager rank = SceneKit.Build<RankManager>(null, r =>
		{
			r.RankWhite.AddComponent<Animator>();
			r.RankRed.AddComponent<Animator>();
		});
		EngineHost.RunSeconds(1f);
		Assert.Equal(2, rank.rank);
		Assert.True(rank.RankRed.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("RankRed2"));
		Assert.Null(GameManager.instance);
		EngineHost.RunSeconds(3f);
		Assert.Equal("Scene_MainMenu", SceneManager.GetActiveScene().name);

		// the early ending hands over to the main menu at once
		SceneManager.LoadScene("Scene_EndingEarly");
		EngineHost.Step(1);
		SceneKit.Build<EndingEarly>(null, e =>
		{
			e.gameObject.AddComponent<DurationObj>();
			e.blackTrans.AddComponent<Image>();
			e.button0.AddComponent<Animator>();
			e.button1.AddComponent<Animator>();
		});
		EngineHost.Step(1);
		Assert.Equal("Scene_MainMenu", SceneManager.GetActiveScene().name);
		Assert.Null(GlobalGameManager.instance ? GlobalGameManager.instance : null);
	}
}
