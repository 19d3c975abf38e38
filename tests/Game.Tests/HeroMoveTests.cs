using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The in-game scene for the hero jobs: what Scene_InGame and the hero's prefab hold (built here, as they are not shipped).
public static class HeroStage
{
	public const int Platform = 9, EnemyLayer = 10;
	public const float X0 = 108f; // the stage's chunks lie between x 97.5 and 119 (BulletBehavior ends shots outside)

	// a point of the stage, from the hero's starting place
	public static Vector3 At(float x, float y) { return new Vector3(X0 + x, y); }

	public static GameObject Go(string name, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	// a prefab asset: an inactive object the pools copy
	public static GameObject Prefab(string name, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	static T Child<T>(GameObject parent, string name, Vector3 local) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = local;
		return go.AddComponent<T>();
	}

	static Image Img(string name) { return Go(name).AddComponent<Image>(); }

	// a wall or floor: a solid box on the platform layer, from (x0,y0) to (x1,y1)
	public static BoxCollider2D Block(float x0, float y0, float x1, float y1, int layer = Platform)
	{
		GameObject go = Go("Block");
		go.layer = layer;
		go.transform.position = At((x0 + x1) / 2f, (y0 + y1) / 2f);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(x1 - x0, y1 - y0);
		return box;
	}

	// a demon of the stage (tipe: its row in Enemy.txt); placed before the stage wakes it goes into LevelManager.arrEnemy
	public static Enemy Enemy(Vector2 pos, int tipe = 0, Action<Enemy> setup = null)
	{
		GameObject go = new GameObject("Enemy" + tipe);
		go.SetActive(false);
		go.tag = "Enemies";
		go.layer = EnemyLayer;
		go.transform.position = At(pos.x, pos.y);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<DurationObj>();
		go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
		EnemyBuff buff = go.AddComponent<EnemyBuff>();
		Enemy e = go.AddComponent<Enemy>();
		e.tipe = tipe;
		e.isBleeding = true;
		e.hellbreakable = e.canHellbreak = true;
		e.rollingClawable = e.canRollingClaw = true;
		e.topPoint = Child<Transform>(go, "Top", new Vector3(0f, 0.6f));
		for (int i = 0; i < 3; i++) buff.arrPosFireDps.Add(Child<Transform>(go, "Fire" + i, Vector3.zero));
		setup?.Invoke(e);
		go.SetActive(true);
		return e;
	}

	// Boot, the stage's managers, HUD and camera, the LevelManager (world 1 stage 2; the scene's chunk as test chunk),
	// then the hero's prefab as LevelManager places it, on a floor at y 0. beforeLevel: scene objects (demons, props).
	public static GameObject Build(int hero = 1, Action beforeLevel = null)
	{
		Program.Boot();
		GlobalCfg.instance.heroSelected = hero;
		GlobalCfg.instance.testingChunkInScene = true;
		CharStatsManager.instance.durationFlashing = 3f; // the first scene's value (WraithlordTalent puts it back to 3)
		GameManager gm = Go("GameManager", typeof(GameManager)).GetComponent<GameManager>();
		gm.stage = 2;
		gm.stagePath = "2";

		// HUD
		UIManager ui = Go("UIManager").AddComponent<UIManager>();
		ui.frameUI = Go("FrameUI");
		ui.txtHpChar = Go("TxtHpChar").AddComponent<Text>();
		ui.barHp2 = Go("BarHp2");
		ui.frameAmmo = Go("FrameAmmo");
		ui.frameHoldWeapon = Go("FrameHoldWeapon");
		ui.hellbreakIcon = Go("HellbreakIcon");
		ui.hellbreakIcon.SetActive(false);
		ui.txtHellbreak = Go("TxtHellbreak", typeof(Text));
		ui.txtScoreCombo = Go("TxtScoreCombo").AddComponent<Text>();
		ui.rectTxtScoreCombo = ui.txtScoreCombo.gameObject.AddComponent<RectTransform>();
		ui.comboBlood = Img("ComboBlood");
		ui.framePU = Go("FramePU");
		ui.blackPU = Go("BlackPU");
		ui.iconPU = Go("IconPU", typeof(Animator));
		ui.titlePU = Go("TitlePU", typeof(Text), typeof(I2.Loc.Localize));
		ui.descPU = Go("DescPU", typeof(Text), typeof(I2.Loc.Localize));
		ui.frameHoldPortal = Go("FrameHoldPortal");
		ui.txtPortal = Go("TxtPortal", typeof(Text), typeof(I2.Loc.Localize));
		ui.portalKeyboard = Go("PortalKeyboard");
		ui.portalGamepad = Go("PortalGamepad");
		ui.frameHpBoss = Go("FrameHpBoss");
		ui.txtHpBoss = Go("TxtHpBoss").AddComponent<Text>();
		ui.barHpBoss = Go("BarHpBoss");
		Go("BarHp", typeof(BarHp));
		Go("BarAmmo", typeof(BarAmmo));
		Go("TxtHit", typeof(Text), typeof(TxtHit));
		Go("TxtScore", typeof(Text), typeof(TxtScore));
		Go("TxtSoul", typeof(Text), typeof(TxtSoul));
		Go("WhiteCombo", typeof(Animator), typeof(WhiteCombo));
		Go("RedCombo", typeof(Animator), typeof(RedCombo));
		Go("ComboBar").AddComponent<ComboBar>().comboBarAnimation = Go("ComboBarAnimation");

		// managers of the stage
		Go("InGameManager", typeof(DurationObj), typeof(InGameManager));
		Go("HPManager", typeof(HPManager));
		Go("WeaponManager", typeof(WeaponManager));
		Go("PowerUpManager", typeof(DurationObj), typeof(PowerUpManager));
		Go("ScoreManager", typeof(ScoreManager));
		Go("SoulManager", typeof(SoulManager));
		Go("ComboHitManager", typeof(DurationObj), typeof(ComboHitManager));
		Go("TimeScaleManager", typeof(TimeScaleManager));
		Go("DamageManager", typeof(DamageManager));
		Go("SpeedManager", typeof(SpeedManager));
		Go("VfxCharGetHit", typeof(SpriteRenderer), typeof(Animator), typeof(VfxCharGetHit));
		Go("DustWallSlide1", typeof(SpriteRenderer), typeof(Animator), typeof(DustWallSlide1));
		Go("DustWallSlide2", typeof(SpriteRenderer), typeof(Animator), typeof(DustWallSlide2));
		foreach (string dust in new[] { "DustRunning", "DustJumping", "DustLanding", "DustClawJump" })
			Go(dust, typeof(SpriteRenderer), typeof(Animator));
		Go("VFX");
		Go("BulletEnemies");

		// camera
		GameObject cam = new GameObject("Main Camera");
		cam.SetActive(false);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<DurationObj>();
		cam.AddComponent<AmplifyBloom.AmplifyBloomEffect>();
		cam.AddComponent<ScanlinesEffect>();
		cam.AddComponent<CameraFilterPack_TV_Vignetting>();
		cam.AddComponent<CameraFilterPack_TV_ARCADE>();
		cam.AddComponent<CameraFilterPack_TV_Old_Movie_2>();
		cam.AddComponent<CameraFilterPack_Drawing_Toon>();
		cam.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
		cam.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
		cam.AddComponent<MainCamera>().camZoomChar = true;
		cam.SetActive(true);
		Go("CamObject", typeof(CamObject));
		Go("CamObject2", typeof(CamObject2));

		beforeLevel?.Invoke();

		// the level
		GameObject lvGo = new GameObject("LevelManager");
		lvGo.SetActive(false);
		lvGo.AddComponent<DurationObj>();
		LevelManager lv = lvGo.AddComponent<LevelManager>();
		lv.blackTransitionUI = Img("BlackTransition");
		lv.whiteFlashGame = Img("WhiteFlash");
		lv.greenFlash = Img("GreenFlash");
		lv.bloodScreen = Img("BloodScreen");
		lv.whiteFlashUI = Img("WhiteFlashUI");
		lv.initChunk = Go("InitChunk");
		lv.initChunk.transform.position = At(0f, 0f);
		lv.shockwave = Go("Shockwave", typeof(SpriteRenderer));
		lv.fireExplosion = Go("FireExplosion");
		lv.fireExplosion.SetActive(false);
		lv.iconWeaponAnim = Go("IconWeapon").AddComponent<Animator>();
		lv.parentChunk = Go("Chunks").transform;
		lv.parentEnemies = Go("Enemies").transform;
		lv.impactClawHit = Prefab("ImpactClawHit", typeof(Animator));
		lv.bloodSplat = Prefab("BloodSplat");
		lv.deadEnemyExplosion = Prefab("DeadEnemyExplosion");
		lv.bulletEnemy = Prefab("BulletEnemy");
		lv.explodeBrick = Prefab("ExplodeBrick");
		lv.damageNumber = Prefab("DamageNumber");
		lv.chainLightning = Prefab("ChainLightning");
		lv.fireDps = Prefab("FireDps");
		lv.impactLightning = Prefab("ImpactLightning");
		lv.colPlatBullet = Prefab("ColPlatBullet");
		lv.soulFragment = Prefab("SoulFragment");
		lv.bulletChar = BulletPrefab();
		lv.clawSide = ClawPrefab();
		lvGo.SetActive(true);

		Block(-50f, -100f, 50f, 0f);
		return Hero(hero);
	}

	static GameObject ClawPrefab()
	{
		GameObject claw = Prefab("ClawSide", typeof(Animator), typeof(DurationObj));
		BoxCollider2D col = claw.AddComponent<BoxCollider2D>();
		col.isTrigger = true;
		col.size = new Vector2(1.5f, 1.5f);
		claw.AddComponent<ClawSide>().durHitStop = 0.1f;
		return claw;
	}

	static GameObject BulletPrefab()
	{
		GameObject b = Prefab("BulletChar", typeof(Animator), typeof(DurationObj));
		b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		BoxCollider2D col = b.AddComponent<BoxCollider2D>();
		col.isTrigger = true;
		col.size = new Vector2(0.3f, 0.3f);
		BulletBehavior bb = b.AddComponent<BulletBehavior>();
		bb.lyrPlatform = 1 << Platform;
		bb.lyrPlatformThrough = 1 << 16;
		bb.size = 0.1f;
		bb.isThroughJumpThr = true;
		b.AddComponent<BulletChar>();
		return b;
	}

	// the hero's prefab CharN: body, feet/wall/claw/hellbreak checks and its attack script
	static GameObject Hero(int hero)
	{
		GameObject h = new GameObject("Char" + hero);
		h.SetActive(false);
		h.tag = "Player";
		h.layer = 8;
		h.AddComponent<SpriteRenderer>();
		h.AddComponent<Animator>();
		h.AddComponent<Rigidbody2D>().gravityScale = 5.8f;
		h.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
		h.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.8f);
		h.AddComponent<DurationObj>();
		h.AddComponent<SpriteTrailRenderer.SpriteTrailRenderer>();
		CharPlatformer p = h.AddComponent<CharPlatformer>();
		p.canDoubleJump = true;
		p.lyrPlatform = 1 << Platform;
		p.lyrJumpThrough = 1 << 16;
		p.floorCheck = Child<Transform>(h, "FloorCheck", Vector3.zero);
		p.wallCheck = Child<Transform>(h, "WallCheck", new Vector3(0.45f, 1f));
		BoxCollider2D roll = Child<BoxCollider2D>(h, "RollingClawCheck", new Vector3(0f, 0.8f));
		roll.isTrigger = true;
		roll.size = new Vector2(2f, 2f);
		roll.gameObject.AddComponent<BoxRollingClaw>();
		p.rollingClawCheck = roll.transform;
		BoxCollider2D hb = Child<BoxCollider2D>(h, "HellbreakCheck", new Vector3(0f, -0.3f));
		hb.isTrigger = true;
		hb.size = new Vector2(1f, 0.6f);
		hb.gameObject.AddComponent<BoxHellbreak>();
		p.hellbreakCheck = hb.transform;
		p.endDash = Child<Transform>(h, "EndDash", Vector3.zero).gameObject;
		p.endDash.SetActive(false);
		CharHellbreak hell = h.AddComponent<CharHellbreak>();
		hell.colRollLaser = Child<Transform>(h, "ColRollLaser", Vector3.zero).gameObject;
		hell.colRollLaser.SetActive(false);
		if (hero == 1)
		{
			CharMelee m = h.AddComponent<CharMelee>();
			m.clawSide = LevelManager.instance.clawSide;
			m.firstAttackDashEnemy = true;
			m.colEnemy = Child<BoxCollider2D>(h, "ColEnemy", new Vector3(0.8f, 0.8f));
			m.colEnemy.isTrigger = true;
			m.lyrEnemy = 1 << EnemyLayer;
			m.lyrPlatform = 1 << Platform;
		}
		if (hero == 2) h.AddComponent<CharRange>().bulletSpawner = Child<Transform>(h, "BulletSpawner", new Vector3(0.6f, 1f)).gameObject;
		if (hero == 3) Balls(h);
		CharManager cm = h.AddComponent<CharManager>();
		cm.attackEnable = true;
		cm.shieldVFX = Child<Animator>(h, "ShieldVFX", Vector3.zero).gameObject;
		cm.lightningDash = Child<Transform>(h, "LightningDash", Vector3.zero).gameObject;
		cm.lightningDash.SetActive(false);
		cm.regenHpVfx = Child<Transform>(h, "RegenHpVfx", Vector3.zero).gameObject;
		cm.multiplyVFX = Child<Transform>(h, "MultiplyVFX", Vector3.zero).gameObject;
		h.transform.position = LevelManager.instance.initChunk.transform.position;
		h.SetActive(true);
		EngineHost.Step(2);
		return h;
	}

