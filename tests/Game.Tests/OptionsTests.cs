using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : EngineTest
{
	// The main menu scene's options panel: the menu (held still: only its panels are read here), the main camera with
	// its screen effects, the game options rows and the control rows, as the scene holds them.
	static void OptionsScene()
	{
		Program.Boot();
		GlobalCfg.instance.heroSelected = 1;
		SceneManager.LoadScene("Scene_MainMenu");
		EngineHost.Step(1);
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<DurationObj>();
		cam.AddComponent<ScanlinesEffect>();
		cam.AddComponent<CameraFilterPack_TV_Vignetting>();
		cam.AddComponent<CameraFilterPack_TV_ARCADE>();
		cam.AddComponent<CameraFilterPack_TV_Old_Movie_2>();
		cam.AddComponent<CameraFilterPack_Drawing_Toon>();
		cam.AddComponent<AmplifyBloom.AmplifyBloomEffect>();
		cam.AddComponent<MainCamera>();
		MainMenuManager menu = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
		menu.enabled = false;
		SoundManagerScript.instance.PlayMainMenuMusic();          // what the menu's Start does first
		SceneParts.Fill(menu);
		menu.panelControlGamepad.SetActive(false);
		menu.panelControlKeyboard.SetActive(false);
		GameObject opt = new GameObject("GameOptions");
		opt.AddComponent<DurationObj>();
		GameOptions options = opt.AddComponent<GameOptions>();
		SceneParts.Fill(options, ("arrSelector", 11), ("arrBarSFX", 8), ("arrBarMusic", 8));
		options.confirmReset.SetActive(false);
		ControlOptions control = new GameObject("ControlOptions").AddComponent<ControlOptions>();
		SceneParts.Fill(control, ("arrType", 3), ("arrAction", 6), ("arrAction2", 11), ("arrAction3", 11));
		control.confirmReset.SetActive(false);
		control.bind.SetActive(false);
		EngineHost.Step(1);
	}

	static void Row(int row)
	{
		while (GameOptions.instance.selectUpDown < row) Tap(KeyCode.DownArrow);
		while (GameOptions.instance.selectUpDown > row) Tap(KeyCode.UpArrow);
	}

	[Fact]
	public void EachOptionRowChangesItsOptionAndSavesItThenResetRestoresTheDefaults()
	{
		OptionsScene();
		GameOptions o = GameOptions.instance;
		SaveDataGame.OptionData d = SaveDataGame.instance.optionData;
		Assert.Equal("1920x1080", o.textRes.text);
		Assert.Equal(4, d.volMusic);

		Tap(KeyCode.RightArrow);                                   // language: English -> Japanese
		Assert.Equal("ja", d.lang);
		Assert.Equal("ja", I2.Loc.LocalizationManager.CurrentLanguageCode);
		Tap(KeyCode.UpArrow);                                      // a mistake: no row above the first
		Assert.Equal(0, o.selectUpDown);
		Row(1); Tap(KeyCode.RightArrow);                           // already the largest resolution: stays
		Assert.Equal(1920, d.resWidth);
		Tap(KeyCode.LeftArrow); Tap(KeyCode.Return);               // resolution: 1600x900, applied on Submit
		Assert.Equal("1600x900", o.textRes.text);
		Assert.Equal(1600, Screen.width);
		Row(2); Tap(KeyCode.Return);                               // fullscreen off
		Assert.False(d.fullscreen);
		Assert.False(Screen.fullScreen);
		Row(3); Tap(KeyCode.LeftArrow);                            // graphics: Medium
		Assert.Equal(1, d.graphic);
		Assert.Equal("Medium", o.textGraphic.text);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Row(4); Tap(KeyCode.RightArrow);                           // music 4 -> 5
		Assert.Equal(5, d.volMusic);
		FMODMusicScript.instance.audioevent.getVolume(out float music);
		Assert.Equal(0.25f, music, 3);
		Assert.Equal(5, o.arrBarMusic.FindAll(b => b.activeSelf).Count);
		Row(5); Tap(KeyCode.LeftArrow);                            // SFX 5 -> 4
		Assert.Equal(4, d.volSFX);
		Assert.Equal(0.4f, SoundManagerScript.instance.volSFX, 3);
		Row(6); Tap(KeyCode.LeftArrow); Tap(KeyCode.LeftArrow); Tap(KeyCode.LeftArrow); // shake: Low, Off, no lower
		Assert.Equal(-2, d.shake);
		Assert.Equal("Off", o.textShake.text);
		Row(7); Tap(KeyCode.Return);                               // auto-hellbreak off
		Assert.True(d.manualHellbreak);
		Row(8); Tap(KeyCode.Return);                               // vibration off
		Assert.True(d.vibrationDisable);
		Row(9); Tap(KeyCode.LeftArrow);                            // dynamic zoom: Low
		Assert.Equal(-1, d.dynamicZoom);
		Assert.Equal(FeelCfg.instance.initZoomLvlIdle + 0.05f, FeelCfg.instance.zoomLvlIdle, 4);
		Row(10); Tap(KeyCode.RightArrow);                          // screen effect: Scanlines
		Assert.Equal(1, d.screnEffects);
		Assert.True(MainCamera.instance.GetComponent<ScanlinesEffect>().enabled);
		Assert.Equal("Scanlines", o.textScreenEffect.text);
		Tap(KeyCode.DownArrow);                                    // no row below the last
		Assert.Equal(10, o.selectUpDown);

		SaveDataGame.OptionData saved = SaveGame.Load<SaveDataGame.OptionData>("OptionData");
		Assert.Equal(("ja", 1600, 1, 5, 4, -2, true, true, -1, 1), (saved.lang, saved.resWidth, saved.graphic, saved.volMusic,
			saved.volSFX, saved.shake, saved.manualHellbreak, saved.vibrationDisable, saved.dynamicZoom, saved.screnEffects));

		Tap(KeyCode.R);                                            // reset asks first; Cancel keeps everything
		Assert.True(o.confirmReset.activeSelf);
		Tap(KeyCode.Escape);
		Assert.False(o.confirmReset.activeSelf);
		Assert.Equal(5, d.volMusic);
		Tap(KeyCode.R); Tap(KeyCode.Return);
		saved = SaveGame.Load<SaveDataGame.OptionData>("OptionData");
		Assert.Equal(("en-US", 4, 5, 2, 0, false, false), (saved.lang, saved.volMusic, saved.volSFX, saved.graphic, saved.shake,
			saved.manualHellbreak, saved.vibrationDisable));
		Assert.Equal("en-US", I2.Loc.LocalizationManager.CurrentLanguageCode);
		Assert.Equal(0, o.selectUpDown);
		Assert.True(o.checkAutoHellbreak.isOn);
		Assert.Equal(4, o.arrBarMusic.FindAll(b => b.activeSelf).Count);
	}

	static string Shown(int row) => ControlOptions.instance.arrAction2[row].GetComponent<Text>().text;

	[Fact]
	public void AKeyboardRowListensForAKeyAndRebindsItRefusesAnArrowOnAnotherRowAndTheKeySurvivesASaveAndLoad()
	{
		OptionsScene();
		MainMenuManager.instance.panelGame.SetActive(false);          // the Controls tab, as the menu's CheckTab opens it
		MainMenuManager.instance.panelControlKeyboard.SetActive(true);
		InputPlayerManager.InputPlayerActions a = InputGameManager.instance.action;
		Assert.Equal("Space", Shown(4));
		for (int i = 0; i < 4; i++) Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);                                           // row 4 (Jump) listens
		Assert.Equal("[?]", Shown(4));
		Tap(KeyCode.H);
		Assert.Equal("H", Shown(4));
		Assert.False(a.IsListeningForBinding);
		EngineHost.Press(KeyCode.H); EngineHost.Step(1);
		Assert.True(a.Jump.IsPressed);
		EngineHost.Release(KeyCode.H); EngineHost.Press(KeyCode.Space); EngineHost.Step(1);
		Assert.False(a.Jump.IsPressed);                                // the key it had is replaced
		EngineHost.Release(KeyCode.Space); EngineHost.Step(1);

		Tap(KeyCode.DownArrow); Tap(KeyCode.Return); Tap(KeyCode.UpArrow); // a mistake: the Up arrow on row 5 (Attack)
		Assert.Equal("J", Shown(5));
		Assert.Equal(5, ControlOptions.instance.selectUp);
		Assert.False(a.IsListeningForBinding);
		Assert.False(a.Attack.HasBinding(new InControl.KeyBindingSource(InControl.Key.UpArrow)));
		Tap(KeyCode.UpArrow); Tap(KeyCode.UpArrow); Tap(KeyCode.UpArrow); Tap(KeyCode.UpArrow); Tap(KeyCode.UpArrow);
		Tap(KeyCode.Return); Tap(KeyCode.I);                            // row 0 (Up) takes I; its arrow stays
		Assert.Equal("I", Shown(0));
		Assert.True(a.Up.HasBinding(new InControl.KeyBindingSource(InControl.Key.UpArrow)));

		SaveDataGame.instance.SaveOptionData();                        // as the menu does when the options close
		string data = Application.persistentDataPath;
		EngineHost.Reset();
		Application.persistentDataPath = data;
		Program.Boot();                                                // next start: SaveDataGame loads the keys
		EngineHost.Step(1);
		a = InputGameManager.instance.action;
		Assert.True(a.Jump.HasBinding(new InControl.KeyBindingSource(InControl.Key.H)));
		Assert.False(a.Jump.HasBinding(new InControl.KeyBindingSource(InControl.Key.Space)));
		Assert.True(a.Up.HasBinding(new InControl.KeyBindingSource(InControl.Key.I)));
		Assert.True(a.Jump.HasBinding(new InControl.DeviceBindingSource(InControl.InputControlType.Action1))); // pad comes back
	}

	static void Pad(string control)
	{
		EngineHost.PressButton(control);
		EngineHost.Step(1);
		EngineHost.ReleaseButton(control);
		EngineHost.Step(1);
	}

	static bool Has(InControl.PlayerAction action, InControl.InputControlType control) =>
		action.HasBinding(new InControl.DeviceBindingSource(control));

	[Fact]
	public void GamepadPresetsSwitchAButtonRowSwapsOnAClashAndResetRestoresTheDefaults()
	{
		OptionsScene();
		MainMenuManager.instance.panelGame.SetActive(false);
		MainMenuManager.instance.panelControlGamepad.SetActive(true);
		SaveDataGame.OptionData d = SaveDataGame.instance.optionData;
		ControlOptions c = ControlOptions.instance;
		Pad("Action4");                                                // the pad is in use
		Assert.Equal("Gamepad", InputGameManager.instance.deviceType);
		Pad("DPadRight");                                              // preset 2: Jump on Action2, Attack on Action1
		Assert.Equal(1, d.controlTypeGamepad);
		InputPlayerManager.InputPlayerActions a = InputGameManager.instance.action;
		Assert.True(Has(a.Jump, InControl.InputControlType.Action2) && !Has(a.Jump, InControl.InputControlType.Action1));

		Pad("DPadDown"); Pad("Action1");                               // row 1 (Jump) listens
		Assert.True(c.bind.activeSelf);
		Pad("Action1");                                                // taken by Attack: the two rows swap
		Assert.Equal((19, 20), (d.controlGamepad1[1], d.controlGamepad1[2]));
		Assert.True(Has(a.Jump, InControl.InputControlType.Action1) && Has(a.Attack, InControl.InputControlType.Action2));
		Assert.False(Has(a.Jump, InControl.InputControlType.Action2));
		Assert.True(c.arrAction[1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Btn19"));
		Assert.True(c.arrAction[2].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Btn20"));
		Assert.False(c.bind.activeSelf);

		Pad("DPadDown"); Pad("Action1"); Pad("DPadLeft");              // a mistake: not a button a row takes
		Assert.Equal(new[] { 0, 19, 20, 22, 18, 101 }, d.controlGamepad1);
		Assert.True(Has(a.Attack, InControl.InputControlType.Action2));
		Assert.False(a.IsListeningForBinding);

		Pad("Action3");                                                // Reset asks; Submit confirms
		Assert.True(c.confirmReset.activeSelf);
		Pad("Action1");
		Assert.Equal(0, d.controlTypeGamepad);
		Assert.Equal(new[] { 0, 20, 19, 22, 18, 101 }, d.controlGamepad1);
		a = InputGameManager.instance.action;
		Assert.True(Has(a.Jump, InControl.InputControlType.Action1) && Has(a.Attack, InControl.InputControlType.Action3));
		Assert.Equal(0, BayatGames.SaveGameFree.SaveGame.Load<SaveDataGame.OptionData>("OptionData").controlTypeGamepad);
	}
}
