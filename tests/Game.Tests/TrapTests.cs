using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrapTests : EngineTest
{
	// An electric trap as the stage's chunk holds it: the spark area (hurting the hero through OverlapHitChar) and its two posts.
	static ElectricTrap Electric(Vector2 pos, bool rdmDelay, float delay)
	{
		GameObject g = new GameObject("ElectricTrap");
		g.SetActive(false);
		g.transform.position = pos;
		g.AddComponent<DurationObj>();
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<BoxCollider2D>().isTrigger = true;
		g.AddComponent<OverlapHitChar>().trap = true;
		ElectricTrap trap = g.AddComponent<ElectricTrap>();
		trap.rdmDelay = rdmDelay;
		trap.delay = delay;
		for (int i = 0; i < 2; i++) trap.objectTrap.Add(new GameObject("Post" + i, typeof(Animator)));
		g.SetActive(true);
		return trap;
	}

	static bool Hurting(ElectricTrap t) => t.GetComponent<BoxCollider2D>().enabled;

	[Fact]
	public void ElectricTrapTurnsOnAndOffAfterItsDelayAndHurtsTheHeroInIt()
	{
		CharManager hero = Arena.Build();
		GlobalCfg.instance.gameCycle = 2;
		float hp = HPManager.instance.GetHp();
		ElectricTrap fixedDelay = Electric(Vector2.zero, false, 0.5f);
		ElectricTrap random = Electric(new Vector2(30, 0), true, 0f);
		EngineHost.Step(1);
		Assert.False(Hurting(fixedDelay));
		float dmg = 10 * 2;
		dmg += Mathf.RoundToInt(dmg * GameCfg.instance.addTrapsDmg);
		Assert.Equal(dmg, fixedDelay.GetComponent<OverlapHitChar>().damage);

		EngineHost.RunSeconds(2.3f);	// delay 0.5 s, then off for 2 s
		Assert.False(Hurting(fixedDelay));
		Assert.True(fixedDelay.objectTrap[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Ready"));
		Assert.Equal(hp, HPManager.instance.GetHp());
		EngineHost.RunSeconds(0.3f);
		Assert.True(Hurting(fixedDelay) && fixedDelay.isVisible);
		Assert.True(fixedDelay.objectTrap[1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("On"));
		Assert.InRange(HPManager.instance.GetHp(), hp - dmg - 1, hp - dmg + 1);
		EngineHost.RunSeconds(2f);
		Assert.False(Hurting(fixedDelay));

		bool randomOn = false, randomOff = false;
		for (int i = 0; i < 60 * 9; i++)
		{
			EngineHost.Step(1);
			if (random.isVisible) randomOn = true; else if (randomOn) randomOff = true;
		}
		Assert.True(randomOn && randomOff);
	}

	[Fact]
	public void FallingSpikeDropsAfterTheHeroPasses()
	{
		CharManager hero = Arena.Build();
		GameObject area = new GameObject("FallingSpike");
		area.transform.position = new Vector2(5, 0);
		area.AddComponent<BoxCollider2D>().isTrigger = true;
		area.AddComponent<DurationObj>();
		FallingSpike spike = area.AddComponent<FallingSpike>();
		spike.duration = area.GetComponent<DurationObj>();
		spike.spikeObject = new GameObject("Spike", typeof(Animator), typeof(SpriteRenderer));
		spike.spikeObject.transform.position = new Vector2(5, 6);
		spike.damageArea = Arena.Prefab("DamageArea");
		EngineHost.RunSeconds(1f);
		Assert.False(spike.activeFall);

		hero.transform.position = new Vector2(5, 0);
		EngineHost.Step(2);
		Assert.True(spike.activeFall);
		Assert.True(spike.spikeObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fall"));
		EngineHost.RunSeconds(2f);
		Assert.False(spike.damageArea.activeSelf);
		EngineHost.RunSeconds(0.5f);
		Assert.True(spike.damageArea.activeSelf);
		EngineHost.RunSeconds(0.5f);
		Assert.True(spike.spikeObject.transform.position.y < 4f);
	}

	[Fact]
	public void LaserAreaStrikesWhereTheHeroWasAndTheSawLiftRisesToItsTargetAndBack()
	{
		CharManager hero = Arena.Build();
		UIManager.instance.topCaution = new GameObject("topCaution", typeof(RectTransform));
		UIManager.instance.botCaution = new GameObject("botCaution", typeof(RectTransform));
		GameObject zone = new GameObject("LaserArea", typeof(DurationObj), typeof(BoxCollider2D));
		zone.GetComponent<BoxCollider2D>().isTrigger = true;
		zone.GetComponent<BoxCollider2D>().size = new Vector2(40, 10);
		LaserArea laser = zone.AddComponent<LaserArea>();
		for (int i = 0; i < 4; i++) laser.arrLaser.Add(Arena.Prefab("Laser" + i, typeof(Animator)));
		hero.transform.position = new Vector2(3, 0);
		EngineHost.Step(2);
		Assert.True(laser.laserActive);
		EngineHost.RunSeconds(6.1f);
		Assert.True(UIManager.instance.topCaution.activeSelf);
		Assert.Equal(3f, laser.pos.x);
		hero.transform.position = new Vector2(8, 0);
		EngineHost.RunSeconds(1.5f);
		Assert.False(UIManager.instance.topCaution.activeSelf);
		Assert.True(laser.arrLaser[0].activeSelf);
		Assert.False(laser.arrLaser[1].activeSelf);
		Assert.Equal(new Vector3(3, 15, 0), laser.arrLaser[0].transform.position);
		Assert.True(laser.arrLaser[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LaserExplode"));
		Object.Destroy(zone);
		hero.transform.position = new Vector2(50, -30);
		EngineHost.Step(1);

		GameObject box = new GameObject("BoxSawLift", typeof(BoxCollider2D));
		box.transform.position = new Vector2(50, -30);
		box.GetComponent<BoxCollider2D>().isTrigger = true;
		BoxSawLift saw = box.AddComponent<BoxSawLift>();
		saw.lift = Arena.Prefab("Lift");
		saw.lift.transform.position = new Vector2(50, -45);
		saw.targetY = -20;
		saw.speedLift = 10;
		saw.isLinear = true;
		EngineHost.Step(2);
		Assert.True(saw.active && saw.lift.activeSelf);
		Assert.Equal(-45f, saw.lift.transform.position.y, 2);
		EngineHost.RunSeconds(1f + 1f);
		Assert.InRange(saw.lift.transform.position.y, -36f, -34f);	// 1 s delay, then 10 a second
		EngineHost.RunSeconds(1.6f);
		Assert.InRange(saw.lift.transform.position.y, -22f, -20f);
		Assert.True(saw.goDown);	// at the top the yoyo turns it back down
		EngineHost.RunSeconds(1f);
		Assert.True(saw.lift.transform.position.y < -22f);
	}
}
