using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreComboTests : EngineTest
{
	[Fact]
	public void EverySecondWithControlOnTheClockRunsTheChallengeTimerCountsDownAndKillsAtZeroAndRelicsTakeTheirToll()
	{
		StageScene.Managers();
		ScoreManager score = ScoreManager.instance;
		EngineHost.RunSeconds(3.05f);
		Assert.Equal(3, score.time);

		InGameManager.instance.controlEnable = false;
		EngineHost.RunSeconds(2f);
		InGameManager.instance.controlEnable = true;
		PowerUpManager.instance.speedActive = true;
		EngineHost.RunSeconds(1f);
		Assert.Equal(3, score.time);
		PowerUpManager.instance.speedActive = false;

		ChallengeCfg.instance.timerOn = true;
		ChallengeCfg.instance.time = 72;
		EngineHost.RunSeconds(1f);
		Assert.Equal(4, score.time);
		Assert.Equal("01:11", UIManager.instance.txtTimer.text);
		ChallengeCfg.instance.time = 2;
		EngineHost.RunSeconds(2f);
		Assert.Equal("00:00", UIManager.instance.txtTimer.text);
		Assert.Equal(0f, HPManager.instance.GetHp());
		EngineHost.RunSeconds(1f);
		Assert.Equal(0f, ChallengeCfg.instance.time);
	}

	[Fact]
	public void RelicPenaltiesTakeAmmoAndOneHpASecondButLeaveTheLastHp()
	{
		StageScene.Managers();
		RelicManager.instance.artifactWeaponDamage = true;
		RelicManager.instance.hpDecreaseby1 = true;
		WeaponManager.instance.WeaponChange(1);
		int ammo = WeaponManager.instance.ammo;
		HPManager.instance.SetHp(3f);
		EngineHost.RunSeconds(3.05f);
		Assert.Equal(ammo - 3, WeaponManager.instance.ammo);
		Assert.Equal(1f, HPManager.instance.GetHp());
	}

	[Fact]
	public void TheShownScoreAndTheWorldScoreCountUpToTheTarget()
	{
		StageScene.Managers();
		ScoreManager score = ScoreManager.instance;
		EngineHost.Step(1);
		score.SetScore(120);
		score.SetScoreWorld(700);
		score.targetScore = 120;
		score.AddTargetScore(25);
		Assert.Equal(25, score.scoreCombo);
		EngineHost.RunSeconds(0.2f);
		Assert.InRange(score.GetScore(), 121, 144);
		EngineHost.RunSeconds(1f);
		Assert.Equal(145, score.GetScore());
		Assert.Equal(725, score.GetScoreWorld());
		Assert.Equal("145", TxtScore.instance.myText.text);

		// a score above the target is not counted down
		score.SetScore(500);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(500, score.GetScore());
		Assert.Equal("145", TxtScore.instance.myText.text);
	}

	static void Hits(params int[] damages)
	{
		foreach (int d in damages) ComboHitManager.instance.IncreaseCounterComboHit(d);
	}

	[Fact]
	public void HitsCountUpComboLevelRisesWithDamageAndTheComboEndsAfterItsTimePayingHitsTimesLevelPlusOne()
	{
		StageScene.Managers();
		EngineHost.Step(1);
		ComboHitManager combo = ComboHitManager.instance;
		Hits(11, 11, 11);
		Assert.Equal(3, combo.ctrHit);
		Assert.Equal(1, combo.combo);
		Assert.Equal(3, combo.damageCombo);
		Assert.Equal(42, combo.maxDamageCombo);
		Assert.Equal("3 Hits", TxtHit.instance.myText.text);
		Assert.True(WhiteCombo.instance.myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Combo1"));
		Assert.True(ComboBar.instance.comboBarAnimation.activeSelf);
		Hits(40);
		Assert.Equal(2, combo.combo);

		// a hit keeps the combo going 5 s more
		EngineHost.RunSeconds(4f);
		Hits(1);
		EngineHost.RunSeconds(4f);
		Assert.Equal(5, combo.ctrHit);
		EngineHost.RunSeconds(1.1f);
		Assert.Equal(0, combo.ctrHit);
		Assert.Equal(0, combo.combo);
		Assert.Equal(5 * 3, ScoreManager.instance.targetScore);
		Assert.Equal("15 Pts", UIManager.instance.txtScoreCombo.text);
		Assert.Equal("", TxtHit.instance.myText.text);
		Assert.False(ComboBar.instance.comboBarAnimation.activeSelf);

		// the level stops at 6
		Hits(Enumerable.Repeat(200, 10).ToArray());
		Assert.Equal(6, combo.combo);
		// Zelos earns 0.8 of the hits
		GlobalCfg.instance.heroSelected = 2;
		int target = ScoreManager.instance.targetScore;
		combo.ResetCounterComboHit();
		Assert.Equal(target + 8 * 7, ScoreManager.instance.targetScore);
	}

	[Fact]
	public void DamageByAttackTypeAddsPowerUpTalentAndRelicBonusesAndDoublesOnChance()
	{
		StageScene.Stage(1, 2);
		DamageManager dm = DamageManager.instance;
		dm.damageCombo1 = 10; dm.damageCombo2 = 12; dm.damageCombo3 = 20;
		Assert.Equal(10f, dm.CharDamageByType(1));
		Assert.Equal(20f, dm.CharDamageByType(3));
		PowerUpManager.instance.AddPowerUp("Damage", "Item");
		EngineHost.Step(1);
		RelicManager.instance.relicDamage = 5;
		Assert.Equal(12f + 7 + 5, dm.CharDamageByType(2));
		RelicManager.instance.chanceDoubleDmg = 100;
		Assert.Equal(20f + 7 + 5, dm.CharDamageByType(1));
		// the power up ends after its time
		EngineHost.RunSeconds(20.5f);
		Assert.Equal(20f + 5, dm.CharDamageByType(1));
		Assert.Null(PowerUpManager.instance.GetComponent<PUDamage>());

		// talent and relic bonuses on top, for a hit on the ground, with and without a target
		CharStatsManager.instance.bnsBaseDmg = 0.5f;
		CharManager.instance.platform.isOnFloor = true;
		Assert.Equal(15, CharStatsManager.instance.AddingBonusDamage(10));
		CharStatsManager.instance.multiplyDmgToBoss = 1f;
		Enemy boss = LevelManager.instance.arrEnemy[0];
		boss.isBoss = true;
		Assert.Equal(25, CharStatsManager.instance.AddingBonusDamage(10, boss.gameObject));
		RelicManager.instance.decreaseDamage = 0.5f;
		Assert.Equal(10, CharStatsManager.instance.AddingBonusDamage(10));
	}

	[Fact]
	public void EnemiesDropRedGreenBlightAndTimeSoulsThatFlyToTheHeroAndPayWhenPickedUp()
	{
		LevelManager lm = StageScene.Stage(1, 2);
		Vector2 at = new Vector2(4, -2);
		SoulManager souls = SoulManager.instance;
		souls.SpawnSoul(at, 3, 1);
		Assert.Equal(4, Object.FindObjectsOfType<SoulFragment>().Length);
		EngineHost.RunSeconds(3f);
		Assert.Empty(Object.FindObjectsOfType<SoulFragment>());
		Assert.Equal(3 + 2, souls.GetSoul());
		Assert.Equal("5", TxtSoul.instance.myText.text);
		Assert.Equal(5, ScoreManager.instance.soulsGathered);

		// green souls heal
		HPManager.instance.SetHp(10f);
		souls.SpawnGreenSoul(at, 1, 1);
		EngineHost.RunSeconds(3f);
		Assert.Equal(Mathf.Min(10f + 13 + 25, HPManager.instance.GetFullHp()), HPManager.instance.GetHp());
		Assert.Equal(5, souls.GetSoul());

		// a score past the blight step drops blight, picked up and saved
		ScoreManager.instance.SetScore(700);
		int blight = SaveDataGame.instance.GetBlight();
		souls.SpawnSoul(at, 1, 0);
		Assert.Equal(1, ScoreManager.instance.ctrBlight);
		EngineHost.RunSeconds(3f);
		Assert.Equal(blight + 1, SaveDataGame.instance.GetBlight());
		Assert.Equal(blight + 1, BayatGames.SaveGameFree.SaveGame.Load<SaveDataGame.GameData>("GameData").blight);
		souls.SpawnSoul(at, 1, 0);
		Assert.Equal(1, ScoreManager.instance.ctrBlight);

		// time extend of a miniboss in the challenge; a normal one only every few enemies
		ChallengeCfg.instance.time = 30;
		souls.SpawnTimeExtend(at, 2);
		ChallengeCfg.instance.ctrSpawnTime = 0;
		souls.SpawnTimeExtend(at, 1);
		EngineHost.RunSeconds(3f);
		Assert.Equal(30 + DeathRushCfg.instance.miniBossBonusTime[0], ChallengeCfg.instance.time);
	}

	[Fact]
	public void AtrociousTalentCountsEverySoulTypeAndMultipliedSoulsCountTwice()
	{
		StageScene.Stage(1, 2);
		CharStatsManager.instance.atrociousSoul = 3;
		for (int i = 0; i < 3; i++) SoulManager.instance.IncreaseSoulByType(1, false, 1);
		Assert.Equal(0.01f, CharStatsManager.instance.atrociousDmg, 4);
		SoulManager.instance.IncreaseSoulByType(2, false, 1);
		Assert.Equal(0.01f, CharStatsManager.instance.atrociousDmg, 4);
		SoulManager.instance.IncreaseSoulByType(3, true, 1);
		Assert.Equal(0.02f, CharStatsManager.instance.atrociousDmg, 4);
		Assert.Equal(3 + 2 + 6, SoulManager.instance.GetSoul());
	}
}
