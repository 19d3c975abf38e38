using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests : EngineTest
{
	static GameObject Child(GameObject parent, string name, bool active = true, params System.Type[] comps)
	{
		GameObject g = new GameObject(name, comps);
		g.transform.SetParent(parent.transform);
		g.transform.localPosition = Vector3.zero;
		g.SetActive(active);
		return g;
	}

	static GameObject BossBullet(string name)
	{
		GameObject b = Arena.Prefab(name, typeof(DurationObj), typeof(Animator), typeof(SpriteRenderer), typeof(BulletBehavior), typeof(BulletEnemy));
		b.GetComponent<BulletBehavior>().speed = 0.1f;
		b.GetComponent<BulletBehavior>().size = 0.5f;
		b.GetComponent<BulletEnemy>().lyrChar = LayerMask.GetMask("Char");
		return b;
	}

	// The boss 1 stage as its scene holds it: the boss (Enemy, Boss, Boss1) with its eyes, crowns, laser and charges,
	// and four portals for the enemy waves.
	static Boss1 Boss1Scene(bool enfeeble = false)
	{
		CharManager hero = Arena.Build(1, true);
		if (enfeeble)
		{
			new GameObject("Talent").AddComponent<EnfeebleTalent>();	// talent: bosses and minibosses have a quarter less hp
			EngineHost.Step(1);
		}
		hero.transform.position = new Vector2(108, 0);
		LevelManager.instance.enemiesFlyWorld[1, 1] = "1,2";
		LevelManager.instance.portalEnemyPart = new GameObject("portalEnemyPart");

		GameObject g = new GameObject("Boss1");
		g.SetActive(false);
		g.tag = "Enemies";
		g.transform.position = new Vector2(108, 6);
		foreach (System.Type t in new[] { typeof(DurationObj), typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(EnemyBuff) }) g.AddComponent(t);
		g.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		g.GetComponent<BoxCollider2D>().size = new Vector2(3, 3);
		Enemy e = g.AddComponent<Enemy>();
		e.isBoss = true;
		e.tipe = 1;
		e.hp = 100;
		Boss boss = g.AddComponent<Boss>();
		boss.totFase = 3;
		boss.bossDeadShine = Child(g, "bossDeadShine", false);
		boss.portal = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			GameObject p = new GameObject("Portal" + i);
			p.transform.position = new Vector2(100 + i * 5, 3);
			p.SetActive(false);
			boss.portal.Add(p);
		}
		Boss1 b1 = g.AddComponent<Boss1>();
		foreach (string f in new[] { "crownLeft", "crownRight", "bossEyeLid", "bossEye", "platformLiftBoss" })
			typeof(Boss1).GetField(f).SetValue(b1, Child(g, f));
		foreach (string f in new[] { "boss1GetHit", "chargeBullet2", "chargeLaser", "chargeRelease" })
			typeof(Boss1).GetField(f).SetValue(b1, Child(g, f, false));
		b1.bosslaser = Child(g, "bosslaser", false, typeof(BoxCollider2D), typeof(OverlapHitChar));
		b1.bosslaser.GetComponent<BoxCollider2D>().isTrigger = true;
		b1.animBossEyeLid = b1.bossEyeLid.AddComponent<Animator>();
		b1.bullet1Boss1 = BossBullet("Bullet1Boss1");
		b1.bullet2Boss1 = BossBullet("Bullet2Boss1");
		for (int i = 0; i < 3; i++)
		{
			GameObject eye = Child(g, "Eye" + i, true, typeof(SpriteRenderer));
			eye.transform.localPosition = new Vector2(i - 1, 1);
			b1.arrBossEye.Add(eye);
			b1.arrBossEyeFire.Add(Child(eye, "Fire", false));
		}
		g.SetActive(true);
		EngineHost.Step(1);
		return b1;
	}

	static int Active(string prefab) => EnemyTests.Spawned(prefab).Count;

	[Fact]
	public void BossIntroEndsThenTheQueueRunsLaserEyeBulletsAndBigBulletThenANewOrder()
	{
		Boss1 b1 = Boss1Scene();
		Enemy e = b1.myEnemy;
		float hp = Boss1Cfg.instance.hp * (1 + GameCfg.instance.addBossHp);
		Assert.Equal(hp, e.fullHp, 0);
		Assert.Equal(Mathf.RoundToInt(Mathf.RoundToInt(Boss1Cfg.instance.hp * 0.8f) * (1 + GameCfg.instance.addBossHp)), Boss.instance.batasHpFase1);
		Assert.Equal(Boss1Cfg.instance.dmgLaser + Mathf.RoundToInt(Boss1Cfg.instance.dmgLaser * GameCfg.instance.addBossDmg), (int)b1.bosslaser.GetComponent<OverlapHitChar>().damage);

		Assert.True(InGameManager.instance.isIntroScene);
		Assert.False(InGameManager.instance.controlEnable);
		EngineHost.RunSeconds(3f);
		Assert.False(InGameManager.instance.isIntroScene);
		Assert.True(InGameManager.instance.controlEnable);
		Assert.Equal("0", Boss.instance.currentAttackFase);
		Assert.Equal("12", Boss.instance.urutanFase);
		EngineHost.RunSeconds(1.2f);
		Assert.True(b1.chargeLaser.activeSelf);
		EngineHost.RunSeconds(1.5f);
		Assert.True(b1.bosslaser.activeSelf);

		EngineHost.RunSeconds(1.5f);
		Assert.Equal("1", Boss.instance.currentAttackFase);
		EngineHost.RunSeconds(3f);
		Assert.True(Active("Bullet1Boss1") >= 3);
		EngineHost.RunSeconds(4f);
		Assert.Equal("2", Boss.instance.currentAttackFase);
		Assert.Equal("", Boss.instance.urutanFase);
		EngineHost.RunSeconds(3.5f);
		Assert.Equal(1, Active("Bullet2Boss1"));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(2, Boss.instance.urutanFase.Length);	// a new order was drawn and its first attack started
		Assert.True(HPManager.instance.GetHp() < HPManager.instance.GetFullHp());
	}

	[Fact]
	public void HpThresholdChangesThePhaseAndPortalsSendAWaveThatEndsWithItsTime()
	{
		Boss1 b1 = Boss1Scene();
		Enemy e = b1.myEnemy;
		EngineHost.RunSeconds(3.1f);
		EnemyTests.Claw(e, Mathf.CeilToInt(e.hp - Boss.instance.batasHpFase1) + 2);
		Assert.Equal(1, Boss.instance.bossFase);
		Assert.True(UIManager.instance.frameHpBoss.activeSelf);
		Assert.Equal(Mathf.CeilToInt(e.hp / e.fullHp * 100) + "%", UIManager.instance.txtHpBoss.text);
		Assert.True(b1.boss1GetHit.activeSelf);

		int spawnedAtEnd = -1;
		bool waveSeen = false;
		float waveTime = 0;
		for (int i = 0; i < 60 * 20; i++)
		{
			EngineHost.Step(1);
			if (e.duration.IsRunning("SpawnWaveEnemy") || TimeScaleManager.instance.pauseEnemyTime)
			{
				waveSeen = true;
				waveTime += Time.deltaTime;
				// a time-stop from 6 s to 7 s into the 7.6 s wave: a portal opens as time runs again
				TimeScaleManager.instance.pauseEnemyTime = waveTime >= 6f && waveTime < 7f;
			}
			else if (waveSeen && spawnedAtEnd < 0) spawnedAtEnd = LevelManager.instance.arrEnemy.Count;
		}
		Assert.True(waveSeen);
		Assert.InRange(spawnedAtEnd, 4, 6);
		Assert.Equal(spawnedAtEnd, LevelManager.instance.arrEnemy.Count);	// the portal open at the end sends nobody after it
		Assert.True(Boss.instance.powerUpShowed);	// the first of phase 1's enemies carries the power-up
		Assert.All(Boss.instance.portal, p => Assert.False(p.activeSelf));
		Assert.Equal(0f, e.reduceDamagePercent);	// back to fighting
	}

	[Fact]
	public void BossDeathStopsItsAttacksAndEndsTheStageWithTheResult()
	{
		Boss1 b1 = Boss1Scene();
		Enemy e = b1.myEnemy;
		EngineHost.RunSeconds(4.5f);
		Assert.True(b1.chargeLaser.activeSelf);
		EnemyTests.Claw(e, 100000);
		Assert.Equal(0f, e.hp);
		Assert.False(b1.chargeLaser.activeSelf);
		Assert.Equal("0%", UIManager.instance.txtHpBoss.text);
		Assert.True(InGameManager.instance.outroScene);
		Assert.False(InGameManager.instance.controlEnable);
		EngineHost.RunSeconds(2f);
		Assert.False(b1.bosslaser.activeSelf);	// the laser it was charging never fires
		EngineHost.RunSeconds(1.5f);
		Assert.True(GameManager.instance.isWin);
		Assert.Equal("Scene_Result", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EnfeebleTalentTakesAQuarterOffTheBossHpAndItsPhaseThresholds()
	{
		Boss1 b1 = Boss1Scene(true);
		float hp = Boss1Cfg.instance.hp * 0.75f * (1 + GameCfg.instance.addBossHp);
		Assert.Equal(hp, b1.myEnemy.fullHp, 0);
		Assert.Equal(b1.myEnemy.fullHp, b1.myEnemy.hp);
		Assert.Equal(Mathf.RoundToInt(Mathf.RoundToInt(Boss1Cfg.instance.hp * 0.75f * 0.8f) * (1 + GameCfg.instance.addBossHp)), Boss.instance.batasHpFase1);
	}
}
