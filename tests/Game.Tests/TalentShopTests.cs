using System.Linq;
using UnityEngine;
using Xunit;

public class TalentShopTests : EngineTest
{
	// the talent chunk of a stage: three statues with their boxes, the reroll box and the secret room's three statues
	static BoxCharUpgradeTalent[] Shop()
	{
		BoxCharUpgradeTalent[] boxes = new BoxCharUpgradeTalent[4];
		for (int i = 0; i < 3; i++)
		{
			GameObject statue = JobScene.Ui("Talent" + (i + 1));
			statue.tag = "ObjTalent";
			statue.transform.position = new Vector3(i * 4 - 4, 1, 0);
			GameObject secret = JobScene.Ui("TalentSecret" + (i + 1));
			secret.tag = "ObjTalentSecret";
			secret.transform.position = new Vector3(i * 4 - 4, 20, 0);
			boxes[i] = InGame.Box<BoxCharUpgradeTalent>(new Vector2(i * 4 - 4, 0), new Vector2(2, 2));
			boxes[i].name = "BoxUpgradeTalent" + (i + 1);
			boxes[i].idx = i;
			boxes[i].glowTalent = JobScene.Ui("Glow" + i);
		}
		boxes[3] = InGame.Box<BoxCharUpgradeTalent>(new Vector2(8, 0), new Vector2(2, 2));
		boxes[3].name = "ReRoll";
		boxes[3].reRoll = true;
		JobScene.Ui("BlightReRoll");
		foreach (GameObject hidden in new[] { LevelManager.instance.txtTalentName, LevelManager.instance.txtTalentDesc, UIManager.instance.uiUpgradeTalent, UIManager.instance.txtMoreSouls, UIManager.instance.framePressSkip })
			hidden.SetActive(false);
		foreach (BoxCharUpgradeTalent b in boxes) b.gameObject.SetActive(true);
		TalentManager.instance.InitTalent(true);  // the stage build's call once the chunks are placed
		return boxes;
	}

