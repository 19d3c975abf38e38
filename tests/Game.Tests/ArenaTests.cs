using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// A stage scene (Scene_InGame<world>): its managers, HUD, camera and the hero standing at the origin. The LevelManager's
// serialized fields are set as in the scene. The stage's chunk (arena, lift, shop) stands in the scene, as with the
// game's testingChunkInScene: the LevelManager's Awake (InitGame) builds no chunk, it fills the world's enemy lists.
static class InGame
{
	public static GameObject Prefab(string path, params System.Type[] comps)
	{
		GameObject p = Resources.Load<GameObject>(path);
		foreach (System.Type t in comps) if (p.GetComponent(t) == null) p.AddComponent(t);
		return p;
	}

	// a demon's prefab: the Enemy script and what it reads
	public static GameObject EnemyPrefab(string path)
	{
		GameObject p = Prefab(path, typeof(DurationObj), typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(EnemyBuff), typeof(_2dxFX_ColorRGB), typeof(Enemy));
		p.tag = "Enemies";
		p.GetComponent<Rigidbody2D>().gravityScale = 0f;
		return p;
	}

	public static CharManager Build(int world, int stage, int hero = 1)
	{
		JobScene.Run(world, stage, hero);
		JobScene.Load("Scene_InGame" + world);
		GlobalCfg.instance.testingChunkInScene = true;
		new GameObject("TimeScaleManager").AddComponent<TimeScaleManager>();
		SceneParts.Fill(JobScene.Add<UIManager>("UIManager"), ("arrBuffTalent", 12), ("arrComboTalent", 12));
		MainCamera camera = JobScene.Camera();
		foreach (System.Type t in new[] { typeof(CameraFilterPack_Colors_Adjust_ColorRGB), typeof(CameraFilterPack_Vision_Aura), typeof(AmplifyBloom.AmplifyBloomEffect), typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D) })
			camera.gameObject.AddComponent(t);
		JobScene.Add<CamObject2>("CamObject2");
		GameObject lmGo = new GameObject("LevelManager", typeof(DurationObj));
		lmGo.SetActive(false);
		LevelManager lm = SceneParts.Fill(lmGo.AddComponent<LevelManager>());
		lm.duration = lmGo.GetComponent<DurationObj>();
		lm.shockwaveRenderer = lm.shockwave.GetComponent<SpriteRenderer>();
		foreach (string pool in new[] { "soulFragment", "deadEnemyExplosion", "damageNumber", "clawSide", "fireDps", "bloodSplat", "impactClawHit" })
		{
			GameObject prefab = Prefab("Prefabs/" + pool);
			if (pool == "damageNumber") Prefab("Prefabs/" + pool, typeof(DamageNumber));
			typeof(LevelManager).GetField(pool).SetValue(lm, prefab);
		}
		lm.parentEnemies = new GameObject("Enemies").transform;
		lmGo.SetActive(true);

		GameObject managers = new GameObject("InGameManager", typeof(DurationObj));
		InGameManager igm = managers.AddComponent<InGameManager>();
		igm.blackScene1 = JobScene.Ui("BlackScene1");
		igm.blackScene2 = JobScene.Ui("BlackScene2");
		JobScene.Ui("TxtSoul").AddComponent<TxtSoul>();
		JobScene.Ui("TxtScore").AddComponent<TxtScore>();
		JobScene.Add<WeaponManager>("WeaponManager");
		JobScene.Add<SpeedManager>("SpeedManager");
		JobScene.Add<CamObject>("CamObject");

