using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Shake = Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake;

public class PropsCameraTests : EngineTest
{
	static GameObject[] Active(string prefix) { return Array.ConvertAll(Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith(prefix)), t => t.gameObject); }

	// falls (with gravity) until the stomp starts, at most 40 frames
	static bool FallUntilHellbreak()
	{
		for (int i = 0; i < 40 && !CharManager.instance.hellbreak.isHellbreak; i++) EngineHost.Step(1);
		return CharManager.instance.hellbreak.isHellbreak;
	}

	[Fact]
	public void AStompWithTheLightningWeaponChainsToAtMostSixLivingDemonsInReach()
	{
		Enemy foe = null, corpse = null, far = null;
		List<Enemy> near = new List<Enemy>();
		GameObject hero = HeroStage.Build(1, () =>
		{
			foe = HeroStage.Enemy(new Vector2(0f, 2.5f), 0);
			corpse = HeroStage.Enemy(new Vector2(-2f, 2.5f), 9);
			for (int i = 0; i < 7; i++) near.Add(HeroStage.Enemy(new Vector2(2f + i % 4, 1.5f + 2f * (i / 4)), 9));
			far = HeroStage.Enemy(new Vector2(9f, 2.5f), 9);
		});
		// the ChainLightning prefab (and the copies LevelManager preloaded) holds ChainLightningChar
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true))
			if (t.name.StartsWith("ChainLightning")) t.gameObject.AddComponent<ChainLightningChar>();
		corpse.hp = 0f;
		float hp = near[0].hp, farHp = far.hp;
		PowerUpManager.instance.AddPowerUp("Weapon1", "Weapon");
		hero.transform.position = HeroStage.At(0f, 4f);
		Assert.True(FallUntilHellbreak());
		float y = foe.transform.position.y;
		hero.GetComponent<CharHellbreak>().OnHellbreakStop();
		EngineHost.Step(10);

		ChainLightningChar[] bolts = UnityEngine.Object.FindObjectsOfType<ChainLightningChar>();
		Assert.Equal(6, bolts.Length);
		for (int i = 0; i < 6; i++) Assert.Equal(hp - Char1Cfg.instance.c1LghtDmg, near[i].hp);
		Assert.Equal(hp, near[6].hp);
		Assert.Equal(farHp, far.hp);
		Assert.Equal(0f, corpse.hp);
		Assert.All(bolts, b => Assert.Equal(0f, b.transform.position.y - y, 3));

		foreach (ChainLightningChar b in bolts) b.SendMessage("EndAnimation");
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ChainLightningChar>());
	}

	[Fact]
	public void JumpsZoomToTheFeelLevelsByTheDynamicZoomOptionAndShakesFollowTheShakeOption()
	{
		GameObject hero = HeroStage.Build();
		Camera cam = MainCamera.instance.myCam;
		float size = cam.orthographicSize;
		EngineHost.Press(KeyCode.Space);
		EngineHost.RunSeconds(FeelCfg.instance.speedZoomJump + 0.05f);
		EngineHost.Release(KeyCode.Space);
		Assert.Equal(size * FeelCfg.instance.zoomLvlJump, cam.orthographicSize, 3);
		for (int i = 0; i < 200 && !CharManager.instance.platform.isOnFloor; i++) EngineHost.Step(1);
		EngineHost.RunSeconds(FeelCfg.instance.speedZoomIdle + 0.05f);
		Assert.Equal(size * FeelCfg.instance.zoomLvlIdle, cam.orthographicSize, 3);

		SaveDataGame.instance.optionData.dynamicZoom = -2;
		MainCamera.instance.SetDynamicZoom();
		Tap(KeyCode.Space);
		EngineHost.RunSeconds(FeelCfg.instance.speedZoomJump);
		Assert.Equal(size * (FeelCfg.instance.initZoomLvlIdle + 0.05f), cam.orthographicSize, 3);

		CharMelee melee = hero.GetComponent<CharMelee>();
		List<string> shaken = Shake.Instance.ShakenPresets;
		shaken.Clear();
		melee.ShowClawSide();
		SaveDataGame.instance.optionData.shake = -1;
		melee.ShowClawSide();
		SaveDataGame.instance.optionData.shake = -2;
		melee.ShowClawSide();
		Assert.Equal(new[] { "ClawShake", "ClawShakeL" }, shaken);

		foreach (int fx in new[] { 2, 4, 0 })
		{
			SaveDataGame.instance.optionData.screnEffects = fx;
			MainCamera.instance.SetScrenEffects();
			Assert.Equal(fx == 2, cam.GetComponent<CameraFilterPack_TV_ARCADE>().enabled);
			Assert.Equal(fx == 4, cam.GetComponent<CameraFilterPack_Drawing_Toon>().enabled);
			Assert.False(cam.GetComponent<ScanlinesEffect>().enabled);
		}
	}

	// a portal of a chunk: six glyphs, its active look and spark; tag PortalWorld (in the stage) or PortalBack (in the secret room)
	static PortalWorld Portal(string tag, Vector2 at, bool isIn)
	{
		GameObject go = HeroStage.Go(tag);
		go.tag = tag;
		go.transform.position = HeroStage.At(at.x, at.y);
		PortalWorld p = go.AddComponent<PortalWorld>();
		p.isActive = true;
		p.isIn = isIn;
		for (int i = 0; i < 6; i++) p.arrGlyph.Add(HeroStage.Go("Glyph" + i, typeof(SpriteRenderer)));
		p.portalActive = HeroStage.Go("PortalActive");
		p.portalSpark = HeroStage.Go("PortalSpark");
		p.portalSpark.SetActive(false);
		PortalGlow glow = HeroStage.Go("Glow").AddComponent<PortalGlow>();
		glow.transform.SetParent(go.transform, false);
		glow.portalMask = glow.gameObject.AddComponent<SpriteMask>();
		glow.spr1 = new Sprite(); glow.spr2 = new Sprite(); glow.spr3 = new Sprite(); glow.spr4 = new Sprite();
		return p;
	}

	// Action on the floor near a portal, then the teleport animation's FinishTeleIn and FinishTeleOut events
	static void Trip(CharPortal cp, bool expectStart)
	{
		EngineHost.Press(KeyCode.K);
		EngineHost.Step(1);
		EngineHost.Release(KeyCode.K);
		EngineHost.Step(1);
		Assert.Equal(expectStart, !InGameManager.instance.controlEnable);
		if (!expectStart) return;
		EngineHost.RunSeconds(1.2f);
		Assert.Equal("Char1TeleIn", CharManager.instance.animator.currentState);
		cp.FinishTeleIn();
		cp.FinishTeleOut();
		EngineHost.Step(2);
	}

	[Fact]
	public void ActionAtAnActivePortalTakesTheHeroIntoTheShopAndBackWithItsMusicOnce()
	{
		HeroStage.NoGravity();
		PortalWorld door = null, other = null, back = null;
		GameObject hero = HeroStage.Build(1, () =>
		{
			door = Portal("PortalWorld", new Vector2(2f, 0f), false);
			other = Portal("PortalWorld", new Vector2(-6f, 0f), false);
			back = Portal("PortalBack", new Vector2(0f, 39f), true);
			HeroStage.Block(-5f, 35f, 5f, 40f); // the secret room's floor
			InGameManager.instance.blackScene1 = HeroStage.Go("BlackScene1");
			InGameManager.instance.blackScene2 = HeroStage.Go("BlackScene2");
			UIManager.instance.framePressSkip = HeroStage.Go("FramePressSkip");
		});
		CharPortal cp = hero.AddComponent<CharPortal>();
		typeof(LevelManager).GetMethod("GeneratePortal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(LevelManager.instance, null);
		Assert.Equal(new[] { door.gameObject, other.gameObject, back.gameObject }, LevelManager.instance.arrPortalObject);
		Assert.False(other.gameObject.activeSelf);
		GameManager.instance.shopStage = GameManager.instance.stage;
		EngineHost.Step(2);
		Assert.True(UIManager.instance.frameHoldPortal.activeSelf);
		PortalGlow glow = door.GetComponentInChildren<PortalGlow>();
		glow.Frame3(); // the glow animation's events
		Assert.Same(glow.spr3, glow.portalMask.sprite);

		Trip(cp, true);
		Assert.True(CharManager.instance.inSecretRoom);
		Assert.Equal(back.transform.position.y + 1f, hero.transform.position.y, 3);
		Assert.False(door.isActive);
		Assert.False(back.isIn);
		Assert.True(door.portalSpark.activeSelf);
		Assert.Equal("event:/BGM/Shop", FMODMusicScript.instance.audioevent.State.path);
		Assert.True(InGameManager.instance.controlEnable);

		Trip(cp, true);
		Assert.False(CharManager.instance.inSecretRoom);
		Assert.Equal(door.transform.position.x, hero.transform.position.x, 3);
		Assert.False(door.portalActive.activeSelf);
		Assert.Equal("event:/BGM/World " + GameManager.instance.world, FMODMusicScript.instance.audioevent.State.path);

		hero.transform.position = HeroStage.At(0f, 0f); // on the floor beside the spent portal
		Trip(cp, false);
		Assert.False(CharManager.instance.inSecretRoom);
		Assert.False(UIManager.instance.frameHoldPortal.activeSelf);
	}

	// the scene's drone: Companion and CompanionMove1 on it, its sprite child animated, with Companion1 for the Shoot events
	static Companion Drone()
	{
		GameObject go = new GameObject("Companion1");
		go.SetActive(false);
		go.AddComponent<DurationObj>();
		Companion c = go.AddComponent<Companion>();
		c.mySprite = HeroStage.Go("Sprite", typeof(SpriteRenderer), typeof(Animator), typeof(Companion1));
		c.mySprite.transform.SetParent(go.transform, false);
		c.myAnimator = c.mySprite.GetComponent<Animator>();
		go.AddComponent<CompanionMove1>();
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void WithTheIncubusEggTheDroneFollowsTheHeroAndShootsADemonInRange()
	{
		HeroStage.NoGravity();
		Companion drone = null;
		Enemy far = null, foe = null;
		GameObject hero = HeroStage.Build(1, () =>
		{
			RelicManager.instance.AddRelic("RelicIncubusEgg");
			far = HeroStage.Enemy(new Vector2(-9f, 1f), 9);
			foe = HeroStage.Enemy(new Vector2(5f, 2f), 9);
			drone = Drone();
		});
		Assert.True(drone != null);
		Vector3 h = hero.transform.position;
		Assert.InRange(drone.transform.position.x - h.x, -1.5f, 1.5f);
		Assert.InRange(drone.transform.position.y - h.y, 1f, 2f);
		hero.transform.position = HeroStage.At(-1f, 0f);
		EngineHost.RunSeconds(1.9f);
		Assert.Null(drone.target);
		Assert.InRange(drone.transform.position.x - hero.transform.position.x, -1.5f, 1.5f);
		Assert.InRange(drone.transform.position.y - hero.transform.position.y, 1f, 2f);

		EngineHost.RunSeconds(2.5f);
		Assert.Same(foe, drone.target);
		for (int i = 0; i < 120 && !drone.isAttacking; i++) EngineHost.Step(1);
		Assert.Equal("Shoot", drone.myAnimator.currentState);
		float hp = foe.hp, farHp = far.hp;
		drone.mySprite.GetComponent<Companion1>().Shoot();
		EngineHost.RunSeconds(0.5f);
		Assert.InRange(hp - foe.hp, drone.damage - 1, drone.damage);
		Assert.Equal(farHp, far.hp);
		drone.mySprite.GetComponent<Companion1>().ShootEnd();
		Assert.False(drone.isAttacking || drone.isChasingEnemy);
		Assert.Equal("Idle", drone.myAnimator.currentState);
	}

	[Fact]
	public void WithoutTheRelicTheDroneIsGone()
	{
		Companion drone = null;
		HeroStage.Build(1, () => drone = Drone());
		Assert.True(drone == null);
	}

	// one claw of Arok (the ShowClawSide event), its hit, then the claw's EndAnimation
	static void Claw(CharMelee melee)
	{
		melee.ShowClawSide();
		EngineHost.Step(12);
		foreach (ClawSide c in HeroStage.Claws()) c.SendMessage("EndAnimation");
		EngineHost.Step(2);
	}

	static int Souls() { return Active("SoulFragment(").Length; }

	[Fact]
	public void ClawedCagesOpenAndPayTheirSoulsAndTormentedSoulsDie()
	{
		HeroStage.NoGravity();
		Enemy cage = null, soul = null;
		GameObject hero = HeroStage.Build(1, () =>
		{
			cage = HeroStage.Enemy(new Vector2(1.5f, 0.8f), 0, e => { e.unDestroyable = true; e.gameObject.AddComponent<SoulCage>().soulFragments = HeroStage.Go("CageSouls"); });
			soul = HeroStage.Enemy(new Vector2(1.5f, 0.8f), 0, e => { e.unDestroyable = true; e.gameObject.AddComponent<TormentedSoul>(); });
		});
		LevelManager.instance.partSoulCage = HeroStage.Go("PartSoulCage");
		LevelManager.instance.partSoulCage.SetActive(false);
		SoulCage sc = cage.GetComponent<SoulCage>();
		Assert.Equal(EnemyCfg.instance.SoulCageHp, cage.hp);
		Assert.Equal(EnemyCfg.instance.TormentedSoulHp, soul.hp);
		GameObject inside = sc.soulFragments;

		for (int i = 0; i < 10 && cage.hp > 28f; i++) Claw(hero.GetComponent<CharMelee>());
		Assert.Equal(1, sc.phase);
		Assert.True(inside == null);
		Assert.True(cage.isSoulReleased);
		Assert.Equal("Anim1", cage.animator.currentState);
		Assert.True(LevelManager.instance.partSoulCage.activeSelf);
		Assert.Equal(EnemyCfg.instance.SoulCageMiniSoul + EnemyCfg.instance.SoulCageLargeSoul, Souls());

		for (int i = 0; i < 10 && soul.hp > 0f; i++) Claw(hero.GetComponent<CharMelee>());
		Assert.Equal(0, sc.phase);
		Assert.Equal("Anim0", cage.animator.currentState);
		Assert.Equal(0, soul.GetComponent<TormentedSoul>().phase);
		Assert.Equal("Dead", soul.animator.currentState);
		Assert.True(soul.isSoulReleased);
		Assert.Equal(EnemyCfg.instance.SoulCageMiniSoul + EnemyCfg.instance.SoulCageLargeSoul + EnemyCfg.instance.TormentedSoulMiniSoul + EnemyCfg.instance.TormentedSoulLargeSoul, Souls());
	}

	[Fact]
	public void ClawedBreakablesPlaceTheirDebrisAndTheScaleTiltsUnderTheHero()
	{
		HeroStage.NoGravity();
		Enemy door = null, root = null;
		Action<Enemy> breakable = e => { e.isBreakableObject = true; e.hp = 20f; e.gameObject.AddComponent<_2dxFX_ColorRGB>(); e.gameObject.AddComponent<BreakableObject>(); };
		GameObject hero = HeroStage.Build(1, () =>
		{
			door = HeroStage.Enemy(new Vector2(1.5f, 0.8f), 0, e => { breakable(e); e.GetComponent<BreakableObject>().partType = "Door"; });
			root = HeroStage.Enemy(new Vector2(1.5f, 1.2f), 0, e => { breakable(e); e.GetComponent<BreakableObject>().partType = "Root"; });
		});
		LevelManager.instance.partDoorDest = HeroStage.Go("PartDoorDest");
		LevelManager.instance.partDoorDest.SetActive(false);
		Vector3 at = door.transform.position;
		_2dxFX_ColorRGB fx = door.GetComponent<_2dxFX_ColorRGB>();
		Assert.False(fx.enabled);
		bool flashed = false;
		for (int i = 0; i < 200; i++) { EngineHost.Step(1); flashed |= fx.enabled && fx._ColorR == 0.1f; }
		Assert.True(flashed);

		for (int i = 0; i < 4 && door != null; i++) Claw(hero.GetComponent<CharMelee>());
		Assert.True(door == null && root == null);
		Assert.True(LevelManager.instance.partDoorDest.activeSelf);
		Assert.Equal(at.x, LevelManager.instance.partDoorDest.transform.position.x, 3);

		// the scale: two pans and their gears; the hero stands on the left pan's trigger
		Timbangan scale = HeroStage.Go("Timbangan").AddComponent<Timbangan>();
		scale.timbanganKiri = HeroStage.Go("Kiri");
		scale.timbanganKanan = HeroStage.Go("Kanan");
		scale.gearKiri = HeroStage.Go("GearKiri");
		scale.gearKanan = HeroStage.Go("GearKanan");
		scale.timbanganKiri.transform.position = HeroStage.At(0f, 0f);
		scale.timbanganKanan.transform.position = HeroStage.At(5f, 0f);
		GameObject pan = HeroStage.Go("ColKiri");
		pan.transform.position = HeroStage.At(0f, 0.5f);
		BoxCollider2D box = pan.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(2f, 1f);
		TimbanganColider left = pan.AddComponent<TimbanganColider>();
		left.isLeft = true;
		EngineHost.Step(6);
		Assert.True(left.isLeftActive);
		Assert.True(scale.timbanganKiri.transform.position.y < -0.1f);
		Assert.True(scale.timbanganKanan.transform.position.y > 0.1f);
		Assert.True(scale.gearKiri.transform.eulerAngles.z > 0f);
		EngineHost.RunSeconds(3f);
		Assert.False(left.isLeftActive);
		Assert.InRange(scale.timbanganKanan.transform.position.y, 2.3f, 2.36f);

		hero.transform.position = HeroStage.At(-8f, 0f);
		EngineHost.RunSeconds(3f);
		Assert.Equal(0f, scale.timbanganKiri.transform.position.y, 3);
		Assert.Equal(0f, scale.timbanganKanan.transform.position.y, 3);
	}

	[Fact]
	public void APlatformCarriesTheHeroAndDecorationsFreezeDuringTimeStop()
	{
		HeroStage.NoGravity();
		AccAnim acc = null;
		ChainTormentedSoul chain = null;
		StageEffect dust = null;
		GameObject hero = HeroStage.Build(1, () =>
		{
			acc = HeroStage.Go("Torch", typeof(Animator), typeof(AccAnim)).GetComponent<AccAnim>();
			chain = HeroStage.Go("Chain", typeof(DG.Tweening.DOTweenAnimation), typeof(ChainTormentedSoul)).GetComponent<ChainTormentedSoul>();
			GameObject fx = new GameObject("StageEffect");
			fx.SetActive(false);
			dust = fx.AddComponent<StageEffect>();
			dust.partDebu1 = HeroStage.Go("Debu1", typeof(ParticleSystem));
			dust.partDebu2 = HeroStage.Go("Debu2", typeof(ParticleSystem));
			dust.partAsap = HeroStage.Go("Asap", typeof(ParticleSystem));
			foreach (GameObject p in new[] { dust.partDebu1, dust.partDebu2, dust.partAsap }) p.GetComponent<ParticleSystem>().Play();
			fx.SetActive(true);
			MainCamera.instance.gameObject.AddComponent<CameraFilterPack_Colors_Adjust_ColorRGB>();
			MainCamera.instance.gameObject.AddComponent<CameraFilterPack_Vision_Aura>();
		});
		Transform parent0 = hero.transform.parent;

		// a platform moving 4 units right at speed 2, back and forth
		GameObject plat = HeroStage.Go("MovingPlatform");
		plat.transform.position = HeroStage.At(0f, 0.3f);
		BoxCollider2D box = plat.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(2f, 0.6f);
		MovingPlatform mp = plat.AddComponent<MovingPlatform>();
		mp.speed = 2;
		mp.target = HeroStage.Go("Target");
		mp.target.transform.position = HeroStage.At(4f, 0.3f);
		EngineHost.RunSeconds(1f);
		Assert.Same(plat.transform, hero.transform.parent);
		Assert.Equal(plat.transform.position.x, hero.transform.position.x, 2);
		Assert.True(hero.transform.position.x > HeroStage.At(1.5f, 0f).x);
		hero.transform.position = HeroStage.At(-8f, 0f);
		EngineHost.Step(3);
		Assert.Same(parent0, hero.transform.parent);

		// the Chrono power-up stops time: decorations, chains and dust freeze until it ends
		Assert.Equal(1f, acc.myAnim.speed);
		PowerUpManager.instance.AddPowerUp("Speed", "Item");
		EngineHost.Step(3);
		Assert.Equal(0f, acc.myAnim.speed);
		Assert.True(chain.GetComponent<DG.Tweening.DOTweenAnimation>().paused);
		Assert.True(dust.partAsap.GetComponent<ParticleSystem>().isPaused && dust.partDebu1.GetComponent<ParticleSystem>().isPaused);
		EngineHost.RunSeconds(10f);
		Assert.False(TimeScaleManager.instance.pauseAnimAcc);
		Assert.Equal(1f, acc.myAnim.speed);
		Assert.False(chain.GetComponent<DG.Tweening.DOTweenAnimation>().paused);
		Assert.True(dust.partAsap.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(CamObject.instance.transform.position.y, dust.partDebu2.transform.position.y, 3);
	}
}