	// the stand-in's bodies pass through floors (no collision response): without gravity the hero stands on the floor line
	public static void NoGravity() { Physics2D.gravity = Vector2.zero; }

	public static ClawSide[] Claws() { return Array.FindAll(UnityEngine.Object.FindObjectsOfType<ClawSide>(), c => c.gameObject.activeSelf); }

	// Sydna's six balls (three orbit; six with the fire weapon), each a thrown bullet that sticks and explodes
	static void Balls(GameObject h)
	{
		Char3Attack a = h.AddComponent<Char3Attack>();
		a.ballPos2 = Child<Transform>(h, "BallPos2", new Vector3(0f, 2f));
		a.ballPos2Init = Child<Transform>(h, "BallPos2Init", new Vector3(0f, 2f));
		a.ballPosInit = Child<Transform>(h, "BallPosInit", new Vector3(-0.5f, 1.5f));
		for (int i = 0; i < 6; i++)
		{
			GameObject b = Child<Transform>(h, "BallChar3-" + i, new Vector3(-0.5f, 1.5f)).gameObject;
			b.AddComponent<DurationObj>();
			b.AddComponent<Animator>();
			b.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			CircleCollider2D col = b.AddComponent<CircleCollider2D>();
			col.isTrigger = true;
			col.radius = 0.2f;
			BulletBehavior bb = b.AddComponent<BulletBehavior>();
			bb.enabled = false;
			bb.isThroughWall = bb.isThroughJumpThr = true;
			BulletChar bc = b.AddComponent<BulletChar>();
			bc.char3Bullet = bc.cantDestroyed = bc.colDisableBehavior = true;
			BallChar3 ball = b.AddComponent<BallChar3>();
			ball.ballPost = Child<Transform>(h, "BallPost" + i, new Vector3(-0.5f, 1.5f + 0.3f * i));
			ball.ballPost2 = a.ballPos2;
			ball.ballPost3 = ball.ballPost;
			ball.ballAnim = Child<SpriteRenderer>(b, "BallAnim", Vector3.zero).gameObject.AddComponent<Animator>();
			ball.impact = Child<Transform>(b, "Impact", Vector3.zero).gameObject;
			ball.explodeEffect = Child<Animator>(b, "Explode", Vector3.zero).gameObject;
			ball.explodeEffect.AddComponent<OverlapEnemy>();
			CircleCollider2D blast = ball.explodeEffect.AddComponent<CircleCollider2D>();
			blast.isTrigger = true;
			blast.radius = 1f;
			ball.explodeEffect.SetActive(false);
			a.arrBallChar3.Add(ball);
		}
	}