		foreach (string dust in new[] { "DustRunning", "DustJumping", "DustLanding", "DustClawJump", "DustWallSlide1", "DustWallSlide2" })
			JobScene.Ui(dust);
		GameObject h = new GameObject("Char");
		h.SetActive(false);
		h.tag = "Player";
		h.AddComponent<SpriteRenderer>();
		h.AddComponent<Animator>();
		h.AddComponent<Rigidbody2D>().gravityScale = 0f;
		h.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		h.AddComponent<DurationObj>();
		CharPlatformer platform = h.AddComponent<CharPlatformer>();
		platform.enabled = false;  // the hero stands still on the floor; moving it is the hero's job
		platform.rollingClawCheck = Child(h, "RollingClawCheck");
		platform.hellbreakCheck = Child(h, "HellbreakCheck");
		platform.endDash = new GameObject("EndDash");
		h.AddComponent<CharHellbreak>().enabled = false;
		CharManager cm = h.AddComponent<CharManager>();
		h.SetActive(true);
		platform.isOnFloor = true;
		platform.rigibody = cm.myRigidbody;
		cm.attackEnable = true;
		EngineHost.Step(2);
		return cm;
	}

	static Transform Child(GameObject parent, string name)
	{
		GameObject c = new GameObject(name, typeof(BoxCollider2D));
		c.transform.SetParent(parent.transform);
		return c.transform;
	}

	// a trigger box of the stage's chunk at pos
	public static T Box<T>(Vector2 pos, Vector2 size) where T : Component
	{
		GameObject box = new GameObject(typeof(T).Name);
		box.SetActive(false);
		box.transform.position = pos;
		BoxCollider2D col = box.AddComponent<BoxCollider2D>();
		col.isTrigger = true;
		col.size = size;
		T c = box.AddComponent<T>();
		return c;
	}

	public static GameObject At(string name, Vector2 pos, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.position = pos;
		return go;
	}
}

public class ArenaTests : EngineTest
{
	static BoxBattleScene Arena(float durEnd)
	{
		BoxBattleScene box = InGame.Box<BoxBattleScene>(new Vector2(0, 0), new Vector2(10, 4));
		box.gateBattle1 = InGame.At("GateBattle1", new Vector2(-5, 0), box.transform);
		box.gateBattle2 = InGame.At("GateBattle2", new Vector2(5, 0), box.transform);
		box.posBattle = InGame.At("PosBattle", new Vector2(0, 2), box.transform);
		for (int i = 0; i < 3; i++)
		{
			GameObject portal = InGame.At("PortalEnemy" + i, new Vector2(i * 4 - 4, 3), box.transform);
			portal.AddComponent<PortalEnemy>().isGround = i != 1;
			portal.SetActive(false);
			box.arrPortal.Add(portal);
		}
		box.durSpawn = 1.5f;
		box.durEnd = durEnd;
		box.gameObject.SetActive(true);
		return box;
	}

	[Fact]
	public void ArenaStartsItsWavesOnEntrySpawnsDemonsAtPortalsAndOpensTheGatesWhenTheyAreDead()
	{
		foreach (int e in new[] { 1, 2, 3, 4 }) InGame.EnemyPrefab("Enemies/Enemy" + e);
		CharManager hero = InGame.Build(1, 2);
		hero.transform.position = new Vector3(20, 0, 0);
		BoxBattleScene arena = Arena(4f);
		EngineHost.RunSeconds(1.5f);
		Assert.False(arena.isActive);

		// the hero stays in the arena for over 60 fixed steps: the waves start, the camera stops following
		hero.transform.position = Vector3.zero;
		EngineHost.RunSeconds(0.6f);
		Assert.False(arena.isActive);
		EngineHost.RunSeconds(0.7f);
		Assert.True(arena.isActive);
		Assert.False(MainCamera.instance.camFollowChar);
		EngineHost.RunSeconds(1.2f);
		Enemy first = Assert.Single(LevelManager.instance.arrEnemy);
		Assert.True(first.inPortal);
		Assert.Contains(arena.arrPortal, p => (Vector2)p.transform.position == (Vector2)first.transform.position);
		Assert.Same(LevelManager.instance.parentEnemies, first.transform.parent);
		string[] kinds = (arena.arrPortal[arena.lastPortal].GetComponent<PortalEnemy>().isGround ? "2,4" : "1,3").Split(',');
		Assert.Contains(first.name.Replace("(Clone)", "").Replace("Enemy", ""), kinds);

		// the waves run for 4 s, a demon every 1.5 s, never twice in a row from the same portal
		EngineHost.RunSeconds(4f);
		Assert.True(arena.battleWaveEnd);
		Assert.Equal(3, LevelManager.instance.arrEnemy.Count);
		Assert.False(arena.gateOpened);
		float gateX = arena.gateBattle1.transform.localPosition.x;
		foreach (Enemy demon in LevelManager.instance.arrEnemy.ToArray()) demon.Dead(1);  // the hero's killing blows
		EngineHost.RunSeconds(3.5f);
		Assert.Empty(LevelManager.instance.arrEnemy);
		Assert.True(arena.gateOpened);
		Assert.Equal(gateX - 6f, arena.gateBattle1.transform.localPosition.x, 3);
		Assert.Equal(11f, arena.gateBattle2.transform.localPosition.x, 3);
		Assert.False(arena.GetComponent<BoxCollider2D>().enabled);
		Assert.True(MainCamera.instance.camFollowChar);
	}

