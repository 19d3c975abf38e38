using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The in-game scene as the editor holds it: managers, HUD, camera and the LevelManager's references; the hero,
// chunk and enemy prefabs carry what their prefabs hold. Stage(world, stage) builds it and LevelManager.Awake runs InitGame.
public static class StageScene
{
	public static GameObject Go(string name, params System.Type[] comps)
	{
		GameObject go = new GameObject(name);
		foreach (System.Type t in comps) go.AddComponent(t);
		return go;
	}

	static GameObject Prefab(string name, params System.Type[] comps)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (System.Type t in comps) go.AddComponent(t);
		return go;
	}

	static GameObject Child(GameObject parent, string name, string tag = null, params System.Type[] comps)
	{
		GameObject go = new GameObject(name);
		foreach (System.Type t in comps) go.AddComponent(t);
		go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	// A prefab the game loads by path (a placeholder until filled here with what the prefab holds).
	public static GameObject Asset(string path) => (GameObject)Resources.Load(path, typeof(GameObject));

	// The hero prefab: CharManager with its platformer, hellbreak, checks and effect children.
	public static void HeroPrefab(int hero)
	{
		GameObject p = Asset("Char/Char" + hero);
		foreach (System.Type t in new[] { typeof(SpriteRenderer), typeof(DurationObj), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D) }) p.AddComponent(t);
		p.tag = "Player";
		CharPlatformer plat = p.AddComponent<CharPlatformer>();
		plat.floorCheck = Child(p, "FloorCheck").transform;
		plat.wallCheck = Child(p, "WallCheck").transform;
		plat.rollingClawCheck = Child(p, "RollingClawCheck", null, typeof(BoxCollider2D)).transform;
		plat.hellbreakCheck = Child(p, "HellbreakCheck", null, typeof(BoxCollider2D)).transform;
		plat.endDash = Child(p, "EndDash");
		p.AddComponent<CharHellbreak>().colRollLaser = Child(p, "ColRollLaser");
		CharManager cm = p.AddComponent<CharManager>();
		cm.regenHpVfx = Child(p, "RegenVfx");
		cm.shieldVFX = Child(p, "ShieldVfx", null, typeof(Animator));
		cm.multiplyVFX = Child(p, "MultiplyVfx", null, typeof(Animator));
		cm.lightningDash = Child(p, "LightningDash");
	}

	// A chunk prefab whose content is made by fill (markers, statues, lift boxes...).
	public static GameObject Chunk(string path, System.Action<GameObject> fill)
	{
		GameObject p = Asset(path);
		fill?.Invoke(p);
		return p;
	}

	public static void Marker(GameObject chunk, string tag, float x = 0, float y = 4) =>
		Child(chunk, tag, tag).transform.localPosition = new Vector3(x, y, 0);

	// Enemy prefabs: an Enemy of tipe n, tagged as the game finds them.
	public static void EnemyPrefabs(params int[] types)
	{
		foreach (int n in types) EnemyPrefab("Enemies/Enemy" + n, n);
		EnemyPrefab("Enemies/EnemyPU", 0).GetComponent<Enemy>().isSpawnPU = true;
	}

	static GameObject EnemyPrefab(string path, int tipe)
	{
		GameObject p = Asset(path);
		if (p.GetComponent<Enemy>() != null) return p;
		foreach (System.Type t in new[] { typeof(SpriteRenderer), typeof(DurationObj), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D) }) p.AddComponent(t);
		p.tag = "Enemies";
		p.AddComponent<Enemy>().tipe = tipe;
		return p;
	}

	// World 1, path 1 (difficulty 0): every middle chunk holds a flying and a ground marker and a world portal; the
	// talent chunk the three statues; the finish chunk the two lifts of the path choice and the way back.
	public static void World1Chunks()
	{
		for (int n = 1; n <= 8; n++)
			Chunk("World1/Stg1-0/Chunk01-01-" + n.ToString("00"), c => { Marker(c, "EnemyFly"); Marker(c, "EnemyGround", 3, 1); Marker(c, "PortalWorld", 6, 1); });
		Chunk("World1/Talent/ChunkTalent01", c => { for (int i = 1; i <= 3; i++) Child(c, "Talent" + i, "ObjTalent", typeof(Animator)).transform.localPosition = new Vector3(i * 3, 2, 0); });
		foreach (string f in new[] { "Finish0", "Finish1" })
			Chunk("World1/Chunk01-01-" + f, c =>
			{
				Child(c, "BoxFinishGame", null, typeof(BoxSceneFinishGame1)).transform.localPosition = new Vector3(-4, 2, 0);
				Child(c, "BoxFinishGame2", null, typeof(BoxSceneFinishGame1)).transform.localPosition = new Vector3(4, 2, 0);
				Marker(c, "PortalBack", 0, 8);
			});
	}

	// A fresh engine and the in-game scene of world/stage; setup runs before the LevelManager wakes.
	public static LevelManager Stage(int world, int stage, System.Action setup = null)
	{
		EngineHost.Reset();
		StageScene.Managers();
		StageScene.HeroPrefab(1);
		StageScene.EnemyPrefabs(1, 2, 3, 4, 5);
		StageScene.World1Chunks();
		GameManager.instance.world = world;
		GameManager.instance.stage = stage;
		setup?.Invoke();
		LevelManager lm = StageScene.Level();
		// the stand-in's physics has no collision response: the hero stands still instead of on the start chunk's floor
		CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Kinematic;
		EngineHost.Step(1);
		return lm;
	}

	public static T Ui<T>(string name) where T : Component => Go(name, typeof(RectTransform), typeof(T)).GetComponent<T>();

	// Persistent objects (first scene) and the in-game scene up to, not including, the LevelManager.
	public static void Managers(int hero = 1)
	{
		Program.Boot();
		GlobalCfg.instance.heroSelected = hero;
		GlobalCfg.instance.skin = 1;
		Go("GameManager", typeof(GameManager));
		Go("ScoreManager", typeof(ScoreManager));
		Go("SoulManager", typeof(SoulManager));
		Go("HPManager", typeof(HPManager));
		Go("WeaponManager", typeof(WeaponManager));
		Go("PowerUpManager", typeof(DurationObj), typeof(PowerUpManager));
		Go("DamageManager", typeof(DamageManager));
		Go("TalentManager", typeof(TalentManager));
		Go("TimeScaleManager", typeof(TimeScaleManager));
		Go("SpeedManager", typeof(SpeedManager));
		Go("ComboHitManager", typeof(DurationObj), typeof(ComboHitManager));
		Go("InGameManager", typeof(DurationObj), typeof(InGameManager));
		InGameManager.instance.blackScene1 = Go("Black1");
		InGameManager.instance.blackScene2 = Go("Black2");
		Go("MainCamera", typeof(Camera), typeof(DurationObj), typeof(AmplifyBloom.AmplifyBloomEffect), typeof(CameraFilterPack_Colors_Adjust_ColorRGB), typeof(CameraFilterPack_Vision_Aura), typeof(MainCamera));
		Go("ProCamera2D", typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D), typeof(Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake));
		Go("CamObject2", typeof(CamObject2));
		foreach (string d in new[] { "DustRunning", "DustJumping", "DustLanding", "DustClawJump" }) Go(d, typeof(SpriteRenderer), typeof(Animator));
		Go("DustWallSlide1", typeof(SpriteRenderer), typeof(Animator), typeof(DustWallSlide1));
		Go("DustWallSlide2", typeof(SpriteRenderer), typeof(Animator), typeof(DustWallSlide2));
		Go("VfxCharGetHit", typeof(SpriteRenderer), typeof(Animator), typeof(VfxCharGetHit));
		Hud();
	}

	static void Hud()
	{
		GameObject ui = new GameObject("UIManager");
		ui.SetActive(false);
		UIManager u = ui.AddComponent<UIManager>();
		u.frameUI = Go("FrameUI");
		u.txtHpChar = Ui<Text>("TxtHpChar");
		u.barHp2 = Go("BarHp2");
		u.frameAmmo = Go("FrameAmmo");
		u.frameHoldWeapon = Go("FrameHoldWeapon");
		u.hellbreakIcon = Go("HellbreakIcon");
		u.txtHellbreak = Ui<Text>("TxtHellbreak").gameObject;
		u.txtTimer = Ui<Text>("TxtTimer");
		u.txtTimerBonus = Ui<Text>("TxtTimerBonus");
		u.txtChallenge = Ui<Text>("TxtChallenge").gameObject;
		u.txtScoreCombo = Ui<Text>("TxtScoreCombo");
		u.rectTxtScoreCombo = u.txtScoreCombo.GetComponent<RectTransform>();
		u.comboBlood = Ui<Image>("ComboBlood");
		u.soulBagGlow = Ui<Image>("SoulBagGlow");
		u.getBlight = Go("GetBlight", typeof(SpriteRenderer), typeof(Animator));
		u.framePU = Go("FramePU");
		u.blackPU = Go("BlackPU");
		u.iconPU = Go("IconPU", typeof(Animator));
		u.titlePU = Go("TitlePU", typeof(Text), typeof(I2.Loc.Localize));
		u.descPU = Go("DescPU", typeof(Text), typeof(I2.Loc.Localize));
		u.txtPortal = Go("TxtPortal", typeof(Text), typeof(I2.Loc.Localize));
		u.framePressSkip = Go("FramePressSkip");
		u.panelTotScore = Go("PanelTotScore");
		u.txtTotScore = Ui<Text>("TxtTotScore").gameObject;
		u.frameTalentShow = Go("FrameTalentShow");
		for (int i = 1; i <= 2; i++)
		{
			GameObject path = Go("Path" + i, typeof(PathInfo));
			PathInfo info = path.GetComponent<PathInfo>();
			info.infoPress = Go("InfoPress" + i);
			info.infoKeyboard = Go("InfoKeyboard" + i);
			info.infoGamepad = Go("InfoGamepad" + i);
			GameObject text = Go("TextPath" + i, typeof(Text), typeof(I2.Loc.Localize));
			GameObject top = Go("LineTopPath" + i, typeof(Animator)), bot = Go("LineBotPath" + i, typeof(Animator));
			if (i == 1) { u.path1 = path; u.textPath1 = text; u.lineTopPath1 = top; u.lineBotPath1 = bot; }
			else { u.path2 = path; u.textPath2 = text; u.lineTopPath2 = top; u.lineBotPath2 = bot; }
		}
		ui.SetActive(true);
		Go("TxtScore", typeof(RectTransform), typeof(Text), typeof(TxtScore));
		Go("TxtSoul", typeof(RectTransform), typeof(Text), typeof(TxtSoul));
		Go("TxtHit", typeof(RectTransform), typeof(Text), typeof(TxtHit));
		Go("WhiteCombo", typeof(Animator), typeof(WhiteCombo));
		Go("RedCombo", typeof(Animator), typeof(RedCombo));
		GameObject bar = new GameObject("ComboBar");
		bar.SetActive(false);
		bar.AddComponent<ComboBar>().comboBarAnimation = Go("ComboBarAnimation");
		bar.SetActive(true);
		Go("BarHp", typeof(BarHp));
		Go("BarAmmo", typeof(BarAmmo));
	}

	// The LevelManager with its scene references; adding it runs Awake → InitGame.
	public static LevelManager Level()
	{
		GameObject go = new GameObject("LevelManager");
		go.SetActive(false);
		go.AddComponent<DurationObj>();
		LevelManager lm = go.AddComponent<LevelManager>();
		lm.blackTransitionUI = Ui<Image>("BlackTransition");
		lm.initChunk = Go("InitChunk");
		lm.initChunk.transform.position = new Vector3(2, -3, 0);
		lm.initChunkSecret = Go("InitChunkSecret").transform;
		lm.initChunkSecret.position = new Vector3(200, 0, 0);
		lm.parentChunk = Go("Chunks").transform;
		lm.parentEnemies = Go("Enemies").transform;
		lm.bgStage1 = Go("Bg1"); lm.bgStage2 = Go("Bg2"); lm.bgStage3 = Go("Bg3"); lm.bgStage4 = Go("Bg4");
		foreach (GameObject bg in new[] { lm.bgStage1, lm.bgStage2, lm.bgStage3, lm.bgStage4 }) bg.SetActive(false);
		lm.shockwave = Go("Shockwave", typeof(SpriteRenderer));
		lm.greenFlash = Ui<Image>("GreenFlash");
		lm.whiteFlashGame = Ui<Image>("WhiteFlash");
		lm.whiteFlashUI = Ui<Image>("WhiteFlashUI");
		lm.bloodScreen = Ui<Image>("BloodScreen");
		lm.obtainPU = Go("ObtainPU", typeof(SpriteRenderer), typeof(Animator));
		lm.iconWeaponAnim = Go("IconWeapon", typeof(Animator)).GetComponent<Animator>();
		lm.damageNumber = Prefab("DamageNumber", typeof(DamageNumber));
		Child(lm.damageNumber, "Number", null, typeof(Text));
		lm.soulFragment = Prefab("SoulFragment", typeof(DurationObj), typeof(SpriteRenderer), typeof(SoulFragment));
		lm.soulFragment.GetComponent<SoulFragment>().speed = 0.5f;
		lm.impactClawHit = Prefab("ImpactClawHit", typeof(Animator));
		lm.bloodSplat = Prefab("BloodSplat", typeof(Animator));
		lm.deadEnemyExplosion = Prefab("DeadEnemyExplosion", typeof(Animator));
		lm.clawSide = Prefab("ClawSide", typeof(Animator));
		lm.bulletEnemy = Prefab("BulletEnemy");
		lm.bulletChar = Prefab("BulletChar");
		lm.explodeBrick = Prefab("ExplodeBrick");
		lm.chainLightning = Prefab("ChainLightning");
		lm.fireDps = Prefab("FireDps");
		lm.impactLightning = Prefab("ImpactLightning");
		lm.colPlatBullet = Prefab("ColPlatBullet", typeof(Animator));
		go.SetActive(true);
		return lm;
	}
}

