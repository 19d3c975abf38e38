/*
 * Loads per-level reward tables from the Config/Level ini file into a persistent singleton and
 * applies those rewards to other managers. Awake fills arrays indexed by level number, then runs
 * any power-up or talent check requested before it finished. CheckRewardRelic and
 * CheckRewardTalent walk levels 2 up to the saved level from SaveDataGame and unlock relics or
 * append talents whose reward type matches. AddBlight forwards a value to the save data and saves
 * at once.
 */
using UnityEngine;
using DG.Tweening;

public class LevelCfg : MonoBehaviour {

	#region Singleton
	public static LevelCfg instance;
	#endregion

	public iniParser cfg;

	public int incExpNextLevel = 5;

	public string[] nameReward;
	public string[] typeReward;
	public string[] categoryReward;
	public int[] priceReward;
	public int maxLevel = 40;
	public int addLevel;

	public bool initialized = false;
	public bool callPowerUpCheck = false;
	public bool callTalentCheck = false;

	void Awake () {
		if (instance == null) { // First awake
			instance = this;

			cfg = new iniParser();
			cfg.load("Config/Level");
			// load gamedata (.ini parser)
			incExpNextLevel = int.Parse(cfg.Get("incExpNextLevel"));
			maxLevel = int.Parse(cfg.Get("maxLevel"));

			// Arrays get maxLevel+1 slots so a level number is its own index; slots 0 and 1 are
			// never filled, so rewards start at level 2.
			nameReward = new string[maxLevel+1];
			typeReward = new string[maxLevel+1];
			categoryReward = new string[maxLevel+1];
			priceReward = new int[maxLevel+1];
			for (int i = 2; i <= maxLevel; i++) {
				// Keys use a two-digit level prefix, so level 5 reads 05RewardName, 05RewardType,
				// 05CategoryReward and 05PriceReward; a non-numeric price makes int.Parse throw.
				nameReward[i] = cfg.Get (i.ToString("00") + "RewardName");
				typeReward[i] = cfg.Get (i.ToString("00") + "RewardType");
				categoryReward[i] = cfg.Get (i.ToString("00") + "CategoryReward");
				priceReward[i] = int.Parse (cfg.Get (i.ToString("00") + "PriceReward"));
			}

			initialized = true;
			cfg.ClearAll();
			cfg = null;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		// Runs a power-up or talent check that was requested while initialized was still false,
		// then clears the request.
		if (callPowerUpCheck) {
			CheckRewardPowerUp ();
			callPowerUpCheck = false;
		}
		if (callTalentCheck) {
			CheckRewardTalent ();
			callTalentCheck = false;
		}
	}
	public void CheckRewardRelic () {
		for (int i = 0; i < RelicCfg.instance.totRelic; i++) {
			for (int j = 2; j <= SaveDataGame.instance.GetLevelExp (); j++) {
				// Only ever sets availableRelic to true; a relic that is already available stays
				// so even if no level reward matches it.
				if (typeReward [j] == "Relic") {
					if (nameReward [j] == RelicCfg.instance.nameRelic [i]) {
						RelicCfg.instance.availableRelic [i] = true;
					} 
				}
			} // end of for (int j = 2; j <= SaveDataGame.instance.GetLevelExp(); j++) {
		} // end of for (int i = 0; i < RelicCfg.instance.totRelic; i++) {
	}
	public void CheckRewardPowerUp () {
		if (initialized) {
			PowerUpManager.instance.chanceWeapon1 = 25;
			PowerUpManager.instance.chanceWeapon2 = 25;
			PowerUpManager.instance.chanceWeapon3 = 25;
		} else {
			callPowerUpCheck = true;
		}
	} 
	public void CheckRewardTalent () {
		if (initialized && (SaveDataGame.instance != null)) {
			// Each matching level appends a new entry; nothing here clears arrTalent first.
			for (int j = 2; j <= SaveDataGame.instance.GetLevelExp(); j++) {
				if (typeReward [j] == "Talent") {	
					TalentManager.instance.arrTalent.Add (new TalentChild (nameReward [j], priceReward [j], categoryReward[j], TalentCfg.instance.gachaWorld [System.Array.IndexOf (TalentCfg.instance.nameTalent, nameReward [j])]));
					// Adjusts the talent just added to price plus floor(price times addTalentCost)
					// minus floor(price times discountTalent); with 100, 0.5 and 0.2 that gives
					// 100 + 50 - 20 = 130.
					TalentManager.instance.arrTalent[TalentManager.instance.arrTalent.Count-1].price +=  Mathf.FloorToInt(TalentManager.instance.arrTalent[TalentManager.instance.arrTalent.Count-1].price * GameCfg.instance.addTalentCost) - Mathf.FloorToInt(TalentManager.instance.arrTalent[TalentManager.instance.arrTalent.Count-1].price * RelicManager.instance.discountTalent);
				} // end of if (typeReward [j] == "Talent") {
			}// end of for (int j = 2; j <= SaveDataGame.instance.GetLevelExp(); j++) { 
		} else {
			// Defers the check when the tables aren't loaded or no save data exists; Awake runs it
			// only if this flag is already set when Awake reaches it.
			callTalentCheck = true;
		}
	}

	public void AddBlight (int valueBlight) {
		if (SaveDataGame.instance != null) {  
			SaveDataGame.instance.AddBLight (valueBlight);
			SaveDataGame.instance.SaveGameData ();
		}
	}
} // end of public class LevelCfg : MonoBehaviour {
