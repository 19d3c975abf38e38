using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Bosses 2 to 4 and the minibosses, each in its stage (Arena) with the objects its prefab holds.
public class BossTwoToFourTests : EngineTest
{
	static readonly Type[] FoeParts = { typeof(DurationObj), typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(EnemyBuff) };

	static GameObject Go(string name, Transform parent, Vector2 pos, bool active = true, params Type[] comps)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		if (parent != null) g.transform.SetParent(parent);
		g.transform.position = pos;
		foreach (Type t in comps) g.AddComponent(t);
		g.SetActive(active);
		return g;
	}

	static T[] Many<T>(int n, string name, Transform parent, Vector2 pos, bool active, params Type[] comps) where T : Component
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = Go(name + i, parent, pos + new Vector2(i, 0), active, comps.Append(typeof(T)).Distinct().ToArray()).GetComponent<T>();
		return a;
	}

	// a demon or a boss's hit body as its prefab holds it (inactive: the caller sets its fields, then shows it)
	static Enemy Foe(string name, Transform parent, Vector2 pos, int tipe, bool isBoss = false, bool isPart = false, float hp = 0)
	{
		GameObject g = Go(name, parent, pos, false, FoeParts);
		g.tag = "Enemies";
		g.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		g.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
		Enemy e = g.AddComponent<Enemy>();
		e.tipe = tipe;
		e.isBoss = isBoss;
		e.isBossPart = isPart;
		e.hp = hp;
		return e;
	}

	static Boss BossOf(Enemy e)
	{
		Boss boss = e.gameObject.AddComponent<Boss>();
		boss.bossDeadShine = Go("bossDeadShine", e.transform, e.transform.position, false);
		boss.portal = Enumerable.Range(0, 4).Select(i => Go("Portal" + i, null, new Vector2(100 + i * 5, 3), false)).ToList();
		LevelManager.instance.portalEnemyPart = new GameObject("portalEnemyPart");
		return boss;
	}

	static int Count(string prefab) => EnemyTests.Spawned(prefab).Count;

	// ---------------- Boss 4, Belial, and the snakes ----------------

	static Boss4 Boss4Scene()
	{
		InGame.EnemyPrefab("Enemies/Enemy1");
		InGame.EnemyPrefab("Enemies/EnemyPU");
		CharManager hero = Arena.Build(4, true);
		hero.transform.position = new Vector2(108, 0);
		hero.invincible = true;	// the hero holds out the whole fight
		LevelManager.instance.enemiesFlyWorld[4, GameManager.instance.stage] = "1";
		UIManager ui = UIManager.instance;
		ui.txtHpBoss3 = new GameObject("txtHpBoss3").AddComponent<Text>();
		ui.barHpBoss3 = new GameObject("barHpBoss3");

		Enemy e = Foe("Boss4", null, new Vector2(108, 6), 4, true, false, 1000);
		BossOf(e);
		Transform t = e.transform;
		Boss4 b4 = e.gameObject.AddComponent<Boss4>();
		b4.bossHeadEnemy = Foe("Head", t, new Vector2(108, 7), 4, true, true, 1000);
		b4.bossHead = b4.bossHeadEnemy.gameObject;
		b4.bossHead.SetActive(true);
		foreach (string f in new[] { "charge1", "charge2", "charge3", "chargeLaser", "Laser", "impactLaser" })
			typeof(Boss4).GetField(f).SetValue(b4, Go(f, t, t.position, false));
		b4.fire1 = Go("fire1", t, new Vector2(108, 5));
		foreach (var (f, x, y) in new[] { ("pointTopLeft", 100f, 8f), ("pointBotRight", 116f, 2f), ("topCenter", 108f, 8f), ("topLeft", 101f, 8f), ("topRight", 115f, 8f), ("botcenter", 108f, 4f) })
			typeof(Boss4).GetField(f).SetValue(b4, Go(f, null, new Vector2(x, y)).transform);
		b4.posSnake = new List<Transform> { Go("posSnake0", null, new Vector2(99, 3)).transform, Go("posSnake1", null, new Vector2(117, 3)).transform };
		b4.arrSword = Many<Animator>(6, "Sword", null, new Vector2(100, 9), false, typeof(DurationObj), typeof(BoxCollider2D), typeof(BulletBehavior)).ToList();
		b4.arrFeather = Many<Animator>(20, "Feather", null, new Vector2(90, 9), false, typeof(BoxCollider2D), typeof(OverlapHitChar)).ToList();
		b4.arrPosFeather = Many<Transform>(20, "PosFeather", t, new Vector2(98, 6), true).ToList();
		b4.arrMeteor = Many<Rigidbody2D>(5, "Meteor", null, new Vector2(90, 9), false, typeof(Animator), typeof(ToxicBall)).Select(r => r.gameObject).ToList();
		b4.arrWingAccs = Many<Transform>(6, "WingAcc", t, t.position, false).Select(a => a.gameObject).ToList();
		b4.wingLeft = Go("wingLeft", t, t.position, true, typeof(Animator)).GetComponent<Animator>();
		b4.wingRight = Go("wingRight", t, t.position, true, typeof(Animator)).GetComponent<Animator>();
		b4.platform1 = Go("platform1", null, new Vector2(102, 1));
		b4.platform2 = Go("platform2", null, new Vector2(114, 3));
		for (int s = 0; s < 2; s++)
		{
			Animator body = Go("Snake" + s, null, new Vector2(s == 0 ? 92 : 124, -6), true, typeof(Animator)).GetComponent<Animator>();
			b4.arrSnake.Add(body);
			Enemy head = Foe("SnakeHead" + s, body.transform, body.transform.position + Vector3.up * 4, 4, false, true);
			Snake sn = head.gameObject.AddComponent<Snake>();
			sn.isLeft = s == 0;
			sn.myAnimator = body;
			sn.pointShoot = Go("pointShoot", head.transform, head.transform.position).transform;
			foreach (string f in new[] { "fire1", "fire2", "fire3", "charge2", "charge3", "slash" })
				typeof(Snake).GetField(f).SetValue(sn, Go(f, head.transform, head.transform.position, false));
			sn.bulletSnake2 = Go("bulletSnake2", null, Vector2.zero, false);
			sn.bulletChildSnake1 = Go("child1", sn.bulletSnake2.transform, Vector2.zero);
			sn.bulletChildSnake2 = Go("child2", sn.bulletSnake2.transform, Vector2.zero);
			sn.bulletSnake3 = Go("bulletSnake3", null, Vector2.zero, false, typeof(DurationObj), typeof(Animator), typeof(BulletBehavior));
			sn.toxicBall1 = Go("toxicBall1", null, Vector2.zero, false, typeof(Rigidbody2D), typeof(Animator), typeof(ToxicBall));
			sn.toxicBall2 = Go("toxicBall2", null, Vector2.zero, false, typeof(Rigidbody2D), typeof(Animator), typeof(ToxicBall));
			for (int i = 0; i < 12; i++)
			{
				Enemy locus = Foe("Locus" + i, null, Vector2.zero, 1);
				locus.gameObject.AddComponent<EnemyFlyMove1>();
				Locus l = locus.gameObject.AddComponent<Locus>();
				l.myEnemy = locus;
				l.objDamaging = Go("damaging", locus.transform, Vector2.zero, false);
				sn.arrLocus.Add(locus);
			}
			SnakeBody sb = body.gameObject.AddComponent<SnakeBody>();
			sb.snakeHead = sn;
			sb.bite = Go("bite", body.transform, body.transform.position, false);
			head.gameObject.SetActive(true);
			b4.arrHeadSnake.Add(sn);
		}
		e.gameObject.SetActive(true);
		EngineHost.Step(1);
		return b4;
	}

	static void RunUntil(Func<bool> done, float maxSeconds)
	{
		for (int i = 0; i < maxSeconds * 60 && !done(); i++) EngineHost.Step(1);
		Assert.True(done(), "not reached in " + maxSeconds + " s");
	}

	[Fact]
	public void BelialFightsFivePhasesWithSnakesAndWavesAndItsDeathHidesAllItsSwords()
	{
		Boss4 b4 = Boss4Scene();
		Enemy head = b4.bossHeadEnemy;
		Assert.Equal(b4.myEnemy.fullHp, head.hp);
		Assert.Equal(Mathf.RoundToInt(head.hp * 0.7f), Boss.instance.batasHpFase1);
		EngineHost.RunSeconds(3.1f);
		Assert.False(InGameManager.instance.isPlayScene);
		// phase 1: bullets, swords and lasers, each once
		int most = 0;
		bool laser = false;
		for (int i = 0; i < 60 * 17; i++)	// three attacks: the fourth comes at 18.5 s at the earliest
		{
			EngineHost.Step(1);
			if (i % 10 == 0) most = Math.Max(most, Count("BulletEnemy"));
			laser |= b4.Laser.activeSelf;
		}
		Assert.Equal("", Boss.instance.urutanFase);
		Assert.True(most >= 19 && laser);
		Assert.Equal(3, b4.arrSword.Count(s => s.gameObject.activeSelf));

		// phase 2: the snakes come, bite, shoot and summon locusts
		head.GetHit(Mathf.CeilToInt(head.hp - Boss.instance.batasHpFase1) + 1, 0);
		EngineHost.Step(2);
		Assert.Equal(2, Boss.instance.bossFase);
		Assert.True(b4.attackLaserOnly);
		EngineHost.RunSeconds(3f);
		Assert.Equal((Vector2)b4.posSnake[0].position, (Vector2)b4.arrSnake[0].transform.position);
		Snake left = b4.arrHeadSnake[0], right = b4.arrHeadSnake[1];
		bool bit = false, shot = false, bigShot = false;
		int locusts = 0, bullets = Count("BulletEnemy");
		Func<bool> watch = () =>
		{
			bit |= left.myAnimator.GetCurrentAnimatorStateInfo(0).IsName("atk_side_charge");
			locusts = Math.Max(locusts, left.arrLocus.Count(l => l.gameObject.activeSelf));
			bigShot |= right.bulletSnake2.activeSelf;
			shot |= Time.frameCount % 10 == 0 && Count("BulletEnemy") >= bullets + 7;
			return false;
		};
		RunUntil(() => watch() || left.listAttackPhase == "" && right.listAttackPhase == "", 30);
		for (int i = 0; i < 150; i++) { watch(); EngineHost.Step(1); }
		Assert.True(bit && shot && bigShot);
		Assert.Equal(3, locusts);
		b4.arrSnake[0].GetComponent<SnakeBody>().EnableBiteCollision();	// the bite frame's event
		Assert.True(b4.arrSnake[0].GetComponent<SnakeBody>().bite.activeSelf && !left.myEnemy.hellbreakable);

		// phase 3: snakes dead, portal waves; a wave whose time runs out while a portal opens sends nobody more
		left.myEnemy.GetHit(100000, 0);
		right.myEnemy.GetHit(100000, 0);
		EngineHost.Step(2);
		Assert.Equal(3, Boss.instance.bossFase);
		Assert.True(left.dead && right.dead);
		Func<int> demons = () => LevelManager.instance.arrEnemy.Count(d => d != null && d.name.StartsWith("Enemy"));
		RunUntil(() => Boss.instance.portal.Any(p => p.activeSelf), 1);
		EngineHost.RunSeconds(1.6f);
		Assert.Equal(1, demons());
		Assert.True(Boss.instance.powerUpShowed);	// the first demon carries the power-up
		RunUntil(() => Boss.instance.portal.Any(p => p.activeSelf), 6);
		b4.myEnemy.duration.AddDuration("SpawnWaveEnemy", 0.3f);	// the wave's 180 s end here
		EngineHost.RunSeconds(2f);
		Assert.Equal(1, demons());
		Assert.All(Boss.instance.portal, p => Assert.False(p.activeSelf));

		// phase 4: wings and snakes again; phase 5: the platforms drop, six swords
		head.GetHit(Mathf.CeilToInt(head.hp - Boss.instance.batasHpFase2) + 1, 0);
		EngineHost.RunSeconds(3f);
		Assert.Equal(4, Boss.instance.bossFase);
		Assert.Equal(1f, Time.timeScale);
		Assert.All(b4.arrWingAccs, w => Assert.True(w.activeSelf));
		Assert.Equal("100%", left.myEnemy.txtHp.text);
		left.myEnemy.GetHit(100000, 0);
		right.myEnemy.GetHit(100000, 0);
		EngineHost.RunSeconds(6f);
		Assert.Equal(5, Boss.instance.bossFase);
		Assert.Equal(1f - 12, b4.platform1.transform.position.y, 3);
		Assert.Equal(3f - 12, b4.platform2.transform.position.y, 3);
		RunUntil(() => b4.arrSword[5].gameObject.activeSelf, 40);

		head.GetHit(100000, 0);
		EngineHost.Step(2);
		Assert.True(b4.dead && InGameManager.instance.outroScene);
		Assert.True(Boss.instance.bossDeadShine.activeSelf);
		Assert.All(b4.arrSword, s => Assert.False(s.gameObject.activeSelf));
		EngineHost.RunSeconds(4f);
		Assert.True(GameManager.instance.isWin);
		Assert.Equal("Scene_Ending", SceneManager.GetActiveScene().name);	// the last world's win: the ending
	}

	// ---------------- Boss 2, the slime ----------------

	static Enemy Body(string name, Transform parent, int hp, params Type[] scripts)
	{
		Enemy e = Foe(name, parent, parent.position, 2, true, true, hp);
		e.gameObject.AddComponent<_2dxFX_ColorRGB>();
		foreach (Type t in scripts) e.gameObject.AddComponent(t);
		e.gameObject.SetActive(true);
		return e;
	}

	static Boss2 Boss2Scene()
	{
		CharManager hero = Arena.Build(2, true);
		hero.transform.position = new Vector2(108, 0);
		hero.invincible = true;
		EnemyTests.Block(new Vector2(108, -1), new Vector2(20, 1));
		Transform stage = new GameObject("Boss2Stage").transform;
		Transform holder = Go("Holder", stage, new Vector2(108, 6)).transform;
		Enemy e = Foe("Boss2", holder, new Vector2(108, 6), 2, true, false, 100);
		BossOf(e);
		Transform t = e.transform;
		Boss2 b2 = e.gameObject.AddComponent<Boss2>();
		b2.bullet = Arena.Prefab("BulletBoss2", typeof(DurationObj), typeof(Animator), typeof(BulletBehavior));
		b2.toxicGas = Arena.Prefab("ToxicGas", typeof(DurationObj), typeof(Animator), typeof(BulletBehavior));
		b2.lyrPlatform = LayerMask.GetMask("Platform");
		b2.boss2ObjPhase1 = Go("Phase1", stage, new Vector2(108, 4), true, typeof(Animator));
		b2.boss2ObjPhase2 = Go("Phase2", stage, new Vector2(108, 4), false, typeof(Animator), typeof(Spriter2UnityDX.EntityRenderer));
		b2.boss2ObjPhase3 = Go("Phase3", stage, new Vector2(108, 4), false, typeof(Animator), typeof(Spriter2UnityDX.EntityRenderer));
		b2.armorHead = Body("ArmorHead", b2.boss2ObjPhase1.transform, 100, typeof(Boss2Head)).gameObject;
		b2.bodyBoss = Body("BodyBoss", b2.boss2ObjPhase2.transform, 100, typeof(Boss2Body)).gameObject;
		b2.armorHeadFase3 = Go("ArmorHeadFase3", b2.boss2ObjPhase3.transform, new Vector2(108, 5), true, typeof(_2dxFX_ColorRGB));
		b2.bodyBossFase3 = Go("BodyBossFase3", b2.boss2ObjPhase3.transform, new Vector2(108, 4), false);
		b2.bodyEnemyFase3 = Body("BodyEnemyFase3", b2.boss2ObjPhase3.transform, 100, typeof(BodyBoss2Fase3)).gameObject;
		b2.armorHead.GetComponent<Boss2Head>().myEnemy = b2.armorHead.GetComponent<Enemy>();
		b2.bodyBoss.GetComponent<Boss2Body>().myEnemy = b2.bodyBoss.GetComponent<Enemy>();
		foreach (string f in new[] { "ToxicBallSpawner", "ToxicGasSpawner", "posLeftTop", "posRightTop", "centerPoint" })
			typeof(Boss2).GetField(f).SetValue(b2, Go(f, t, new Vector2(f == "posLeftTop" ? 102 : f == "posRightTop" ? 114 : 108, f.StartsWith("pos") ? 8 : 5)).transform);
		foreach (string f in new[] { "laserTarget", "chargeLaser", "bossBarrier", "impactLaser", "chargeBulletHell", "efMuncrat" })
			typeof(Boss2).GetField(f).SetValue(b2, Go(f, t, t.position, false));
		b2.laserBoss = Go("laserBoss", t, t.position, false, typeof(BoxCollider2D), typeof(OverlapHitChar));
		foreach (string f in new[] { "cekLeft", "cekRight", "cekBody", "cekBot" })
			typeof(Boss2).GetField(f).SetValue(b2, Go(f, t, new Vector2(80, 20), true, typeof(BoxCollider2D), typeof(CheckColider)));
		for (int i = 0; i < 4; i++)
		{
			ToxicBall ball = Go("BallToxic" + i, null, Vector2.zero, false, typeof(Rigidbody2D), typeof(Animator), typeof(CircleCollider2D), typeof(ToxicBall)).GetComponent<ToxicBall>();
			ball.lyrPlatform = b2.lyrPlatform;
			ball.size = 1;
			ball.spawnSlime = Go("Slime" + i, null, Vector2.zero, false, typeof(DurationObj), typeof(Animator), typeof(BoxCollider2D), typeof(OverlapHitChar), typeof(SlimeGlue));
			b2.arrBallToxic.Add(ball.gameObject);
		}
		e.gameObject.SetActive(true);
		EngineHost.Step(1);
		return b2;
	}

	[Fact]
	public void SlimeFightsWithToxicBallsAndLasersThroughThreeBodiesAndTheLastBodysDeathEndsIt()
	{
		Boss2 b2 = Boss2Scene();
		Assert.Equal(15 + Mathf.RoundToInt(15 * GameCfg.instance.addBossDmg), b2.dmgSlimeBullet);
		EngineHost.RunSeconds(4f);
		Assert.All(b2.arrBallToxic, b => Assert.True(b.activeSelf));	// four slime balls thrown up
		Assert.Equal(b2.dmgSlimeBullet, b2.arrBallToxic[3].GetComponent<ToxicBall>().damage);
		EngineHost.RunSeconds(2.6f);
		ToxicBall landed = b2.arrBallToxic[0].GetComponent<ToxicBall>();
		Assert.True(landed.exploding);
		Assert.True(landed.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ToxicBallExplode"));
		GameObject puddle = landed.spawnSlime;
		Assert.True(puddle.activeSelf);
		Assert.Equal(b2.dmgSlimeBullet, puddle.GetComponent<OverlapHitChar>().damage);
		Assert.Equal(landed.transform.position.y - 0.5f, puddle.transform.position.y, 3);	// spread on the floor under it
		EngineHost.RunSeconds(3f);
		Assert.True(puddle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SlimeEnd"));

		bool laser = false;
		RunUntil(() => laser |= b2.laserBoss.activeSelf, 12);
		Assert.Equal(b2.dmgLaser, (int)b2.laserBoss.GetComponent<OverlapHitChar>().damage);
		Assert.InRange(b2.impactLaser.transform.position.y, -0.6f, -0.4f);	// it strikes the floor below the hero

		Enemy head = b2.armorHead.GetComponent<Enemy>();
		head.GetHit(100000, 0);
		EngineHost.RunSeconds(1.2f);
		Assert.Equal(1, Boss.instance.bossFase);
		Assert.True(b2.boss2ObjPhase1 == null && b2.boss2ObjPhase2.activeSelf);
		Assert.Equal(new[] { b2.bodyBoss.GetComponent<Enemy>() }, LevelManager.instance.arrEnemy);
		Assert.Equal(4, Boss.instance.initFase.Length);

		b2.bodyBoss.GetComponent<Enemy>().GetHit(100000, 0);
		EngineHost.RunSeconds(1.2f);
		Assert.Equal(2, Boss.instance.bossFase);
		Assert.True(b2.boss2ObjPhase3.activeSelf && !b2.boss2ObjPhase2.activeSelf);
		Assert.Equal(new[] { b2.bodyEnemyFase3.GetComponent<Enemy>() }, LevelManager.instance.arrEnemy);
		Assert.Same(b2.boss2ObjPhase3.transform, b2.centerPoint.parent);
		Vector3 at = b2.boss2ObjPhase3.transform.position;
		EngineHost.RunSeconds(1f);
		Assert.NotEqual(at, b2.boss2ObjPhase3.transform.position);	// it climbs about the walls

		b2.bodyEnemyFase3.GetComponent<Enemy>().GetHit(100000, 0);
		EngineHost.Step(2);
		Assert.Equal(10, Boss.instance.bossFase);
		Assert.Equal(0f, b2.myEnemy.hp);
		Assert.True(InGameManager.instance.outroScene);
		Assert.False(b2.chargeLaser.activeSelf || b2.laserBoss.activeSelf);
		EngineHost.RunSeconds(3.5f);
		Assert.Equal("Scene_Result", SceneManager.GetActiveScene().name);
	}

	// ---------------- Minibosses ----------------

	[Fact]
	public void SummonerMiniBossSummonsExplodingImpsAndShootsACrossThenItsDeathPaysAndIsRecorded()
	{
		CharManager hero = Arena.Build(2);
		hero.transform.position = new Vector2(108, 0);
		new GameObject("Talent").AddComponent<SoulsplitterTalent>();	// minibosses pay half as many souls more
		BoxMiniBossScene box = Go("BoxMiniBoss", null, new Vector2(108, 0), true, typeof(BoxCollider2D), typeof(BoxMiniBossScene)).GetComponent<BoxMiniBossScene>();
		box.gateBattle1 = Go("Gate1", box.transform, new Vector2(100, 0));
		box.gateBattle2 = Go("Gate2", box.transform, new Vector2(116, 0));
		box.ctrMiniBoss = 1;
		Enemy e = Arena.Enemy(2, new Vector2(108.6f, 0.5f), false, typeof(EnemyFlyMove1));
		e.isMiniBoss = true;
		e.unDestroyable = true;
		e.score = 300;
		e.spawnMiniSoul = 6;
		e.spawnBigSoul = 2;
		e.boxMiniBoss = box;
		e.gameObject.AddComponent<MiniBoss>().isHaveConfig = true;
		EnemyAttackFlyMelee4 summoner = e.gameObject.AddComponent<EnemyAttackFlyMelee4>();
		summoner.fase = "01";
		summoner.vfxAttack = Go("vfxAttack", e.transform, e.transform.position, true, typeof(SpriteRenderer), typeof(Animator));
		summoner.arrSummon = Many<MiniBoss21Summon>(3, "Summon", e.transform, e.transform.position, false, typeof(DurationObj), typeof(Animator), typeof(BoxCollider2D)).ToList();
		summoner.arrSummon.ForEach(m => m.GetComponent<BoxCollider2D>().isTrigger = true);
		summoner.arrBullet = Many<BulletBehavior>(4, "Bullet", e.transform, e.transform.position, true, typeof(DurationObj), typeof(Animator)).ToList();
		e.gameObject.SetActive(true);
		EngineHost.Step(2);
		Assert.Equal(MiniBossCfg.instance.hp[2] * (1 + GameCfg.instance.addBossHp), e.fullHp, 3);
		Assert.Equal(MiniBossCfg.instance.damage[2] + Mathf.FloorToInt(MiniBossCfg.instance.damage[2] * GameCfg.instance.addBossDmg), e.damage);
		e.GetComponent<EnemyFlyMove1>().enabled = false;	// held in place

		EngineHost.RunSeconds(3.2f);	// 0.5 s to ready, 2 s to the first attack, its first imp
		MiniBoss21Summon imp = summoner.arrSummon[0];
		Assert.True(imp.gameObject.activeSelf && imp.transform.parent == null);
		imp.damage = 12;
		float hp = HPManager.instance.GetHp();
		imp.SendMessage("EnableCollision");	// its animation's event: it can hurt now
		EngineHost.Step(3);
		Assert.InRange(HPManager.instance.GetHp(), hp - 13, hp - 11);
		Assert.True(imp.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SummonExplode"));
		Assert.False(imp.GetComponent<BoxCollider2D>().enabled);
		EngineHost.RunSeconds(3.2f);
		Assert.All(summoner.arrSummon, s => Assert.True(s.gameObject.activeSelf));
		EngineHost.RunSeconds(3.2f);	// then four bullets, one each way
		Assert.Equal(new[] { 0f, 90f, 180f, 270f }, summoner.arrBullet.Select(b => b.angleMoveDeg));
		Assert.All(summoner.arrBullet, b => Assert.True(b.gameObject.activeSelf && !b.isDestroyed));

		int souls = EnemyTests.Spawned("SoulFragment").Count, target = ScoreManager.instance.targetScore;
		e.GetHit(100000, 0);
		e.Dead(1);
		Assert.False(UIManager.instance.frameHpBoss.activeSelf);
		Assert.True(e.objectPaused);
		EngineHost.RunSeconds(1.6f);
		Assert.True(e == null);
		Assert.Equal(souls + 1 + 9 + 3, EnemyTests.Spawned("SoulFragment").Count);	// a green soul and the red ones times 1.5
		Assert.Equal(target + 300, ScoreManager.instance.targetScore);
		Assert.Equal('1', SaveDataGame.instance.gameData.grimmoire[6]);
		Assert.Equal('1', SaveDataGame.instance.gameData.unlockChallenge[1]);
		Assert.Equal('1', BayatGames.SaveGameFree.SaveGame.Load<SaveDataGame.GameData>("GameData").grimmoire[6]);	// written to the save
		Assert.Equal(0, box.ctrMiniBoss);
		Assert.False(box.isActive);
	}
}