	// a key held for n frames, then released
	public static void Hold(KeyCode key, int frames)
	{
		EngineHost.Press(key);
		EngineHost.Step(frames);
		EngineHost.Release(key);
		EngineHost.Step(1);
	}
}

public class HeroMoveTests : EngineTest
{
	[Fact]
	public void ArrowsRunAtTheCfgSpeedAndSpaceJumpsThenDoubleJumps()
	{
		GameObject hero = HeroStage.Build();
		CharPlatformer p = hero.GetComponent<CharPlatformer>();
		Assert.Equal(Char1Cfg.instance.speed, SpeedManager.instance.speedChar);
		Assert.True(p.isOnFloor);

		EngineHost.Press(KeyCode.RightArrow);
		EngineHost.Step(30);
		Assert.Equal(Char1Cfg.instance.speed, p.rigibody.velocity.x, 3);
		Assert.True(hero.transform.position.x > 2f);
		EngineHost.Release(KeyCode.RightArrow);
		EngineHost.Press(KeyCode.LeftArrow);
		EngineHost.Step(2);
		Assert.Equal(-Char1Cfg.instance.speed, p.rigibody.velocity.x, 3);
		Assert.Equal(-1f, hero.transform.localScale.x);
		EngineHost.Release(KeyCode.LeftArrow);
		EngineHost.Step(2);
		Assert.Equal(0f, p.rigibody.velocity.x);

		float y0 = hero.transform.position.y;
		HeroStage.Hold(KeyCode.Space, 4);
		Assert.False(p.isOnFloor);
		Assert.True(p.isJumping);
		Assert.True(hero.transform.position.y > y0 + 0.5f);
		EngineHost.Step(4);
		HeroStage.Hold(KeyCode.Space, 1);
		Assert.True(p.alreadyDoubleJump);
		Assert.True(p.isClawJump);
		Assert.Equal("ClawJump1", p.animator.currentState);

	}