public class StageTests : EngineTest
{
	static LevelManager Build(int world, int stage, System.Action setup = null) => StageScene.Stage(world, stage, setup);

	static string PathOf(string box) => GameObject.Find(box).GetComponent<BoxSceneFinishGame1>().stagePath;

	[Fact]
	public void InitGamePlacesHeroChunkColumnEnemiesPortalsStatuesAndPathChoiceForNormalAndBossStages()
	{
		LevelManager lm = Build(1, 2);
		Assert.Equal(new Vector3(2, -3, 0), CharManager.instance.transform.position);
		Assert.StartsWith("Chunk01-01-Start2", lm.arrChunk[0].name);
		// start, 4 chunks (one a battle arena), talent chunk, finish: a column 16 apart; the secret room aside
		Assert.Equal(8, lm.arrChunk.Count);
		for (int i = 0; i < 7; i++) Assert.Equal(new Vector3(2, -3 + 16 * i, 0), lm.arrChunk[i].transform.position);
		Assert.Single(lm.arrChunk, c => c.name.StartsWith("ChunkBattle01-0"));
		Assert.StartsWith("ChunkTalent01", lm.arrChunk[5].name);
		Assert.StartsWith("Chunk01-01-Finish1", lm.arrChunk[6].name);
		Assert.StartsWith("ChunkSecret01-01-0", lm.arrChunk[7].name);
		Assert.Equal(200, lm.arrChunk[7].transform.position.x);
		// 3 chunks with markers: every marker became an enemy of the world's lists, one flying one carries the power up
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyFly"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyGround"));
		Assert.Equal(6, lm.arrEnemy.Count);
		Assert.Single(lm.arrEnemy, e => e.isSpawnPU);
		Assert.All(lm.arrEnemy.Where(e => !e.isSpawnPU), e => Assert.Contains(e.tipe, e.transform.position.x == 5 ? new[] { 2, 4 } : new[] { 1, 3 }));
		// two of the three world portals kept (the second waits hidden) and the way back
		Assert.Equal(3, lm.arrPortalObject.Count);
		Assert.Single(GameObject.FindGameObjectsWithTag("PortalWorld"));
		Assert.False(lm.arrPortalObject[1].activeSelf);
		Assert.Equal("PortalBack", lm.arrPortalObject[2].tag);
		// statues show the three talents of the shop
		for (int i = 0; i < 3; i++)
			Assert.True(GameObject.Find("Talent" + (i + 1)).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[i]].talentName));
		// the path choice: two different paths of the world's list on the two lifts, signs above them
		string p1 = PathOf("BoxFinishGame"), p2 = PathOf("BoxFinishGame2");
		Assert.NotEqual(p1, p2);
		Assert.Contains(p1, "234M");
		Assert.Contains(p2, "234M");
		Assert.Equal(p1 == "M" ? "path1-M1" : "path1-" + p1 + "a", UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().mTerm);
		Assert.Equal(GameObject.Find("BoxFinishGame").transform.position.y + 3.5f, UIManager.instance.path1.transform.position.y, 3);

		// the boss stage: only the boss arena at the start point, no portals, no path choice
		lm = Build(1, 5);
		Assert.True(GameManager.instance.isBossStage);
		Assert.Single(lm.arrChunk);
		Assert.Equal("ChunkBoss1-0", lm.arrChunk[0].name.Replace("(Clone)", ""));
		Assert.Empty(lm.arrPortalObject);
		Assert.Null(GameObject.Find("BoxFinishGame"));

		// a path list used up: both lifts lead to the miniboss
		lm = Build(1, 2, () => GameManager.instance.liststagePath = "");
		Assert.Equal("M", PathOf("BoxFinishGame"));
		Assert.Equal("M", PathOf("BoxFinishGame2"));
		Assert.Equal("path1-M1", UIManager.instance.textPath2.GetComponent<I2.Loc.Localize>().mTerm);
	}

	[Fact]
	public void ChallengeStageIsItsRunOfChallengeChunksWithoutPowerUpCarrier()
	{
		LevelManager lm = Build(1, 1, () =>
		{
			for (int n = 0; n < 4; n++) StageScene.Chunk("World1/Bloodlust/Chunk" + n, c => StageScene.Marker(c, "EnemyFly"));
			GlobalCfg.instance.isChallenge = true;
			ChallengeCfg.instance.challengeTitle = "Bloodlust";
			ChallengeCfg.instance.difficultySelected = 0;
		});
		Assert.Equal(6, lm.arrChunk.Count);
		Assert.Equal(new[] { "ChallengeStart", "Chunk0", "Chunk1", "Chunk2", "Chunk3", "ChallengeFinish" }, lm.arrChunk.Select(c => c.name.Replace("(Clone)", "")));
		Assert.Equal(-3 + 16 + 3 * 16, lm.arrChunk[4].transform.position.y);
		Assert.Equal("0 / 4", UIManager.instance.txtChallenge.GetComponent<Text>().text);
		Assert.Equal(4, lm.arrEnemy.Count);
		Assert.DoesNotContain(lm.arrEnemy, e => e.isSpawnPU);
	}

	[Fact]
	public void KillAllEnemyFadesEnemiesOutAndPaysTheirSoulsFlashesFadeAndDamageNumbersComeFromThePool()
	{
		LevelManager lm = Build(1, 2);
		Enemy[] killed = lm.arrEnemy.Where(e => !e.isSpawnPU).ToArray();
		int souls = killed.Sum(e => e.spawnMiniSoul + 2 * e.spawnBigSoul) + 8 * (3 + 2 * 2);
		lm.KillAllEnemy(true);
		Assert.Empty(lm.arrEnemy);
		Assert.Equal(souls, SoulManager.instance.GetSoul());
		Assert.Equal(souls.ToString(), TxtSoul.instance.myText.text);
		EngineHost.RunSeconds(1f);
		Assert.All(killed, e => Assert.True(e == null));
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemies"), g => g.GetComponent<Enemy>().isSpawnPU);

		lm.WhiteFlash(0.8f, 1f);
		Assert.True(lm.whiteFlashGame.enabled);
		Assert.Equal(0.8f, lm.whiteFlashGame.color.a, 3);
		lm.GreenFlashing(1f, 0.5f);
		EngineHost.RunSeconds(0.6f);
		Assert.InRange(lm.whiteFlashGame.color.a, 0.01f, 0.79f);  // the white flash still fading over its 1 s
		Assert.Equal(0f, lm.greenFlash.color.a, 3);

		lm.ShowDamageNumber(new Vector2(4, 5), 12, 3f);
		DamageNumber number = Object.FindObjectsOfType<DamageNumber>().Single();
		Assert.Equal("12", number.GetComponentInChildren<Text>().text);
		Assert.Equal(new Vector3(4, 5, 0), number.transform.position);
		EngineHost.RunSeconds(1f);
		Assert.False(number.gameObject.activeSelf);
		RelicManager.instance.oneHit = true;
		lm.ShowHealNumberChar(new Vector2(1, 1), 7, 0f);
		Assert.True(number.gameObject.activeSelf);
		Assert.Equal("+7", number.txtNumber.text);
		lm.ShowDamageNumberChar(new Vector2(1, 1), 7, 0f);
		Assert.Equal(999, Object.FindObjectsOfType<DamageNumber>().Single(d => d != number).value);
	}
}
