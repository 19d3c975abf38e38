using UnityEngine;
using Xunit;

public class HeroAttackTests : EngineTest
{
	// one claw of the combo: the animation's events AttackStart and ShowClawSide, the hit, then EndAnimation and AttackEnd
	static float Claw(CharMelee melee, Enemy foe)
	{
		float hp = foe.hp;
		Tap(KeyCode.J);
		Assert.True(CharManager.instance.platform.isAttacking);
		melee.AttackStart();
		melee.ShowClawSide();
		EngineHost.Step(12);
		foreach (ClawSide c in HeroStage.Claws()) c.SendMessage("EndAnimation");
		melee.AttackEnd();
		return hp - foe.hp;
	}

	[Fact]
	public void AttackPlaysTheThreeClawComboEachHittingForItsDamage()
	{
		HeroStage.NoGravity();
		Enemy foe = null;
		GameObject hero = HeroStage.Build(1, () => foe = HeroStage.Enemy(new Vector2(1.5f, 0.8f), 9));
		CharMelee melee = hero.GetComponent<CharMelee>();
		float full = foe.hp;

		float[] baseDmg = { DamageManager.instance.damageCombo1, DamageManager.instance.damageCombo2, DamageManager.instance.damageCombo3 };
		for (int k = 1; k <= 3; k++)
		{
			float dmg = Claw(melee, foe);
			Assert.Equal(k, CharManager.instance.currentAttackType);
			Assert.InRange(dmg, baseDmg[k - 1] - 1f, baseDmg[k - 1] + 2f);
			Assert.False(CharManager.instance.platform.isAttacking);
		}
		Assert.Equal(1, CharManager.instance.attackType);
		Assert.Equal(3, ComboHitManager.instance.ctrHit);
		Assert.True(foe.hp < full && foe.hp > 0f);

		CharManager.instance.attackEnable = false;
		Tap(KeyCode.J);
		Assert.False(CharManager.instance.platform.isAttacking);
	}

	[Fact]
	public void EachClawSpawnsWhereTheComboStepAndWeaponSayFacingTheHero()
	{
		HeroStage.NoGravity();
		GameObject hero = HeroStage.Build();
		CharMelee melee = hero.GetComponent<CharMelee>();
		Vector3 h = hero.transform.position;
		Vector2[] at = { new Vector2(0.7f, 0.6f), new Vector2(1f, 1.2f), new Vector2(0.7f, 1f) };
		for (int k = 1; k <= 3; k++)
		{
			melee.ShowClawSide();
			ClawSide claw = HeroStage.Claws()[0];
			Assert.Equal(h.x + at[k - 1].x, claw.transform.position.x, 3);
			Assert.Equal(h.y + at[k - 1].y, claw.transform.position.y, 3);
			Assert.Equal("Claw" + k + "Weapon0", claw.GetComponent<Animator>().currentState);
			claw.SendMessage("EndAnimation");
		}
		hero.transform.localScale = new Vector3(-1f, 1f, 1f);
		PowerUpManager.instance.AddPowerUp("Weapon3", "Weapon");
		CharManager.instance.attackType = 3;
		melee.ShowClawSide();
		ClawSide big = HeroStage.Claws()[0];
		Assert.Equal(h.x - 1.7f, big.transform.position.x, 3);
		Assert.Equal(-1f, big.transform.localScale.x);
		Assert.Equal("Claw3Weapon3", big.GetComponent<Animator>().currentState);
	}

	[Fact]
	public void LightningClawsChainOnceToOneDemonInReachAndTheFinisherToThree()
	{
		HeroStage.NoGravity();
		Enemy foe = null, near = null, behind = null, far = null;
		GameObject hero = HeroStage.Build(1, () =>
		{
			foe = HeroStage.Enemy(new Vector2(1.5f, 0.8f), 9);
			near = HeroStage.Enemy(new Vector2(4f, 0.8f), 9);
			behind = HeroStage.Enemy(new Vector2(-4f, 0.8f), 9);
			far = HeroStage.Enemy(new Vector2(12f, 0.8f), 9);
		});
		CharMelee melee = hero.GetComponent<CharMelee>();
		PowerUpManager.instance.AddPowerUp("Weapon1", "Weapon");
		Assert.Equal(1, WeaponManager.instance.weaponType);
		int ammo = WeaponManager.instance.ammo;
		float nearHp = near.hp, behindHp = behind.hp, farHp = far.hp;
		int bolt = Char1Cfg.instance.c1LghtDmg;

		Claw(melee, foe);
		Assert.Equal(ammo - Char1Cfg.instance.c1SubNormWpnAmmo[1], WeaponManager.instance.ammo);
		Assert.Equal(nearHp - bolt, near.hp);
		Assert.Equal(behindHp, behind.hp);
		Claw(melee, foe);
		Claw(melee, foe);
		Assert.Equal(nearHp - 3 * bolt, near.hp);
		Assert.Equal(behindHp - bolt, behind.hp);
		Assert.Equal(farHp, far.hp);
	}

