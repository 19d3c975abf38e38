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
}
