using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HeroHpTests : EngineTest
{
	static HPManager Hp => HPManager.instance;

	[Fact]
	public void HitsLowerHpAfterShieldAndReductionsHealsStopAtFullAndZeroHpEndsTheRun()
	{
		StageScene.Stage(1, 2);
		float full = Hp.GetFullHp();
		Assert.Equal(full, Hp.GetHp());
		CharManager.instance.GetHit(10);
		Assert.Equal(full - 10, Hp.GetHp());
		Assert.Equal(Mathf.CeilToInt(full - 10) + "/" + Mathf.CeilToInt(full), UIManager.instance.txtHpChar.text);
		CharManager.instance.GetHit(10);   // invincible just after a hit
		Assert.Equal(full - 10, Hp.GetHp());
		CharStatsManager.instance.reduceDmgTLDemonhide = 0.5f;
		CharManager.instance.GetHit(10, true);
		Assert.Equal(full - 15, Hp.GetHp());
		Hp.shieldHp = 8;
		CharManager.instance.GetHit(6, true);
		Assert.Equal(2f, Hp.shieldHp);
		Assert.Equal(full - 15, Hp.GetHp());
		Hp.RestoreHp(4f, false);
		Assert.Equal(full - 11, Hp.GetHp());
		Hp.RestoreHp(1000f);
		Assert.Equal(full, Hp.GetHp());

		Hp.SubtractHp(full + 50);
		Assert.Equal(0f, Hp.GetHp());
		Assert.False(InGameManager.instance.controlEnable);
		Assert.True(CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
		Assert.True(ScoreManager.instance.stopTime);
		EngineHost.RunSeconds(2.1f);
		Assert.Equal("Scene_Result", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AReviveTalentOrRelicBringsTheHeroBackOnceWithItsShareOfHp()
	{
		StageScene.Stage(1, 2);
		float full = Hp.GetFullHp();
		CharStatsManager.instance.revivePercent = 0.5f;
		CharManager.instance.GetHit(Mathf.RoundToInt(full) + 5, true);
		Assert.Equal(0f, Hp.GetHp());
		Assert.True(CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Revive"));
		EngineHost.RunSeconds(2.1f);
		Assert.Equal(Mathf.Min(0.5f * full, full), Hp.GetHp());
		Assert.True(InGameManager.instance.controlEnable);
		Assert.Equal(0f, CharStatsManager.instance.revivePercent);
		Assert.NotEqual("Scene_Result", SceneManager.GetActiveScene().name);

		RelicManager.instance.revive = 0.2f;
		Hp.SubtractHp(full);
		EngineHost.RunSeconds(2.1f);
		Assert.Equal(Mathf.RoundToInt(0.2f * full), Mathf.RoundToInt(Hp.GetHp()));
		Hp.SubtractHp(full);
		EngineHost.RunSeconds(2.1f);
		Assert.Equal("Scene_Result", SceneManager.GetActiveScene().name);
	}

	// a hit knocks the hero up and the stand-in's physics has no floor: put it back standing where it was
	static void StandAt(Vector3 at)
	{
		CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Kinematic;
		CharManager.instance.myRigidbody.velocity = Vector2.zero;
		CharManager.instance.transform.position = at;
	}

	static GameObject Hazard(string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = pos;
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	[Fact]
	public void TrapsSpikesAndPoisonTouchingTheHeroHurtIt()
	{
		StageScene.Stage(1, 2);
		float full = Hp.GetFullHp();
		Vector3 at = CharManager.instance.transform.position;
		GlobalCfg.instance.gameCycle = 2;
		GameObject trap = Hazard("Trap", at);
		OverlapHitChar hit = trap.AddComponent<OverlapHitChar>();
		hit.damage = 10; hit.trap = true; hit.disableOutScreen = true;
		trap.SetActive(true);
		EngineHost.Step(3);
		float lost = full - Hp.GetHp();
		Assert.InRange(lost, 19 + Mathf.RoundToInt(20 * GameCfg.instance.addTrapsDmg), 21 + Mathf.RoundToInt(20 * GameCfg.instance.addTrapsDmg));
		Object.Destroy(trap);

		// spikes from above miss a hero below them; an immune relic ignores them
		GameObject spike = Hazard("Spike", at + new Vector3(0, 0.45f, 0));
		OverlapHitChar sp = spike.AddComponent<OverlapHitChar>();
		sp.damage = 10; sp.spike = true; sp.disableOutScreen = true; sp.throughInvincible = true;
		spike.SetActive(true);
		float before = Hp.GetHp();
		EngineHost.Step(3);
		Assert.Equal(before, Hp.GetHp());
		spike.transform.position = at;
		RelicManager.instance.immuneSpike = true;
		EngineHost.Step(3);
		Assert.Equal(before, Hp.GetHp());
		Object.Destroy(spike);

		// poison gathers while in the toxin and hurts every half second
		EngineHost.RunSeconds(4f);
		StandAt(at);
		GameObject toxin = Hazard("Toxin", at);
		toxin.AddComponent<ToxinArea>().toxinDamage = 0.5f;
		toxin.SetActive(true);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(before - 0.5f * 50, Hp.GetHp(), 0);
		toxin.GetComponent<ToxinArea>().EndToxin();
		EngineHost.RunSeconds(1f);
		before = Hp.GetHp();
		EngineHost.RunSeconds(1f);
		Assert.Equal(before, Hp.GetHp());
		EngineHost.RunSeconds(1.1f);
		Assert.False(toxin.activeSelf);  // faded out
	}

	// A drop as an enemy leaves it: it picks its type on Start, becomes obtainable, then flies to a hero within reach.
	static PowerUp Drop(Vector3 at)
	{
		GameObject go = new GameObject("PowerUp");
		go.SetActive(false);
		go.transform.position = at;
		go.AddComponent<Animator>(); go.AddComponent<Rigidbody2D>(); go.AddComponent<BoxCollider2D>();
		PowerUp pu = go.AddComponent<PowerUp>();
		pu.speed = 0.3f;
		go.SetActive(true);
		EngineHost.Step(1);
		pu.StartCoroutine(pu.SetObtainable());
		return pu;
	}

	static void OnlyChance(string field)
	{
		PowerUpManager m = PowerUpManager.instance;
		m.chanceWeapon1 = m.chanceWeapon2 = m.chanceWeapon3 = m.chanceHealth = m.chanceMultiply = m.chanceShield = m.chanceSpeed = 0;
		typeof(PowerUpManager).GetField(field).SetValue(m, 10);
		m.totChance = 10;
	}

	[Fact]
	public void ADropPicksItsTypeByTheChancesAndItsPickupAppliesItForItsTimeThenRemovesIt()
	{
		StageScene.Stage(1, 2);
		Vector3 at = CharManager.instance.transform.position + new Vector3(2, 1, 0);
		OnlyChance("chanceShield");
		PowerUp pu = Drop(at);
		Assert.Equal("Shield", pu.puName);
		EngineHost.RunSeconds(1.5f);
		Assert.True(pu == null);
		Assert.Equal(30f, Hp.shieldHp);
		Assert.True(CharManager.instance.shieldVFX.activeSelf);
		Assert.Equal("PUShield", UIManager.instance.titlePU.GetComponent<I2.Loc.Localize>().mTerm);
		float hp = Hp.GetHp();
		CharManager.instance.GetHit(10, true);
		Assert.Equal(20f, Hp.shieldHp);
		Assert.Equal(hp, Hp.GetHp());
		StandAt(at - new Vector3(2, 1, 0));
		EngineHost.RunSeconds(20f);
		Assert.Equal(0f, Hp.shieldHp);
		Assert.Null(PowerUpManager.instance.GetComponent<PUShield>());

		// the claws deal the weapon's row of Arok's table: normal, the picked-up weapon's, normal again when its ammo runs out
		float[] Claws() => new[] { DamageManager.instance.damageCombo1, DamageManager.instance.damageCombo2, DamageManager.instance.damageCombo3 };
		float[] Table(int w, float bruteheart = 1f) => new[] { Char1Cfg.instance.c1WpnDmg1[w], Char1Cfg.instance.c1WpnDmg2[w], Char1Cfg.instance.c1WpnDmg3[w] * bruteheart };
		Assert.Equal(Table(0), Claws());
		OnlyChance("chanceWeapon2");
		pu = Drop(at);
		Assert.Equal("Weapon2", pu.puName);
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(2, WeaponManager.instance.weaponType);
		Assert.Equal(Table(2), Claws());
		Assert.Equal(WeaponManager.instance.maxAmmo, WeaponManager.instance.ammo);
		Assert.True(UIManager.instance.frameAmmo.activeSelf);
		// the same power up again replaces the first
		PowerUpManager.instance.AddPowerUp("Weapon2", "Weapon");
		EngineHost.Step(1);
		Assert.Single(PowerUpManager.instance.GetComponents<PUArokWeapon2>());
		Assert.Single(PowerUpManager.instance.arrPUComponent);
		PowerUpManager.instance.gameObject.AddComponent<BruteheartTalent>();   // doubles the finisher, kept through the change
		WeaponManager.instance.SubtractAmmo(WeaponManager.instance.maxAmmo);
		EngineHost.Step(1);
		Assert.Equal(0, WeaponManager.instance.weaponType);
		Assert.Equal(Table(0, 2f), Claws());
		Assert.Empty(PowerUpManager.instance.GetComponents<PUArokWeapon2>());
		Assert.False(UIManager.instance.frameAmmo.activeSelf);

		// regeneration heals 2 a second for its time; a dead hero picks nothing
		Hp.SetHp(10f);
		PowerUpManager.instance.AddPowerUp("Health", "Item");
		EngineHost.RunSeconds(3.05f);
		Assert.True(Hp.GetHp() > 10f + 3 * 2 * (1 - GameCfg.instance.percentHealingValue) - 0.01f);
		Hp.SubtractHp(1000f);
		PowerUpManager.instance.AddPowerUp("Multiply", "Item");
		EngineHost.Step(1);
		Assert.False(SoulManager.instance.isMultiply);
	}

	[Fact]
	public void SpeedAndMultiplyLastTheirTimeSpeedStopsTheClock()
	{
		StageScene.Stage(1, 2);
		PowerUpManager.instance.AddPowerUp("Multiply", "Item");
		PowerUpManager.instance.AddPowerUp("Speed", "Item");
		EngineHost.Step(1);
		Assert.True(SoulManager.instance.isMultiply);
		Assert.True(PowerUpManager.instance.speedActive);
		Assert.True(CharManager.instance.invincible);
		int time = ScoreManager.instance.time;
		EngineHost.RunSeconds(5f);
		Assert.Equal(time, ScoreManager.instance.time);
		EngineHost.RunSeconds(3f);
		Assert.False(PowerUpManager.instance.speedActive);
		Assert.False(CharManager.instance.invincible);
		Assert.True(SoulManager.instance.isMultiply);
		EngineHost.RunSeconds(8f);
		Assert.False(SoulManager.instance.isMultiply);
		Assert.Empty(PowerUpManager.instance.arrPUComponent);
	}
}