	[Fact]
	public void RelicsAddSpeedAndTheDashRelicsDashFartherInvincible()
	{
		GameObject hero = HeroStage.Build(1, () => RelicManager.instance.AddRelic("RelicDevilhoof"));
		CharPlatformer p = hero.GetComponent<CharPlatformer>();
		Assert.Equal(Char1Cfg.instance.speed + 1f, SpeedManager.instance.speedChar);
		Assert.Equal(Char1Cfg.instance.jumpStr + 2f, SpeedManager.instance.jumpChar);

		float x0 = hero.transform.position.x;
		Tap(KeyCode.LeftShift);
		Assert.False(CharManager.instance.lightningDash.activeSelf);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(x0 + 3.8f, hero.transform.position.x, 2);

		RelicManager.instance.AddRelic("RelicThunderstep");

		x0 = hero.transform.position.x;
		Tap(KeyCode.LeftShift);
		Assert.True(p.isDashing);
		Assert.True(CharManager.instance.invincible);
		Assert.True(CharManager.instance.lightningDash.activeSelf);
		CharManager.instance.GetHit(10);
		Assert.Equal(HPManager.instance.GetFullHp(), HPManager.instance.GetHp());
		EngineHost.RunSeconds(0.6f);
		Assert.False(p.isDashing);
		Assert.False(CharManager.instance.invincible);
		Assert.True(p.endDash.activeSelf);
		Assert.Equal(x0 + 4.8f, hero.transform.position.x, 2);
	}

