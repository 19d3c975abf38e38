using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : EngineTest
{
	[Fact]
	public void BootLoadsConfigsAndSaveDataThenLogoHandsOverAfterItsDelayOrAtOnceOnSkip()
	{
		Program.Boot();
		Assert.Equal(5, GlobalCfg.instance.totalChunkPerStage);
		Assert.NotNull(SaveDataGame.instance.gameData);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "OptionData")));

		LogoRensarexManager logo = new GameObject("Logo").AddComponent<LogoRensarexManager>();
		logo.changeScene = "Scene_Intro";
		EngineHost.RunSeconds(3f);
		Assert.NotEqual("Scene_Intro", SceneManager.GetActiveScene().name);
		EngineHost.RunSeconds(1f);
		Assert.Equal("Scene_Intro", SceneManager.GetActiveScene().name);
		Assert.NotNull(GlobalCfg.instance);

		logo = new GameObject("Logo").AddComponent<LogoRensarexManager>();
		logo.changeScene = "Scene_MainMenu";
		EngineHost.Step(1);
		Tap(KeyCode.Return);
		Assert.Equal("Scene_MainMenu", SceneManager.GetActiveScene().name);
	}
}