	// the lift at the end of a stage: the box on the lift, its gears; the path choice it leads to
	static BoxSceneFinishGame1 Lift(string stagePath, int miniBossType)
	{
		foreach (GameObject path in new[] { UIManager.instance.path1, UIManager.instance.path2 })
			SceneParts.Fill(path.AddComponent<PathInfo>());
		GameObject lift = InGame.At("Lift", new Vector2(0, -1));
		BoxSceneFinishGame1 box = InGame.Box<BoxSceneFinishGame1>(new Vector2(0, 0), new Vector2(3, 2));
		box.transform.SetParent(lift.transform);
		box.gearLeftFinish = InGame.At("GearLeft", new Vector2(-2, 0), lift.transform);
		box.gearRightFinish = InGame.At("GearRight", new Vector2(2, 0), lift.transform);
		box.gearLeftFinish.AddComponent<RotationObject>();
		box.gearRightFinish.AddComponent<RotationObject>();
		box.gearLeftPart = JobScene.Ui("GearLeftPart", false);
		box.gearRightPart = JobScene.Ui("GearRightPart", false);
		box.stagePath = stagePath;
		box.miniBossType = miniBossType;
		box.gameObject.SetActive(true);
		return box;
	}

	[Fact]
	public void StageExitOnActionAtTheLiftPaysTheHpBonusTakesTheChosenPathThenTheNextStage()
	{
		CharManager hero = InGame.Build(1, 2);
		GameManager.instance.liststagePath = "234AB";
		ScoreManager.instance.SetScore(1000);
		ScoreManager.instance.targetScore = 1000;
		ScoreManager.instance.initScore = 1000;
		HPManager.instance.SetHp(HPManager.instance.GetFullHp() / 2);
		hero.transform.position = new Vector3(1, 0, 0);
		BoxSceneFinishGame1 lift = Lift("3", 2);
		EngineHost.Step(2);
		Assert.True(lift.isInBox);
		Assert.True(UIManager.instance.path1.GetComponent<PathInfo>().infoPress.activeSelf);

		// Action while jumping does nothing; on the floor it closes the stage
		hero.platform.isJumping = true;
		Tap(KeyCode.K);
		Assert.False(InGameManager.instance.outroScene);
		hero.platform.isJumping = false;
		Tap(KeyCode.K);
		Assert.True(InGameManager.instance.outroScene);
		Assert.False(InGameManager.instance.controlEnable);
		Assert.Equal(1075, ScoreManager.instance.GetScore());
		Assert.Equal(75, ScoreManager.instance.GetScoreWorld());
		Assert.Equal("3", GameManager.instance.stagePath);
		Assert.Equal("24AB", GameManager.instance.liststagePath);
		Assert.Equal(2, GameManager.instance.minibossType);
		Assert.False(UIManager.instance.path1.activeSelf);

		// the hero walks to the lift's middle, the lift rises, the screen fades, the next stage
		EngineHost.RunSeconds(2f);
		Assert.True(lift.isOnFinishPos);
		Assert.Equal(0f, hero.transform.position.x, 3);
		Assert.Equal(1075, ScoreManager.instance.tempScoreStage);
		EngineHost.RunSeconds(6f);
		Assert.Equal(1075, ScoreManager.instance.doTotScore);
		Assert.Equal("1075", UIManager.instance.txtTotScore.GetComponent<Text>().text);
		Assert.True(lift.transform.parent.position.y > -1f);
		Assert.Equal(2, GameManager.instance.stage);
		EngineHost.RunSeconds(2f);
		Assert.Equal(3, GameManager.instance.stage);
		Assert.Equal("Scene_InGame1", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ChallengeStageEndsOnLandingOnTheLiftUnlocksItsAchievementAndGoesToTheResult()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		CharManager hero = InGame.Build(1, 1);
		GlobalCfg.instance.isChallenge = true;
		ChallengeCfg.instance.challengeTitle = "Bloodlust";
		ChallengeCfg.instance.worldSelected = 0;
		EngineHost.RunSeconds(1.1f);
		hero.transform.position = new Vector3(-1, 0, 0);
		BoxSceneFinishGame1 lift = Lift("", 0);
		EngineHost.Step(2);
		Assert.True(InGameManager.instance.outroScene);
		Assert.Equal(1, GameManager.instance.difficultyPath);
		Steamworks.SteamUserStats.GetAchievement("ACH_Gladiator1", out bool gladiator);
		Assert.True(gladiator);
		EngineHost.RunSeconds(10f);
		Assert.True(GameManager.instance.isWin);
		Assert.Equal("Scene_ResultChallenge", SceneManager.GetActiveScene().name);
	}

	// a miniboss prefab: a demon that is not destroyed at once (its death scene runs first), its MiniBoss config script
	static void MiniBossPrefab(int world, int type, int tipe)
	{
		GameObject p = InGame.EnemyPrefab("Enemies/MiniBoss" + world + "-" + type);
		Enemy e = p.GetComponent<Enemy>();
		e.tipe = tipe;
		e.isMiniBoss = true;
		e.unDestroyable = true;
		e.score = 300;
		if (p.GetComponent<MiniBoss>() == null) p.AddComponent<MiniBoss>().isHaveConfig = true;
	}

	static BoxMiniBossScene MiniBossArena()
	{
		BoxMiniBossScene box = InGame.Box<BoxMiniBossScene>(Vector2.zero, new Vector2(12, 4));
		box.gateBattle1 = InGame.At("GateBattle1", new Vector2(-6, 0), box.transform);
		box.gateBattle2 = InGame.At("GateBattle2", new Vector2(6, 0), box.transform);
		box.gateBattleBot = JobScene.Ui("GateBattleBot", false);
		box.platform1 = InGame.At("Platform1", new Vector2(-3, 2), box.transform);
		box.posBattle = InGame.At("PosBattle", new Vector2(0, 2), box.transform);
		for (int i = 0; i < 4; i++)
		{
			GameObject portal = InGame.At("Portal" + i, new Vector2(i * 3 - 4, 3), box.transform);
			portal.SetActive(false);
			box.arrPortal.Add(portal);
		}
		box.gameObject.SetActive(true);
		return box;
	}

	static void KillMiniBoss(Enemy boss)
	{
		boss.GetHit(100000, 0);  // the hero's killing blow
		boss.Dead(1);
	}

	[Fact]
	public void MiniBossArenaSpawnsTheWorldsMiniBossWithItsHpFrameItsDeathPaysAndOpensTheGates()
	{
		MiniBossPrefab(1, 1, 1);
		InGame.EnemyPrefab("Enemies/Enemy1");
		InGame.EnemyPrefab("Enemies/Enemy3");
		CharManager hero = InGame.Build(1, 3);
		GameManager.instance.minibossType = 1;
		BoxMiniBossScene arena = MiniBossArena();
		Assert.Equal(1, LevelManager.instance.tipeMiniBoss);
		EngineHost.RunSeconds(1.3f);
		Assert.True(arena.isActive);
		Assert.Equal("Miniboss", InGameManager.instance.sceneName);
		Assert.False(InGameManager.instance.controlEnable);
		Assert.True(hero.invincible && arena.gateBattleBot.activeSelf && UIManager.instance.frameBoss.activeSelf);

		EngineHost.RunSeconds(1.2f);
		Enemy boss = Assert.Single(LevelManager.instance.arrEnemy);
		Assert.Equal("MiniBoss1-1(Clone)", boss.name);
		Assert.Same(arena, boss.boxMiniBoss);
		Assert.Equal(MiniBossCfg.instance.hp[1], boss.hp);
		Assert.Equal(MiniBossCfg.instance.damage[1], boss.damage);
		Assert.Equal("100%", UIManager.instance.txtHpBoss.text);
		Assert.Equal(new Vector2(boss.transform.position.x, boss.transform.position.y + 1.4f), (Vector2)UIManager.instance.frameHpBoss.transform.position);
		EngineHost.RunSeconds(3.5f);
		Assert.True(InGameManager.instance.controlEnable);
		Assert.False(hero.invincible);
		Assert.Equal("", InGameManager.instance.sceneName);
		EngineHost.RunSeconds(4f);
		Assert.True(LevelManager.instance.arrEnemy.Count > 1);  // the demons the portals keep bringing

		int target = ScoreManager.instance.targetScore;
		KillMiniBoss(boss);
		Assert.False(UIManager.instance.frameHpBoss.activeSelf);
		EngineHost.RunSeconds(2f);
		Assert.True(boss == null);
		Assert.Equal(target + 300, ScoreManager.instance.targetScore);
		Assert.Equal('1', SaveDataGame.instance.gameData.unlockChallenge[0]);
		Assert.Equal('1', SaveDataGame.instance.gameData.grimmoire[5]);
		Assert.False(arena.isActive);
		Assert.False(arena.GetComponent<BoxCollider2D>().enabled);
		EngineHost.RunSeconds(3f);
		Assert.Equal(-12f, arena.gateBattle1.transform.localPosition.x, 3);
		Assert.Equal(12f, arena.gateBattle2.transform.localPosition.x, 3);
		Assert.Equal(3f, arena.platform1.transform.localPosition.x, 3);
	}

	[Fact]
	public void WorldTwosSecondMiniBossComesAsAPairAndTheGatesWaitForBoth()
	{
		MiniBossPrefab(2, 2, 3);
		MiniBossPrefab(2, 3, 4);
		foreach (int e in new[] { 3, 6, 9 }) InGame.EnemyPrefab("Enemies/Enemy" + e);
		CharManager hero = InGame.Build(2, 2);
		GameManager.instance.minibossType = 2;
		BoxMiniBossScene arena = MiniBossArena();
		Assert.Equal(2, arena.totMiniBoss);
		EngineHost.RunSeconds(2.5f);
		Assert.Equal(new[] { "MiniBoss2-2(Clone)", "MiniBoss2-3(Clone)" }, LevelManager.instance.arrEnemy.Select(e => e.name).OrderBy(n => n));
		Enemy second = LevelManager.instance.arrEnemy.Single(e => e.idxBoss == 2);
		Assert.Equal("100%", UIManager.instance.txtHpBoss2.text);
		Assert.Equal(arena.arrPortal[2].transform.position.x, second.transform.position.x);
		EngineHost.RunSeconds(3.5f);

		KillMiniBoss(LevelManager.instance.arrEnemy.Single(e => e.idxBoss == 1));
		EngineHost.RunSeconds(2f);
		Assert.True(arena.isActive);
		Assert.Equal(-6f, arena.gateBattle1.transform.localPosition.x, 3);
		KillMiniBoss(second);
		EngineHost.RunSeconds(2f);
		Assert.False(arena.isActive);
	}
}