	[Fact]
	public void FallingAgainstAWallTheHeroSlidesDownItAndJumpsOff()
	{
		GameObject hero = HeroStage.Build();
		CharPlatformer p = hero.GetComponent<CharPlatformer>();
		HeroStage.Block(0.5f, 2f, 3f, 20f);
		hero.transform.position = HeroStage.At(0f, 8f);
		EngineHost.Step(3);
		Assert.True(p.isFalling);

		EngineHost.Press(KeyCode.RightArrow);
		EngineHost.Step(3);
		Assert.True(p.isRightWallSlide);
		Assert.Equal(SpeedManager.instance.baseWallSpeed, p.rigibody.velocity.y, 3);
		float y = hero.transform.position.y;
		EngineHost.Step(10);
		Assert.True(hero.transform.position.y < y);
		Assert.True(DustWallSlide1.instance.myRenderer.enabled);

		Tap(KeyCode.Space);
		Assert.False(p.isWallSlide);
		Assert.True(p.isJumping);
		Assert.True(p.rigibody.velocity.y > 0f);
		EngineHost.Release(KeyCode.RightArrow);
	}

	[Fact]
	public void AHitKnocksTheHeroBackThenBlinks()
	{
		GameObject hero = HeroStage.Build();
		CharPlatformer p = hero.GetComponent<CharPlatformer>();
		float full = HPManager.instance.GetFullHp();
		CharManager.instance.GetHit(10);
		Assert.Equal(full - 10f, HPManager.instance.GetHp());
		Assert.True(p.isGetHit);
		EngineHost.Step(2);
		Assert.Equal(-SpeedManager.instance.speedChar, p.rigibody.velocity.x, 3);
		Assert.True(p.rigibody.velocity.y > 0f);

		EngineHost.RunSeconds(0.7f);
		Assert.False(p.isGetHit);
		Assert.True(p.isFlashing);
		bool blinked = false;
		for (int i = 0; i < 20; i++) { EngineHost.Step(1); blinked |= !CharManager.instance.myRender.enabled; }
		Assert.True(blinked);
		EngineHost.RunSeconds(3.5f);
		Assert.False(p.isFlashing);
		Assert.True(CharManager.instance.myRender.enabled);
	}
}