	[Fact]
	public void FireClawsSetTheDemonBurningForTheCfgTime()
	{
		HeroStage.NoGravity();
		Enemy foe = null;
		GameObject hero = HeroStage.Build(1, () => foe = HeroStage.Enemy(new Vector2(1.5f, 0.8f), 9));
		PowerUpManager.instance.AddPowerUp("Weapon2", "Weapon");
		float hp = foe.hp - Claw(hero.GetComponent<CharMelee>(), foe);
		Assert.True(foe.duration.IsRunning("fireDPS"));
		Assert.Equal(3, foe.myBuff.arrFireDps.Count);
		EngineHost.RunSeconds(Char1Cfg.instance.c1FireDpsDur + 0.5f);
		Assert.True(foe.hp <= hp - 4f * Char1Cfg.instance.c1FireDpsDmg);
		Assert.Empty(foe.myBuff.arrFireDps);
	}

	[Fact]
	public void InTheAirTheAttackDashesToTheNearestDemonAheadUnlessAWallIsBetween()
	{
		HeroStage.NoGravity();
		Enemy foe = null;
		GameObject hero = HeroStage.Build(1, () => foe = HeroStage.Enemy(new Vector2(5f, 3.5f), 9));
		hero.transform.position = HeroStage.At(0f, 3f);
		EngineHost.Step(2);
		Assert.False(CharManager.instance.platform.isOnFloor);
		Tap(KeyCode.J);
		Assert.True(hero.GetComponent<CharMelee>().isJumpAttack);
		Assert.Equal("DashAttack1", CharManager.instance.animator.currentState);
		EngineHost.RunSeconds(0.3f);
		Assert.Equal(HeroStage.At(5f, 0f).x, hero.transform.position.x, 2);
		Assert.Equal("AttackFly1-1", CharManager.instance.animator.currentState);

		hero.GetComponent<CharMelee>().AttackEnd();
		EngineHost.Step(10);
		hero.GetComponent<CharMelee>().AttackEnd();
		hero.GetComponent<CharMelee>().isJumpAttack = false;
		hero.transform.position = HeroStage.At(-3f, 3.5f);
		HeroStage.Block(0f, 2f, 1f, 6f);
		EngineHost.Step(2);
		Tap(KeyCode.J);
		Assert.False(hero.GetComponent<CharMelee>().isJumpAttack);
		Assert.Equal(HeroStage.At(-3f, 0f).x, hero.transform.position.x, 2);
	}

	[Fact]
	public void WithTheWardingClawAClawStrikesDownADemonBulletUpright()
	{
		HeroStage.NoGravity();
		GameObject hero = HeroStage.Build();
		RelicManager.instance.AddRelic("RelicWardingClaw");
		GameObject shot = new GameObject("BulletEnemy");
		shot.SetActive(false);
		shot.tag = "BulletEnemy";
		shot.AddComponent<Animator>();
		shot.AddComponent<DurationObj>();
		shot.AddComponent<SpriteRenderer>();
		shot.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		CircleCollider2D round = shot.AddComponent<CircleCollider2D>();
		round.isTrigger = true;
		round.radius = 0.1f;
		BulletBehavior b = shot.AddComponent<BulletBehavior>();
		b.attackable = true;
		b.tipe = 2;
		b.isThroughWall = b.isThroughJumpThr = true;
		shot.AddComponent<BulletEnemy>();
		shot.transform.position = HeroStage.At(1.3f, 0.6f);
		shot.transform.eulerAngles = new Vector3(0f, 0f, 45f);
		shot.SetActive(true);

		hero.GetComponent<CharMelee>().ShowClawSide();
		EngineHost.Step(3);
		Assert.True(b.isDestroyed);
		Assert.Equal("ImpactBullet2", b.animator.currentState);
		Assert.Equal(0f, shot.transform.eulerAngles.z);
		Assert.Equal(0f, HeroStage.Claws()[0].transform.eulerAngles.z);
	}