	static TalentChild Shown(int i) => TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[i]];

	[Fact]
	public void ShopShowsThreeTalentsAndThreeSecretOnesBuyingPaysSoulsAndAddsTheTalentRerollCostsBlight()
	{
		CharManager hero = InGame.Build(1, 2);
		hero.transform.position = new Vector3(20, 0, 0);
		BoxCharUpgradeTalent[] boxes = Shop();
		TalentManager shop = TalentManager.instance;
		Assert.Equal(3, shop.arrTalentShow.Distinct().Count());
		Assert.Equal(3, shop.arrTalentSecret.Distinct().Count());
		Assert.Empty(shop.arrTalentShow.Intersect(shop.arrTalentSecret));
		Assert.All(shop.arrTalentShow, i => Assert.True(shop.arrTalent[i].showing && shop.arrTalent[i].gachaWorld == 0));
		Assert.Equal(TalentCfg.instance.availableTalent.Count(a => a) + TalentCfg.instance.stackingTalent.Where((s, i) => TalentCfg.instance.availableTalent[i]).Sum(s => s - 1), shop.arrTalent.Count);

		// reroll: 2 blight, then 4; with too little blight nothing changes
		SaveDataGame.instance.AddBLight(3);
		hero.transform.position = new Vector3(8, 0, 0);
		EngineHost.Step(2);
		Assert.Equal("Reroll", LevelManager.instance.txtTalentName.GetComponent<UnityEngine.UI.Text>().text);
		Tap(KeyCode.K);
		Assert.Equal(1, SaveDataGame.instance.GetBlight());
		Assert.Equal(4, boxes[3].rerollPrice);
		Assert.Equal("4", UIManager.instance.txtRerollPrice.text);
		Assert.Equal(1, BayatGames.SaveGameFree.SaveGame.Load<SaveDataGame.GameData>("GameData").blight);
		Assert.Equal(3, shop.arrTalentShow.Distinct().Count());
		int[] rerolled = shop.arrTalentShow.ToArray();
		Tap(KeyCode.K);
		Assert.Equal(1, SaveDataGame.instance.GetBlight());
		Assert.Equal(rerolled, shop.arrTalentShow);

		// the second statue: its name, category and price; too few souls: refused; then bought
		TalentChild talent = Shown(1);
		hero.transform.position = new Vector3(0, 0, 0);
		EngineHost.Step(2);
		Assert.Equal(talent.talentName, LevelManager.instance.txtTalentName.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(talent.price.ToString(), LevelManager.instance.txtTalentPrice.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(talent.kategori, LevelManager.instance.txtCategoryTalent1.GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(UIManager.instance.txtMoreSouls.activeSelf);
		SoulManager.instance.SetSoul(talent.price - 1);
		Tap(KeyCode.K);
		Assert.Equal(talent.price - 1, SoulManager.instance.GetSoul());
		Assert.Empty(shop.arrTalentComponent);

		SoulManager.instance.SetSoul(talent.price + 10);
		Tap(KeyCode.K);
		Assert.Equal(10, SoulManager.instance.GetSoul());
		Assert.False(InGameManager.instance.controlEnable);
		Assert.Equal(1, shop.choosing);
		EngineHost.RunSeconds(1.6f);
		Assert.True(hero.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1Upgrade"));
		hero.CharUpgradeTalent();  // the upgrade animation's event
		EngineHost.Step(1);
		Component added = Assert.Single(shop.arrTalentComponent);
		Assert.Equal(talent.talentName + "Talent", added.GetType().Name);
		Assert.Equal(new[] { talent.talentName }, shop.arrTalentName);
		Assert.True(talent.isUsed);
		Assert.True(UIManager.instance.arrBuffTalent[0].activeSelf);
		Assert.Null(GameObject.Find("Talent2"));
		Assert.Null(GameObject.Find("BoxUpgradeTalent1"));
		Assert.False(GameObject.Find("ReRoll").GetComponent<BoxCollider2D>().enabled);
		EngineHost.RunSeconds(1.1f);
		Assert.True(InGameManager.instance.controlEnable);
		Assert.False(shop.upgrading);
	}

	static BoxCharUpgradeTalent SecretBox(string name, int idx, Vector2 pos, string shopObject = null)
	{
		BoxCharUpgradeTalent box = InGame.Box<BoxCharUpgradeTalent>(pos, new Vector2(2, 2));
		box.name = name;
		box.idx = idx;
		box.isSecret = true;
		box.glowTalent = JobScene.Ui("Glow" + name);
		if (shopObject != null)
		{
			box.isTalent = false;
			box.isSoul = idx == 3;
			box.isGreen = idx == 4;
			JobScene.Ui(shopObject).transform.position = pos;
		}
		box.gameObject.SetActive(true);
		return box;
	}

	// the hero walks onto a box and presses Action; the upgrade animation runs and calls its event
	static void Buy(CharManager hero, Vector2 at, bool bought = true)
	{
		hero.transform.position = new Vector3(50, 0, 0);
		EngineHost.Step(2);
		hero.transform.position = at;
		EngineHost.Step(2);
		Tap(KeyCode.K);
		if (!bought) return;
		EngineHost.RunSeconds(1.6f);
		hero.CharUpgradeTalent();
		EngineHost.RunSeconds(1.1f);
		Assert.True(InGameManager.instance.controlEnable);
	}

	[Fact]
	public void SecretRoomSellsASecretTalentAndTradesHpForSoulsAndSoulsForHp()
	{
		CharManager hero = InGame.Build(1, 3);
		hero.transform.position = new Vector3(50, 0, 0);
		Shop();
		hero.inSecretRoom = true;
		SecretBox("BoxUpgradeTalentSecret1", 0, new Vector2(-4, 20));
		SecretBox("BoxTradeSoul", 3, new Vector2(0, 24), "SoulSecretShop");
		SecretBox("BoxTradeGreen", 4, new Vector2(4, 24), "GreenSecretShop");
		TalentManager shop = TalentManager.instance;
		TalentChild secret = shop.arrTalent[shop.arrTalentSecret[0]];
		float full = HPManager.instance.GetFullHp();
		RelicManager.instance.hideTalent = true; // VeiledEye: a pick is revealed as it is bought

		SoulManager.instance.SetSoul(secret.price + 200);
		Buy(hero, new Vector2(-4, 20));
		Assert.Equal(secret.talentName, SceneKit.Term(UIManager.instance.titleTalentShow.transform));
		Assert.Equal(200, SoulManager.instance.GetSoul());
		Assert.Equal(secret.talentName + "Talent", Assert.Single(shop.arrTalentComponent).GetType().Name);
		Assert.Null(GameObject.Find("TalentSecret1"));
		Assert.NotNull(GameObject.Find("Talent1"));

		// hp for souls: needs more hp than its price (30)
		HPManager.instance.SetHp(30);
		Buy(hero, new Vector2(0, 24), false);
		Assert.Equal(30, HPManager.instance.GetHp());
		HPManager.instance.SetHp(full);
		Buy(hero, new Vector2(0, 24));
		Assert.Equal(full - GlobalCfg.instance.priceSoulbyHp, HPManager.instance.GetHp());
		Assert.Equal(200 + GlobalCfg.instance.bonusSoulSecret, SoulManager.instance.GetSoul());
		Assert.Null(GameObject.Find("BoxTradeSoul"));

		// souls for hp: 180 souls, 25 hp back (less the difficulty's heal cut)
		Buy(hero, new Vector2(4, 24));
		Assert.Equal(200 + GlobalCfg.instance.bonusSoulSecret - GlobalCfg.instance.priceHpbySoul, SoulManager.instance.GetSoul());
		Assert.Equal(full - GlobalCfg.instance.priceSoulbyHp + GlobalCfg.instance.restoreHPSecret * (1 - GameCfg.instance.percentHealingValue), HPManager.instance.GetHp(), 3);
		Assert.Null(GameObject.Find("GreenSecretShop"));
		Assert.Single(shop.arrTalentComponent);
	}

	[Fact]
	public void CategoryCombosBuffAtTheirCountsAndLevelRewardTalentsJoinTheShopAsTheirOwnRow()
	{
		CharManager hero = InGame.Build(1, 2);
		TalentManager shop = TalentManager.instance;
		CharStatsManager stats = CharStatsManager.instance;
		float full = HPManager.instance.GetFullHp();
		shop.CheckTalentBuff("Vigor");
		Assert.Equal(full, HPManager.instance.GetFullHp());
		Assert.False(UIManager.instance.arrComboTalent[0].activeSelf);
		shop.CheckTalentBuff("Vigor");
		Assert.Equal(full + 25, HPManager.instance.GetFullHp());
		Assert.Equal(full + 25, HPManager.instance.GetHp());
		Assert.True(UIManager.instance.arrComboTalent[0].activeSelf);
		for (int i = 0; i < 4; i++) shop.CheckTalentBuff("Durability");
		Assert.Equal(0.25f, stats.buffTalentAddDef, 4);
		Assert.Equal(2, stats.arrComboTalent[1]);
		Assert.True(UIManager.instance.arrComboTalent[1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Durability"));
		for (int i = 0; i < 3; i++) shop.CheckTalentBuff("Ability");
		Assert.Equal(0.5f, stats.revivePercent2);
		GameCfg.instance.decComboTalent = true;  // the harder quest difficulties halve the combos
		shop.CheckTalentBuff("Assault");
		shop.CheckTalentBuff("Assault");
		Assert.Equal(0.05f, stats.buffTalentAddDmg, 4);
		Assert.Equal(4, stats.totTalentCombo);

		// account level 11: levels 7 and 11 gave Bruteheart and Combustion; each keeps its own row's gacha world
		// (the data here marks Combustion, row 8, as a world-2 gacha talent)
		SaveDataGame.instance.SetLevelExp(11);
		TalentCfg.instance.gachaWorld[7] = 2;
		Shop();
		TalentChild brute = shop.arrTalent.Single(t => t.talentName == "Bruteheart");
		TalentChild combustion = shop.arrTalent.Single(t => t.talentName == "Combustion");
		Assert.Equal(0, brute.gachaWorld);
		Assert.Equal(2, combustion.gachaWorld);
		Assert.Equal(208, brute.price);
		Assert.Equal("Assault", brute.kategori);
		Assert.DoesNotContain(shop.arrTalentShow, i => shop.arrTalent[i] == combustion);
	}
}
