using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A level scene for enemies, traps and bosses: the booted game, the in-game managers, the hero at the origin
// and the LevelManager's serialized fields (the stage it builds in Awake is the stage job's, so it is not run here).
static class Arena
{
	public static GameObject Prefab(string name, params System.Type[] comps)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		foreach (System.Type t in comps) g.AddComponent(t);
		return g;
	}

	static T Ui<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	public static CharManager Build(int world = 1, bool bossStage = false)
	{
		Program.Boot();
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.world = world;
		gm.isBossStage = bossStage;
		new GameObject("TimeScaleManager").AddComponent<TimeScaleManager>();
		UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
		ui.frameHpBoss = new GameObject("frameHpBoss");
		ui.frameHpBoss2 = new GameObject("frameHpBoss2");
		ui.barHpBoss = new GameObject("barHpBoss");
		ui.barHpBoss2 = new GameObject("barHpBoss2");
		ui.txtHpBoss = Ui<Text>("txtHpBoss");
		ui.txtHpBoss2 = Ui<Text>("txtHpBoss2");
		ui.txtHellbreak = new GameObject("txtHellbreak");
		ui.hellbreakIcon = new GameObject("hellbreakIcon");
		ui.framePressSkip = new GameObject("framePressSkip");
		ui.txtHpChar = Ui<Text>("txtHpChar");
		ui.barHp2 = new GameObject("barHp2");
		ui.frameUI = new GameObject("frameUI");

		GameObject lmGo = new GameObject("LevelManager");
		lmGo.SetActive(false);
		LevelManager lm = lmGo.AddComponent<LevelManager>();
		lm.duration = lmGo.AddComponent<DurationObj>();
		lm.damageNumber = Prefab("DamageNumber", typeof(DamageNumber));
		lm.deadEnemyExplosion = Prefab("DeadEnemyExplosion");
		lm.bloodSplat = Prefab("BloodSplat");
		lm.impactClawHit = Prefab("ImpactClawHit");
		lm.soulFragment = Prefab("SoulFragment");
		lm.fireDps = Prefab("FireDps");
		lm.bulletEnemy = Prefab("BulletEnemy", typeof(DurationObj), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(BulletBehavior));
		lm.bulletEnemy.tag = "BulletEnemy";
		BulletBehavior bullet = lm.bulletEnemy.GetComponent<BulletBehavior>();
		bullet.speed = 0.15f;
		bullet.size = 1f;
		bullet.lyrPlatform = LayerMask.GetMask("Platform");
		bullet.lyrPlatformThrough = LayerMask.GetMask("JumpThrough");
		lm.bulletEnemy.AddComponent<BulletEnemy>().lyrChar = LayerMask.GetMask("Char");
		lm.vfx = new GameObject("vfx");
		lm.shockwave = new GameObject("shockwave");
		lm.shockwaveRenderer = lm.shockwave.AddComponent<SpriteRenderer>();
		lm.whiteFlashGame = Ui<Image>("whiteFlashGame");
		lm.greenFlash = Ui<Image>("greenFlash");
		lm.bloodScreen = Ui<Image>("bloodScreen");
		lm.fireExplosion = new GameObject("fireExplosion");
		lm.clawSide = Prefab("ClawSide");
		lm.colPlatBullet = Prefab("ColPlatBullet");
		LevelManager.instance = lm;

		GameObject managers = new GameObject("InGame");
		managers.AddComponent<DurationObj>();
		managers.AddComponent<InGameManager>();
		managers.AddComponent<ScoreManager>();
		managers.AddComponent<ComboHitManager>();
		Ui<Text>("TxtSoul").gameObject.AddComponent<TxtSoul>();
		Ui<Text>("TxtHit").gameObject.AddComponent<TxtHit>();
		Ui<Animator>("WhiteCombo").gameObject.AddComponent<WhiteCombo>();
		Ui<Animator>("RedCombo").gameObject.AddComponent<RedCombo>();
		Ui<ComboBar>("ComboBar").comboBarAnimation = new GameObject("comboBarAnimation");
		ui.comboBlood = Ui<Image>("comboBlood");
		ui.txtScoreCombo = Ui<Text>("txtScoreCombo");
		ui.rectTxtScoreCombo = ui.txtScoreCombo.gameObject.AddComponent<RectTransform>();
		GameObject pu = new GameObject("PowerUpManager");
		pu.AddComponent<DurationObj>();
		pu.AddComponent<PowerUpManager>();
		Ui<Text>("TxtScore").gameObject.AddComponent<TxtScore>();
		new GameObject("SoulManager").AddComponent<SoulManager>();
		new GameObject("HPManager").AddComponent<HPManager>();
		new GameObject("WeaponManager").AddComponent<WeaponManager>();
		GameObject vfxHit = new GameObject("VfxCharGetHit");
		vfxHit.AddComponent<SpriteRenderer>();
		vfxHit.AddComponent<Animator>();
		vfxHit.AddComponent<VfxCharGetHit>();
		GameObject cam = new GameObject("MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<DurationObj>();
		cam.AddComponent<MainCamera>();
		cam.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();
		foreach (string dust in new[] { "DustRunning", "DustJumping", "DustLanding", "DustClawJump", "DustWallSlide1", "DustWallSlide2" })
		{
			GameObject d = new GameObject(dust);
			d.AddComponent<SpriteRenderer>();
			d.AddComponent<Animator>();
		}

		GameObject hero = new GameObject("Char");
		hero.SetActive(false);
		hero.tag = "Player";
		hero.layer = 8;
		hero.AddComponent<SpriteRenderer>();
		hero.AddComponent<Animator>();
		hero.AddComponent<Rigidbody2D>().gravityScale = 0f;
		hero.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		hero.AddComponent<DurationObj>();
		CharPlatformer platform = hero.AddComponent<CharPlatformer>();
		platform.enabled = false;
		platform.hellbreakCheck = Child(hero, "HellbreakCheck");
		platform.rollingClawCheck = Child(hero, "RollingClawCheck");
		platform.endDash = new GameObject("EndDash");
		hero.AddComponent<CharHellbreak>().enabled = false;
		CharManager cm = hero.AddComponent<CharManager>();
		hero.SetActive(true);
		EngineHost.Step(2);
		return cm;
	}

	static Transform Child(GameObject parent, string name)
	{
		GameObject c = new GameObject(name);
		c.AddComponent<BoxCollider2D>();
		c.transform.SetParent(parent.transform);
		return c.transform;
	}

	// An enemy as its prefab holds it: the Enemy script and the components it reads, tagged "Enemies".
	public static Enemy Enemy(int tipe, Vector2 pos, bool active = true, params System.Type[] scripts)
	{
		GameObject g = new GameObject("Enemy" + tipe);
		g.SetActive(false);
		g.tag = "Enemies";
		g.transform.position = pos;
		g.AddComponent<DurationObj>();
		g.AddComponent<Animator>();
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Rigidbody2D>().gravityScale = 0f;
		g.AddComponent<BoxCollider2D>();
		g.AddComponent<EnemyBuff>();
		Enemy e = g.AddComponent<Enemy>();
		e.tipe = tipe;
		e.isBleeding = true;
		foreach (System.Type t in scripts) g.AddComponent(t);
		LevelManager.instance.arrEnemy.Add(e);
		if (active) g.SetActive(true);
		return e;
	}
}