	// Zelos holds Attack for the given frames; each restart of the attack animation (isResetAttack) fires its SpawnBullet event
	static int Fire(CharRange range, int frames)
	{
		int shots = 0;
		EngineHost.Press(KeyCode.J);
		for (int i = 0; i < frames; i++)
		{
			bool was = CharManager.instance.platform.isAttacking;
			EngineHost.Step(1);
			if (!was && CharManager.instance.platform.isAttacking || CharManager.instance.animator.GetBool("isResetAttack")) { range.SpawnBullet(); shots++; }
		}
		EngineHost.Release(KeyCode.J);
		EngineHost.Step(1);
		range.AttackEnd();
		return shots;
	}

	// the BulletOut animation's last event ends a shot that has faded
	static void EndFadedShots()
	{
		foreach (BulletChar b in Object.FindObjectsOfType<BulletChar>())
			if (b.gameObject.activeSelf && b.myBullet != null && b.myBullet.animator.currentState != null && b.myBullet.animator.currentState.StartsWith("BulletOut")) b.BulletDestroy();
	}

	static BulletBehavior[] Shots() { return System.Array.FindAll(Object.FindObjectsOfType<BulletBehavior>(), b => b.gameObject.activeSelf && !b.isDestroyed && b.GetComponent<BallChar3>() == null); }

	[Fact]
	public void ZelosFiresAtTheWeaponRateAndHisShotsHurtAndRaiseTheCombo()
	{
		HeroStage.NoGravity();
		Enemy foe = null;
		GameObject hero = HeroStage.Build(2, () => foe = HeroStage.Enemy(new Vector2(4f, 1f), 9));
		CharRange range = hero.GetComponent<CharRange>();
		float hp = foe.hp;
		Assert.Equal(1, Fire(range, 1));
		EngineHost.Step(20);
		Assert.InRange(hp - foe.hp, Char2Cfg.instance.c2WpnDmg0 - 1, Char2Cfg.instance.c2WpnDmg0);
		Assert.Equal(1, ComboHitManager.instance.ctrHit);
		Assert.Empty(Shots());

		EngineHost.Step(30);
		Assert.Equal(4, Fire(range, 60));
		PowerUpManager.instance.AddPowerUp("Weapon3", "Weapon");
		int ammo = WeaponManager.instance.ammo;
		EngineHost.Step(30);
		Assert.Equal(2, Fire(range, 60));
		Assert.Equal(ammo - 2, WeaponManager.instance.ammo);

		InGameManager.instance.controlEnable = false;
		Assert.Equal(0, Fire(range, 30));
	}

	[Fact]
	public void TheLightningGunSpreadsThreeShotsTheFireGunBouncesAndTheLaserReachesTheWall()
	{
		HeroStage.NoGravity();
		GameObject hero = HeroStage.Build(2);
		CharRange range = hero.GetComponent<CharRange>();
		Vector3 gun = range.bulletSpawner.transform.position;
		PowerUpManager.instance.AddPowerUp("Weapon1", "Weapon");
		range.SpawnBullet();
		BulletBehavior[] spread = Shots();
		Assert.Equal(3, spread.Length);
		System.Array.Sort(spread, (a, b) => a.angleMoveDeg.CompareTo(b.angleMoveDeg));
		Assert.True(spread[0].angleMoveDeg < 0f && spread[2].angleMoveDeg > 30f);
		Assert.All(spread, b => Assert.Equal(Char2Cfg.instance.c2WpnDmg1 / 3, b.GetComponent<BulletChar>().damage));
		EngineHost.RunSeconds(1f);
		EndFadedShots();

		PowerUpManager.instance.AddPowerUp("Weapon2", "Weapon");
		range.SpawnBullet();
		BulletBehavior bouncer = Shots()[0];
		Assert.True(bouncer.isBouncing);
		Assert.Equal(Char2Cfg.instance.c2WpnSpeed2, bouncer.speed);
		EngineHost.RunSeconds(2f);
		EndFadedShots();

		HeroStage.Block(6f, -1f, 7f, 10f);
		PowerUpManager.instance.AddPowerUp("Weapon3", "Weapon");
		range.SpawnBullet();
		BulletBehavior laser = Shots()[0];
		Assert.True(laser.isLaser);
		Assert.Equal((HeroStage.At(6f, 0f).x - gun.x) * 1.26f, laser.transform.localScale.x, 2);
	}

	// falls (with gravity) until the stomp starts, at most 40 frames
	static bool FallUntilHellbreak()
	{
		for (int i = 0; i < 40 && !CharManager.instance.hellbreak.isHellbreak; i++) EngineHost.Step(1);
		return CharManager.instance.hellbreak.isHellbreak;
	}

