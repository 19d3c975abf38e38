using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Boss 3, Dasael, in its stage (Arena): its norm form chases, spins a tornado, drills and splits into clones;
// its demon form shoots, lasers and fires halo bullets; the demon's death ends the stage.
public class BossThreeTests : EngineTest
{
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

	static List<Transform> Points(string name, params float[] xy) =>
		Enumerable.Range(0, xy.Length / 2).Select(i => Go(name + i, null, new Vector2(xy[2 * i], xy[2 * i + 1])).transform).ToList();

	// Dasael's body as its prefab holds it (the stage's floor holds it up: no gravity, as the stand-in has no collision response)
	static Enemy Body(string name, Vector2 pos, int tipe, bool isBoss)
	{
		GameObject g = Go(name, null, pos, false, typeof(DurationObj), typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(EnemyBuff));
		g.tag = "Enemies";
		g.GetComponent<Rigidbody2D>().gravityScale = 0;
		g.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
		g.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1);
		Enemy e = g.AddComponent<Enemy>();
		e.tipe = tipe;
		e.isBoss = isBoss;
		e.hp = 100;
		return e;
	}

	static Boss3 Boss3Scene()
	{
		CharManager hero = Arena.Build(3, true);
		hero.transform.position = new Vector2(105, 0);
		HPManager.instance.AddFullHp(5000);	// the hero holds out the whole fight
		HPManager.instance.RestoreHp(5000, false);
		new GameObject("CamObject").AddComponent<CamObject>();
		InGameManager.instance.blackScene1 = new GameObject("blackScene1");
		InGameManager.instance.blackScene2 = new GameObject("blackScene2");
		// the arena: a floor just under the feet line, an upper platform, the bounds the drill stops at
		EnemyTests.Block(new Vector2(108, -0.53f), new Vector2(16, 1));
		EnemyTests.Block(new Vector2(108, 4.47f), new Vector2(10, 1)).name = "Platform";
		EnemyTests.Block(new Vector2(101, 6), new Vector2(1, 16)).name = "BoundLeft";
		EnemyTests.Block(new Vector2(115, 6), new Vector2(1, 16)).name = "BoundRight";
		EnemyTests.Block(new Vector2(108, 12), new Vector2(16, 1)).name = "BoundTop";
		List<Transform> arrPos = Points("Pos", 103, 5, 108, 5, 113, 5, 102.5f, 0, 108, 0, 113.5f, 0, 108, 2.5f);

		Enemy e = Body("Boss3", new Vector2(111, 0), 3, true);
		e.revive = 1;	// the norm form's death turns it into the demon
		Transform t = e.transform;
		Boss boss = e.gameObject.AddComponent<Boss>();
		boss.bossDeadShine = Go("bossDeadShine", t, t.position, false);
		Boss3 b3 = e.gameObject.AddComponent<Boss3>();
		b3.lyrPlatform = LayerMask.GetMask("Platform");
		b3.arrPos = arrPos;
		b3.arrPosFly = Points("PosFly", 103, 6, 106, 7, 110, 7, 113, 6, 103, 4, 113, 4, 103, 8, 113, 8);
		b3.posBosLaser = Points("PosLaser", Enumerable.Range(0, 10).SelectMany(i => new[] { 102f + i * 1.3f, 0 }).ToArray());
		b3.arrLaserExplosion = Enumerable.Range(0, 10).Select(i => Go("LaserExplosion" + i, null, new Vector2(0, 3), false)).ToList();
		foreach (string f in new[] { "tornadoSlash", "borImpact", "punchImpact", "slash", "bigHalo", "laserObj" })
			typeof(Boss3).GetField(f).SetValue(b3, Go(f, t, t.position, false));
		b3.borHit = Go("borHit", t, t.position, false, typeof(BoxCollider2D));
		b3.posSlash = Go("posSlash", t, t.position + new Vector3(1, 1)).transform;
		b3.pointShoot = Go("pointShoot", t, t.position + new Vector3(1, 1)).transform;
		b3.posBigHalo = Go("posBigHalo", null, new Vector2(108, 9)).transform;
		b3.smallHalo = Go("smallHalo", t, t.position + new Vector3(0, 3), false);
		b3.bulletHalo = Go("bulletHalo", b3.smallHalo.transform, t.position + new Vector3(0, 3), false, typeof(BuletHalo));
		// the drill's shadow: a thin hit box at the hand's height, so it flies over the floor to a bound
		b3.shadow = Go("Shadow", null, t.position, true, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Boss3Shadow));
		b3.shadow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		b3.shadow.GetComponent<BoxCollider2D>().isTrigger = true;
		b3.shadow.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.04f);
		b3.shadow.GetComponent<Boss3Shadow>().handPoint = Go("handPoint", b3.shadow.transform, t.position + new Vector3(0.5f, 0)).transform;
		for (int i = 0; i < 4; i++)
		{
			Enemy ce = Body("Clone" + i, new Vector2(90, 0), 15, false);
			ce.unDestroyable = true;	// reused at each split; a tipe outside EnemyCfg keeps the 30 hp its Init gives
			Boss3Clone c = ce.gameObject.AddComponent<Boss3Clone>();
			c.arrPos = arrPos;
			c.lyrPlatform = b3.lyrPlatform;
			c.tornadoSlash = Go("tornadoSlash", ce.transform, ce.transform.position, false);
			c.slash = Go("slash", ce.transform, ce.transform.position, false);
			c.posSlash = ce.transform;
			b3.arrClone.Add(ce.gameObject);
		}
		e.gameObject.SetActive(true);
		EngineHost.Step(1);
		return b3;
	}

	static void RunUntil(Func<bool> done, float maxSeconds, string what)
	{
		for (int i = 0; i < maxSeconds * 60 && !done(); i++) EngineHost.Step(1);
		Assert.True(done(), what + " not reached in " + maxSeconds + " s");
	}

	static int Bullets() => EnemyTests.Spawned("BulletEnemy").Count(b => !b.GetComponent<BulletBehavior>().isDestroyed);

	[Fact]
	public void DasaelChasesSpinsDrillsAndSplitsThenTurnsDemonShootsLasersAndHaloBulletsAndItsDeathEndsTheStage()
	{
		Boss3 b3 = Boss3Scene();
		Enemy e = b3.myEnemy;
		Animator anim = b3.myAnim;
		Transform hero = CharManager.instance.transform;
		Assert.Equal(1400f, e.fullHp);	// world 3's boss hp, cycle 1, no season bonus
		Assert.Equal(new[] { 1120, 840, 420, 4 }, new[] { Boss.instance.batasHpFase1, Boss.instance.batasHpFase2, Boss.instance.batasHpFase3, Boss.instance.totFase });

		// norm form, "012": chase to a claw, a tornado across the floor, two drills to the bounds, then tired
		EngineHost.RunSeconds(3.1f);
		Assert.True(Boss.instance.currentAttackFase == "0" && b3.chasing);
		RunUntil(() => anim.GetBool("attackClaw"), 6, "claw");
		Assert.False(b3.chasing);
		Assert.InRange(b3.transform.position.x - hero.position.x, 0, 2.5f);
		b3.ShowSlash();	// the claw's animation event
		Assert.True(b3.slash.activeSelf);
		RunUntil(() => anim.GetBool("attackTornado"), 5, "tornado");
		Assert.Equal("1", Boss.instance.currentAttackFase);
		Assert.Equal(new Vector2(hero.position.x + 4, 0), (Vector2)b3.transform.position);	// jumped beyond the hero
		b3.MovingTornado();	// the spin's animation event
		Assert.True(b3.tornadoSlash.activeSelf);
		RunUntil(() => Boss.instance.currentAttackFase == "2", 4, "drill");
		Assert.Equal(b3.arrPos[3].position.x, b3.transform.position.x, 3);	// spun through the hero to the far side
		Assert.False(b3.tornadoSlash.activeSelf);
		Boss3Shadow shadow = b3.shadow.GetComponent<Boss3Shadow>();
		foreach (int bound in new[] { 0, 2 })	// right, then left
		{
			RunUntil(() => b3.borHit.activeSelf, 2, "drilling");
			RunUntil(() => b3.borImpact.activeSelf, 3, "drill's end");
			Assert.Equal(bound, shadow.angleColision);
			Assert.InRange(Mathf.Abs(b3.transform.position.x - (bound == 0 ? 114.5f : 101.5f)), 0, 0.6f);	// at the bound
			Assert.True(Vector3.Distance(shadow.handPoint.position, b3.borImpact.transform.position) < 0.01f);
			b3.borImpact.SetActive(false);
		}
		RunUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("Idle2Norm"), 2, "tired");
		Assert.False(b3.borHit.activeSelf);

		// the hero's laser roll deals a quarter on a boss; a claw under 80% splits it into four clones
		CharManager.instance.animator.Play("Char1ClawJump42");
		GameObject roll = Go("LaserRoll", null, b3.transform.position + Vector3.up, true, typeof(BoxCollider2D), typeof(LaserRoll));
		roll.GetComponent<BoxCollider2D>().isTrigger = true;
		EngineHost.Step(2);
		Assert.Equal(1400f - 2, e.hp);	// (8 + 0..2) / 4
		UnityEngine.Object.Destroy(roll);
		e.GetHit(Mathf.CeilToInt(e.hp - Boss.instance.batasHpFase1) + 1, 0);
		Assert.Equal(1, Boss.instance.bossFase);
		RunUntil(() => b3.onCloning, 5, "split");
		Assert.Equal(new[] { 0, 2, 3, 5 }.Select(i => (Vector2)b3.arrPos[i].position), b3.arrClone.Select(c => (Vector2)c.transform.position));
		Assert.All(b3.arrClone, c => Assert.Equal(30f, c.GetComponent<Enemy>().hp));
		Assert.False(b3.GetComponent<BoxCollider2D>().enabled || UIManager.instance.frameHpBoss.activeSelf);
		b3.InvislbeDash();	// the dash's animation event
		EngineHost.RunSeconds(1.2f);
		for (int i = 0; i < 3; i++) b3.arrClone[i].GetComponent<Enemy>().GetHit(100, 0);
		EngineHost.Step(2);
		Assert.True(!b3.onCloning && b3.GetComponent<SpriteRenderer>().enabled && b3.GetComponent<BoxCollider2D>().enabled);
		Assert.All(b3.arrClone, c => Assert.False(c.activeSelf));	// the last one standing was Dasael
		RunUntil(() => anim.GetBool("punch"), 3, "punch");
		Assert.Equal((Vector2)b3.arrPos[4].position, (Vector2)b3.transform.position);
		b3.ShowPunchEffect();	// the punch's animation event: phase 1 strikes eight lasers, the first under the hero
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(8, b3.arrLaserExplosion.Count(x => x.activeSelf));
		Assert.Equal(hero.position.x, b3.arrLaserExplosion[0].transform.position.x);

		// the norm form falls: a scene, a leap to the centre, the change to the demon at full hp
		e.GetHit(100000, 0);
		EngineHost.Step(2);
		Assert.True(b3.form == "Demon" && !InGameManager.instance.outroScene && !InGameManager.instance.controlEnable);
		Assert.Equal("0%", UIManager.instance.txtHpBoss.text);
		RunUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("Change"), 3, "change");
		Assert.Equal((Vector2)b3.arrPos[1].position, (Vector2)b3.transform.position);
		b3.ShowShockwave();	// the change's animation events
		b3.AlreadyChangedToDemon();
		Assert.True(e.hp == 1400f && b3.smallHalo.activeSelf && InGameManager.instance.controlEnable);
		Assert.Equal("100%", UIManager.instance.txtHpBoss.text);

		// demon, "678" or "768": two volleys of three, the laser, the big halo's rings, and the small halo's rings every 5 s
		int shots = 0, most = 0, count = 0;
		bool laser = false, big = false, ring = false;
		for (int i = 0; i < 60 * 20; i++)
		{
			EngineHost.Step(1);
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("ShootDemon"))
			{
				int before = Bullets();
				b3.SpawnDemonBullet();	// the shot's animation event
				Assert.Equal(before + 3, Bullets());
				anim.Play("IdleFlyDemon");
				count += 3;
				shots++;
			}
			laser |= b3.laserObj.activeSelf;
			big |= b3.bigHalo.activeSelf;
			ring |= b3.bulletHalo.activeSelf;
			most = Math.Max(most, Bullets() - count);	// the most bullets out in one frame: a ring of eight
			count = Bullets();
		}
		Assert.True(shots >= 2 && laser && big && ring && most >= 8, shots + " " + laser + big + ring + most);
		Assert.All(EnemyTests.Spawned("BulletEnemy"), b => Assert.Equal(12f, b.GetComponent<BulletBehavior>().damage));

		// under 60% the demon dives on the hero and punches lasers; its death ends the stage
		e.GetHit(Mathf.CeilToInt(e.hp - Boss.instance.batasHpFase2) + 1, 0);
		Assert.Equal(2, Boss.instance.bossFase);
		RunUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("PunchDemon"), 10, "demon punch");
		Assert.Equal(hero.position.x, b3.transform.position.x, 2);
		e.GetHit(100000, 0);
		EngineHost.Step(2);
		Assert.True(InGameManager.instance.outroScene && anim.GetCurrentAnimatorStateInfo(0).IsName("DeadDemon"));
		Assert.False(b3.bulletHalo.activeSelf || b3.bigHalo.activeSelf);
		Assert.Empty(EnemyTests.Spawned("BulletEnemy"));
		EngineHost.RunSeconds(3.5f);
		Assert.True(GameManager.instance.isWin);
		Assert.Equal("Scene_Result", SceneManager.GetActiveScene().name);
	}
}