public class EnemyTests : EngineTest
{
	// Active copies a pool made of the prefab named so.
	internal static List<GameObject> Spawned(string prefab)
	{
		List<GameObject> l = new List<GameObject>();
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.gameObject.name.StartsWith(prefab + "(Clone)")) l.Add(t.gameObject);
		return l;
	}

	// A claw's hit box (OverlapEnemy) put on the enemy for one fixed step, as the hero's attack does.
	internal static void Claw(Enemy e, int damage)
	{
		GameObject claw = new GameObject("Claw");
		claw.transform.position = e.transform.position;
		claw.AddComponent<BoxCollider2D>().isTrigger = true;
		OverlapEnemy hit = claw.AddComponent<OverlapEnemy>();
		hit.damage = damage;
		hit.withoutDelay = true;
		EngineHost.Step(2);
		Object.Destroy(claw);
		EngineHost.Step(1);
	}

	[Fact]
	public void EnemyStatsScaleByCycleDifficultyAndRelicThenClawHitsLowerAndShowHpAndDeathPays()
	{
		Arena.Build();
		GlobalCfg.instance.gameCycle = 2;
		EnemyCfg.instance.damage[3] = 0;	// a Cfg damage of 0 keeps the prefab's, the score still comes from the Cfg
		Enemy a = Arena.Enemy(3, new Vector2(4, 0));
		a.damage = 7;
		EngineHost.Step(1);
		float hpA = 70 * 1.5f;
		hpA += hpA * GameCfg.instance.addMinionHp;
		Assert.Equal(hpA, a.fullHp, 3);
		Assert.Equal(2.75f, a.maxSpeed, 3);
		Assert.Equal(7 + Mathf.RoundToInt(7 * GameCfg.instance.addMinionDmg), a.damage);
		Assert.Equal(160, a.score);

		GlobalCfg.instance.isChallenge = true;
		ChallengeCfg.instance.difficultySelected = 10;
		new GameObject("Relic").AddComponent<RelicHollowCrown>();
		Enemy b = Arena.Enemy(3, new Vector2(-4, 0));
		EngineHost.Step(1);
		float hpB = 70 * 1.5f * 1.5f;
		hpB += hpB * GameCfg.instance.addMinionHp;
		Assert.Equal(hpB * 0.8f, b.fullHp, 3);
		GlobalCfg.instance.isChallenge = false;

		a.txtHp = new GameObject("txtHp").AddComponent<Text>();
		a.barHp = new GameObject("barHp");
		Claw(a, 20);
		float dealt = a.fullHp - a.hp;
		Assert.InRange(dealt, 19, 20);
		Assert.Equal(Mathf.CeilToInt(a.hp / a.fullHp * 100f) + "%", a.txtHp.text);
		Assert.Equal((int)dealt, Spawned("DamageNumber")[0].GetComponent<DamageNumber>().value);

		CharStatsManager.instance.everyEnemyTLSoulstrike = 1;	// soulstrike talent: every kill pays one more soul of each size
		Claw(a, 1000);
		Assert.True(a == null);
		Assert.Equal(1, ScoreManager.instance.demonsKilled);
		Assert.Equal(160, ScoreManager.instance.targetScore);
		Assert.Equal(EnemyCfg.instance.miniSoul[3] + 1 + EnemyCfg.instance.largeSoul[3] + 1, Spawned("SoulFragment").Count);
		Assert.Single(Spawned("DeadEnemyExplosion"));
		Assert.Single(Spawned("BloodSplat"));
		Assert.DoesNotContain(a, LevelManager.instance.arrEnemy);
		Assert.Contains(b, LevelManager.instance.arrEnemy);
	}

	[Fact]
	public void BurningHurtsByTheSelectedHeroesFireDamageUntilItEnds()
	{
		Arena.Build();
		GlobalCfg.instance.heroSelected = 2;
		Char2Cfg.instance.c2FireDpsDmg = 5;
		EnemyCfg.instance.hp[0] = 200;
		CharStatsManager.instance.haveTLChaosbomb = true;	// a kill sets the enemies around on fire
		Enemy victim = Arena.Enemy(0, new Vector2(1, 0));
		Enemy near = Arena.Enemy(0, new Vector2(3, 0));
		Enemy far = Arena.Enemy(0, new Vector2(20, 0));
		EngineHost.Step(1);
		victim.Dead(1);
		float full = near.hp;
		while (near.hp == full) EngineHost.Step(1);
		Assert.Equal(full - 5, near.hp);
		Assert.Equal(full, far.hp);
		Assert.Equal(3, near.myBuff.arrFireDps.Count);
		EngineHost.RunSeconds(4f);
		Assert.Equal(0f, (full - near.hp) % 5f);
		Assert.InRange(full - near.hp, 50, 65);
		Assert.Empty(near.myBuff.arrFireDps);
		float after = near.hp;
		EngineHost.RunSeconds(1f);
		Assert.Equal(after, near.hp);
	}

	[Fact]
	public void TimeStopFreezesEnemiesAndTheirTimersUntilItEnds()
	{
		Arena.Build();
		Enemy e = Arena.Enemy(1, new Vector2(2, 0));
		EngineHost.Step(1);
		e.myRigidbody.velocity = new Vector2(3, 0);
		e.duration.AddDuration("RunningMoving", 1f);
		TimeScaleManager.instance.pauseEnemyTime = true;
		EngineHost.Step(1);
		float left = e.duration.GetTimeDuration("RunningMoving");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(left, e.duration.GetTimeDuration("RunningMoving"));
		Assert.True(e.objectPaused);
		Assert.False(e.animator.enabled);
		Assert.Equal(Vector2.zero, e.myRigidbody.velocity);
		Assert.Equal(e.maxSpeed, e.tempMaxSpeed);

		TimeScaleManager.instance.pauseEnemyTime = false;
		EngineHost.Step(2);
		Assert.False(e.objectPaused);
		Assert.True(e.animator.enabled);
		EngineHost.RunSeconds(1.1f);
		Assert.False(e.duration.IsRunning("RunningMoving"));
	}

	// A solid block of the Platform layer (9), as the stage's tiles.
	internal static GameObject Block(Vector2 center, Vector2 size)
	{
		GameObject g = new GameObject("Block");
		g.layer = 9;
		g.transform.position = center;
		g.AddComponent<BoxCollider2D>().size = size;
		return g;
	}

	internal static Transform Point(Enemy e, string name, Vector2 local)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(e.transform);
		g.transform.localPosition = local;
		return g.transform;
	}

	[Fact]
	public void GroundEnemyPatrolsTurningAtEdgesAndWallsAndFlyingEnemyChasesTheHeroInRange()
	{
		Arena.Build();
		Block(new Vector2(0, -0.5f), new Vector2(6, 1));
		Block(new Vector2(-2.75f, 1), new Vector2(0.5f, 2));
		Enemy walker = Arena.Enemy(0, new Vector2(0, 0.5f), false);
		walker.isAlwaysMove = true;
		EnemyGroundMove1 ground = walker.gameObject.AddComponent<EnemyGroundMove1>();
		ground.floorCheck = Point(walker, "FloorCheck", new Vector2(0.6f, -0.6f));
		ground.wallCheck = Point(walker, "WallCheck", new Vector2(0.6f, 0));
		ground.lyrPlatform = LayerMask.GetMask("Platform");
		ground.lyrJumpThrough = LayerMask.GetMask("JumpThrough");
		walker.gameObject.SetActive(true);

		Enemy chaser = Arena.Enemy(1, new Vector2(5, 4), false, typeof(EnemyFlyMove1));
		Enemy wanderer = Arena.Enemy(1, new Vector2(40, 4), false, typeof(EnemyFlyMove1));
		foreach (Enemy f in new[] { chaser, wanderer })
		{
			f.isChasingType = true;
			f.rangeChasing = 8;
			f.rangeAttack = -1;
			f.GetComponent<EnemyFlyMove1>().acceleration = 10;
			f.gameObject.SetActive(true);
		}

		int turns = 0;
		float lastVx = 0, minX = 0, maxX = 0;
		bool wandererMoved = false, wandererStopped = false;
		for (int i = 0; i < 60 * 8; i++)
		{
			EngineHost.Step(1);
			float vx = walker.myRigidbody.velocity.x;
			if (vx != 0 && lastVx != 0 && Mathf.Sign(vx) != Mathf.Sign(lastVx)) turns++;
			if (vx != 0) lastVx = vx;
			minX = Mathf.Min(minX, walker.transform.position.x);
			maxX = Mathf.Max(maxX, walker.transform.position.x);
			Assert.False(wanderer.isChasing);
			if (wanderer.isMoving) wandererMoved = true; else wandererStopped = true;
			if (i == 60) Assert.True(chaser.isChasing);
		}
		Assert.True(turns >= 3, "turns " + turns);
		Assert.InRange(minX, -2f, -1.2f);
		Assert.InRange(maxX, 2.2f, 3f);
		Assert.Equal(Mathf.Sign(walker.myRigidbody.velocity.x), Mathf.Sign(walker.transform.localScale.x));
		Assert.True(Vector2.Distance(chaser.transform.position, new Vector2(2, 1)) < 1f, chaser.transform.position + " " + chaser.isChasing + chaser.isAttackingPose + chaser.speed);
		Assert.True(wandererMoved && wandererStopped);
		Assert.True(Vector2.Distance(wanderer.transform.position, new Vector2(40, 4)) < 20f);
	}

	static GameObject Part(Enemy e, string name, Vector2 local, params System.Type[] comps)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(e.transform);
		g.transform.localPosition = local;
		foreach (System.Type t in comps) g.AddComponent(t);
		return g;
	}

	[Fact]
	public void GroundMeleeSlashHurtsTheHeroOnlyOnItsDamageFrame()
	{
		CharManager hero = Arena.Build();
		hero.transform.position = new Vector2(108, 0);
		float hp = HPManager.instance.GetHp();

		Enemy melee = Arena.Enemy(2, new Vector2(108.8f, 0), false, typeof(EnemyGroundMove1), typeof(EnemyAttackMelee1));
		melee.isStay = true;
		melee.GetComponent<EnemyGroundMove1>().floorCheck = Point(melee, "FloorCheck", new Vector2(0.6f, -0.6f));
		melee.GetComponent<EnemyGroundMove1>().wallCheck = Point(melee, "WallCheck", new Vector2(0.6f, 0));
		melee.gameObject.SetActive(true);
		EngineHost.RunSeconds(1f);
		Assert.Equal(hp, HPManager.instance.GetHp());	// posing, not yet damaging
		while (!melee.isAttack) EngineHost.Step(1);
		melee.GetComponent<EnemyAttackMelee1>().AttackDamage();	// the slash frame's animation event
		EngineHost.Step(2);
		Assert.Equal(hp - melee.damage, HPManager.instance.GetHp());
		Assert.True(hero.platform.isGetHit);
	}

	[Fact]
	public void RangedEnemyShootsOneBulletOrASpreadThatHurtsTheHeroOrStopsAtAWall()
	{
		CharManager hero = Arena.Build();
		hero.transform.position = new Vector2(108, 0);
		float hp = HPManager.instance.GetHp();

		// a ranged miniboss aims one bullet (or a spread) at the hero on its attack frame
		Enemy shooter = Arena.Enemy(1, new Vector2(103, 0), false, typeof(EnemyFlyMove1));
		shooter.isMiniBoss = true;
		shooter.hp = 100;
		shooter.damage = 6;
		EnemyAttackRange2 range = shooter.gameObject.AddComponent<EnemyAttackRange2>();
		range.fase = "0";
		range.chargeObj = Arena.Prefab("charge");
		range.chargeObj2 = Arena.Prefab("charge2");
		range.laserObject = Part(shooter, "Laser", Vector2.zero, typeof(OverlapHitChar), typeof(LaserEnemy), typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D));
		shooter.gameObject.SetActive(true);
		EngineHost.Step(1);
		shooter.GetComponent<EnemyFlyMove1>().enabled = false;	// held in place for the shot
		shooter.myRigidbody.velocity = Vector2.zero;
		while (!range.chargeObj2.activeSelf) EngineHost.Step(1);
		range.SpawnBullet();
		List<GameObject> shots = Spawned("BulletEnemy");
		Assert.Single(shots);
		Assert.Equal(6, shots[0].GetComponent<BulletBehavior>().damage);
		EngineHost.RunSeconds(1f);
		Assert.InRange(HPManager.instance.GetHp(), hp - 7, hp - 5);
		Assert.True(shots[0].GetComponent<BulletBehavior>().isDestroyed);

		hp = HPManager.instance.GetHp();
		Block(new Vector2(105.5f, 0), new Vector2(0.5f, 8));
		range.totalBullet = 3;
		range.SpawnBullet();
		shots = Spawned("BulletEnemy").FindAll(b => !b.GetComponent<BulletBehavior>().isDestroyed);
		Assert.Equal(3, shots.Count);
		float a0 = shots[0].GetComponent<BulletBehavior>().angleMoveDeg;
		Assert.Equal(15f, shots[1].GetComponent<BulletBehavior>().angleMoveDeg - a0, 3);
		Assert.Equal(30f, shots[2].GetComponent<BulletBehavior>().angleMoveDeg - a0, 3);
		EngineHost.RunSeconds(1f);
		Assert.Equal(hp, HPManager.instance.GetHp());
		foreach (GameObject b in shots)
		{
			Assert.True(b.GetComponent<BulletBehavior>().isDestroyed);
			Assert.InRange(b.transform.position.x, 103.5f, 105.5f);
		}
	}

	[Fact]
	public void FlyingScytheSlashHurtsTheHeroWhereTheSlashIsNotWhereTheBodyIs()
	{
		CharManager hero = Arena.Build();
		hero.transform.position = new Vector2(108, 0);
		float hp = HPManager.instance.GetHp();
		Enemy reaper = Arena.Enemy(3, new Vector2(105.5f, 0), false, typeof(EnemyFlyMove1));
		reaper.isMiniBoss = true;
		reaper.damage = 9;
		EnemyAttackFlyMelee6 scythe = reaper.gameObject.AddComponent<EnemyAttackFlyMelee6>();
		scythe.fase = "0";
		scythe.charge = Arena.Prefab("charge");
		scythe.mySlash = Part(reaper, "Slash", new Vector2(2, 0), typeof(BoxCollider2D));
		scythe.mySlash.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
		scythe.myBullet.Add(Part(reaper, "Feather", Vector2.zero, typeof(DurationObj), typeof(Animator), typeof(BulletBehavior)).GetComponent<BulletBehavior>());
		reaper.gameObject.SetActive(true);
		EngineHost.Step(2);
		Assert.Equal(MiniBossCfg.instance.damage[3], scythe.myBullet[0].damage);
		reaper.GetComponent<EnemyFlyMove1>().enabled = false;

		scythe.mySlash.transform.localPosition = new Vector2(-2, 0);	// slash swung away from the hero
		scythe.AttackStart();
		EngineHost.Step(3);
		Assert.Equal(hp, HPManager.instance.GetHp());
		scythe.AttackEnded();

		scythe.mySlash.transform.localPosition = new Vector2(2, 0);
		scythe.AttackStart();
		EngineHost.Step(3);
		Assert.InRange(HPManager.instance.GetHp(), hp - 10, hp - 8);
	}
}