	[Fact]
	public void FallingOnADemonStompsItDeadAndBouncesTheHeroUp()
	{
		Enemy foe = null, tough = null;
		GameObject hero = HeroStage.Build(1, () =>
		{
			foe = HeroStage.Enemy(new Vector2(0f, 2.5f), 0);
			tough = HeroStage.Enemy(new Vector2(0f, 12.5f), 9, e => e.isSubtractHPHellbreak = true);
		});
		CharHellbreak hell = hero.GetComponent<CharHellbreak>();
		PowerUpManager.instance.AddPowerUp("Weapon1", "Weapon");
		int ammo = WeaponManager.instance.ammo;
		hero.transform.position = HeroStage.At(0f, 4f);
		Assert.True(FallUntilHellbreak());
		Assert.Same(foe, hell.enemyTarget);
		Assert.Equal(0f, CharManager.instance.myRigidbody.gravityScale);
		Assert.True(foe.objectPaused);

		hell.OnHellbreakStop();
		Assert.Equal(ammo - Char1Cfg.instance.c1SubHlbrkWpnAmmo[1], WeaponManager.instance.ammo);
		EngineHost.Step(10);
		Assert.False(hell.isHellbreak);
		Assert.True(foe == null);
		Assert.DoesNotContain(foe, LevelManager.instance.arrEnemy);
		Assert.True(CharManager.instance.platform.isClawJump);
		Assert.True(CharManager.instance.myRigidbody.velocity.y > 0f);
		Assert.Equal(1, ComboHitManager.instance.comboHellbreak);

		float hp = tough.hp;
		hero.transform.position = HeroStage.At(0f, 14f);
		CharManager.instance.platform.isClawJump = false;
		CharManager.instance.myRigidbody.velocity = Vector2.zero;
		Assert.True(FallUntilHellbreak());
		hell.OnHellbreakStop();
		EngineHost.Step(10);
		Assert.True(tough != null);
		Assert.True(tough.duration.IsRunning("DelayHellbreak"));
		Assert.InRange(hp - tough.hp, Char1Cfg.instance.c1HlbrkDmg[1], Char1Cfg.instance.c1HlbrkDmg[1] + 1);
		Assert.Equal(2, ComboHitManager.instance.comboHellbreak);
	}

	[Fact]
	public void NoStompOnADemonThatCannotBeStompedAndTheManualOptionWaitsForAction()
	{
		Enemy foe = null;
		GameObject hero = HeroStage.Build(1, () => foe = HeroStage.Enemy(new Vector2(0f, 2.5f), 0));
		hero.transform.position = HeroStage.At(0f, 4f);
		foe.hellbreakable = false;
		Assert.False(FallUntilHellbreak());

		SaveDataGame.instance.optionData.manualHellbreak = true;
		foe.hellbreakable = true;
		hero.transform.position = HeroStage.At(0f, 4f);
		CharManager.instance.myRigidbody.velocity = Vector2.zero;
		for (int i = 0; i < 20 && !UIManager.instance.hellbreakIcon.activeSelf; i++) EngineHost.Step(1);
		Assert.True(UIManager.instance.hellbreakIcon.activeSelf);
		Assert.False(CharManager.instance.hellbreak.isHellbreak);
		EngineHost.Press(KeyCode.K);
		Assert.True(FallUntilHellbreak());
		EngineHost.Release(KeyCode.K);
	}

	[Fact]
	public void TheClawJumpsRollingClawPullsADemonInForTheStomp()
	{
		Enemy foe = null;
		GameObject hero = HeroStage.Build(1, () => foe = HeroStage.Enemy(new Vector2(1.2f, 5.5f), 0));
		hero.transform.position = HeroStage.At(0f, 5f);
		EngineHost.Step(3);
		Assert.True(CharManager.instance.platform.isFalling);
		Tap(KeyCode.Space);
		EngineHost.Step(2);
		Assert.True(CharManager.instance.platform.isRollingClaw);
		Assert.Same(foe, CharManager.instance.hellbreak.enemyTarget);
		Assert.Equal("RollingClaw1", CharManager.instance.animator.currentState);
		Assert.True(foe.isHitStop);
		hero.GetComponent<CharHellbreak>().OnHellbreakStop();
		EngineHost.Step(10);
		Assert.True(foe == null);
		Assert.False(CharManager.instance.platform.isRollingClaw);
	}

