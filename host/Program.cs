// The start: does Unity's part for the game's first scene on the engine stand-in, then runs the frame loop.
// Arguments, in order: "wait:<seconds>" runs the loop; "key:<KeyCode>" or "pad:<control>" presses for one frame;
// "data:<folder>" sets where the save and option files go (also the GAME_DATA_PATH environment variable).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static readonly Type[] firstScene = {
		typeof(GlobalCfg), typeof(GameCfg), typeof(Char1Cfg), typeof(Char2Cfg), typeof(Char3Cfg), typeof(Char4Cfg),
		typeof(Boss1Cfg), typeof(EnemyCfg), typeof(MiniBossCfg), typeof(FeelCfg), typeof(ChallengeCfg), typeof(DeathRushCfg),
		typeof(RankCfg), typeof(RankWorldCfg), typeof(LevelCfg), typeof(TalentCfg), typeof(RelicCfg), typeof(ModifierCfg),
		typeof(SoundManagerScript), typeof(FMODMusicScript), typeof(SaveDataGame), typeof(RelicManager),
		typeof(CharStatsManager), typeof(InputGameManager), typeof(LeaderboardSteamCfg), typeof(LeaderboardCfg),
		typeof(AchievementSteamCfg), typeof(AchievementCfg), typeof(AnalyticsCfg), typeof(GlobalGameManager),
	};

	static int Main(string[] args)
	{
		try
		{
			EngineHost.Reset();
			SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene: " + scene.name);
			foreach (string arg in args)
			{
				if (arg.StartsWith("data:")) Application.persistentDataPath = arg.Substring(5);
			}
			Console.WriteLine("save data: " + Application.persistentDataPath);
			Boot();
			new GameObject("LogoRensarexManager").AddComponent<LogoRensarexManager>().changeScene = "Scene_Intro";
			if (args.Length == 0) args = new[] { "wait:5" };
			foreach (string arg in args)
			{
				string value = arg.Substring(arg.IndexOf(':') + 1);
				if (arg.StartsWith("wait:")) EngineHost.RunSeconds(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
				else if (arg.StartsWith("key:")) Tap(() => EngineHost.Press(Enum.Parse<KeyCode>(value)), () => EngineHost.Release(Enum.Parse<KeyCode>(value)));
				else if (arg.StartsWith("pad:")) Tap(() => EngineHost.PressButton(value), () => EngineHost.ReleaseButton(value));
				else if (!arg.StartsWith("data:")) throw new ArgumentException("unknown argument: " + arg);
			}
			Console.WriteLine("ended in scene: " + SceneManager.GetActiveScene().name);
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e);
			return 1;
		}
	}

	// The first scene's persistent objects, each on its own GameObject, in an order where each Awake finds what it reads.
	public static void Boot()
	{
		foreach (Type t in firstScene) new GameObject(t.Name).AddComponent(t);
		GameObject oneSecond = new GameObject("OneSecondScript");
		oneSecond.AddComponent<DurationObj>();
		oneSecond.AddComponent<OneSecondScript>();
	}

	static void Tap(Action press, Action release)
	{
		press();
		EngineHost.Step(1);
		release();
		EngineHost.Step(1);
	}
}