	[Fact]
	public void AWeaponPowerUpArmsArokUntilItsAmmoRunsOut()
	{
		HeroStage.NoGravity();
		GameObject hero = HeroStage.Build();
		CharMelee melee = hero.GetComponent<CharMelee>();
		WeaponManager wm = WeaponManager.instance;
		melee.ShowClawSide();
		Assert.Equal(0, wm.ammo);

		PowerUpManager.instance.AddPowerUp("Weapon1", "Weapon");
		wm.ammo = 1;
		CharManager.instance.platform.isAttacking = true;
		melee.ShowClawSide();
		Assert.Equal(1, wm.weaponType);
		Assert.True(wm.changeWeaponToNormal);
		EngineHost.Step(10);
		melee.AttackEnd();
		Assert.Equal(0, wm.weaponType);
		wm.AddAmmo(5);
		Assert.Equal(0, wm.ammo);
	}

	// Sydna's attack: Attack, then the animation's AttackStart and ShowClawSide events (ShowClawSide throws a ball)
	static void Throw(Char3Attack a)
	{
		Tap(KeyCode.J);
		a.AttackStart();
		a.ShowClawSide();
		EngineHost.Step(12);
		a.AttackEnd();
		EngineHost.Step(10);
	}

	[Fact]
	public void SydnasBallsOrbitGetThrownAtTheDemonAheadStickExplodeAndChain()
	{
		HeroStage.NoGravity();
		Enemy foe = null, back = null;
		GameObject hero = HeroStage.Build(3, () =>
		{
			foe = HeroStage.Enemy(new Vector2(1.5f, 1.5f), 9, e => e.tipe = 9);
			back = HeroStage.Enemy(new Vector2(-1.5f, 1.5f), 9);
		});
		Char3Attack a = hero.GetComponent<Char3Attack>();
		BallChar3 b0 = a.arrBallChar3[0];
		Assert.Equal(3, a.totBullet);
		Assert.True(b0.gameObject.activeSelf && !a.arrBallChar3[3].gameObject.activeSelf);
		Assert.Equal(b0.ballPost.position, b0.transform.position);

		float hp = foe.hp, backHp = back.hp;
		Throw(a);
		Assert.Same(foe, b0.stickEnemy);
		Assert.InRange(hp - foe.hp, Char3Cfg.instance.c3WpnDmg1[0] - 1, Char3Cfg.instance.c3WpnDmg1[0]);
		hp = foe.hp;
		EngineHost.RunSeconds(1f);
		Assert.Null(b0.stickEnemy);
		Assert.InRange(hp - foe.hp, Char3Cfg.instance.c3WpnDmg2[0] - 1, Char3Cfg.instance.c3WpnDmg2[0]);
		Assert.Equal(backHp, back.hp);
		EngineHost.RunSeconds(1f);
		Assert.True(b0.idle && b0.rotation);
		// thrown again at the demon still inside the blast: the blast is shown anew and hits again
		hp = foe.hp;
		Throw(a);
		Assert.Same(foe, b0.stickEnemy);
		EngineHost.RunSeconds(1f);
		int twice = Char3Cfg.instance.c3WpnDmg1[0] + Char3Cfg.instance.c3WpnDmg2[0];
		Assert.InRange(hp - foe.hp, twice - 2, twice);
		EngineHost.RunSeconds(1f);

		Throw(a);
		Throw(a);
		Assert.Equal(2, System.Array.FindAll(a.arrBallChar3.ToArray(), b => b.stickEnemy == foe).Length);
		Throw(a);
		Assert.Equal(0, a.ctrStick);
		Assert.All(a.arrBallChar3.GetRange(0, 3), b => Assert.Null(b.stickEnemy));
	}

	[Fact]
	public void SydnaPaysAmmoFromHerOwnTableAndHerLaserBlastShootsThreeWays()
	{
		HeroStage.NoGravity();
		GameObject hero = HeroStage.Build(3);
		Char3Attack a = hero.GetComponent<Char3Attack>();
		PowerUpManager.instance.AddPowerUp("Weapon1", "Weapon");
		int ammo = WeaponManager.instance.ammo;
		a.ShowClawSide();
		Assert.Equal(ammo - Char3Cfg.instance.c3SubNormWpnAmmo[1], WeaponManager.instance.ammo);

		PowerUpManager.instance.AddPowerUp("Weapon3", "Weapon");
		Random.InitState(7);
		a.arrBallChar3[0].Explode();
		BulletBehavior[] shots = System.Array.FindAll(Object.FindObjectsOfType<BulletBehavior>(), s => s.gameObject.activeSelf && s.GetComponent<BallChar3>() == null);
		Assert.Equal(3, shots.Length);
		System.Array.Sort(shots, (x, y) => x.angleMoveDeg.CompareTo(y.angleMoveDeg));
		for (int i = 0; i < 3; i++) Assert.InRange(shots[i].angleMoveDeg, 120f * i, 120f * i + 45f);
	}
}
