/*
 * Holds a run's difficulty modifiers and chunk count in a singleton that survives scene loads.
 * Awake only registers the singleton and resets the chunk count. SetDifficulty then raises the
 * modifiers from GlobalCfg's questDifficulty, and AddBlight credits blights to the save data and
 * the achievement stats.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameCfg : MonoBehaviour {

	public static GameCfg instance;
	public iniParser cfg;

	public float addMinionDmg = 0.0f;
	public float addTalentCost = 0.0f;

	public float addBossDmg = 0.0f;
	public float addBossHp = 0.0f;
	public float addMinionHp = 0.0f;

	public float subEnergyWeapon = 0.0f;
	public float subDurPowUp = 0.0f;
	public float subPlayerHp = 0.0f;
	public float addTrapsDmg = 0.0f;
	public float percentHealingValue = 0.0f;
	public int decMaxHp = 0;
	public bool decComboTalent = false;
	public int assistLife;
	public bool assistMode = false;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);    
		}
		DontDestroyOnLoad (gameObject);
		totChunkPerLevel = 8;
	}

	/// <summary>
	/// Thresholds add up, and later ones overwrite earlier ones. At difficulty 12, addMinionDmg
	/// ends at 0.6 from step 11, subDurPowUp and subEnergyWeapon end at 0.55 from step 12, and the
	/// remaining fields keep their values from steps 2 to 10. Fields are only raised, never reset,
	/// so running a lower difficulty on the same instance keeps the earlier values. This needs
	/// GlobalCfg.instance, and RelicManager.instance from difficulty 18 up.
	/// </summary>
	public void SetDifficulty()
	{
			if (GlobalCfg.instance.questDifficulty >= 2) {
				addMinionDmg = 0.25f;
			}

			if (GlobalCfg.instance.questDifficulty >= 3) {
				addTalentCost = 0.1f;
			}

			if (GlobalCfg.instance.questDifficulty >= 4) {
				addBossDmg = 0.25f;
			}

			if (GlobalCfg.instance.questDifficulty >= 5) {
				totChunkPerLevel = 9;
			}

			if (GlobalCfg.instance.questDifficulty >= 6) {
				addMinionHp = 0.5f;
			}

			if (GlobalCfg.instance.questDifficulty >= 7) {
				subDurPowUp = 0.25f;
				subEnergyWeapon = 0.25f;
			}

			if (GlobalCfg.instance.questDifficulty >= 8) {
				addTrapsDmg = 0.5f;
			}

			if (GlobalCfg.instance.questDifficulty >= 9) {
				addBossHp = 0.5f;
			}

			if (GlobalCfg.instance.questDifficulty >= 10) {
				subPlayerHp = 0.2f;
			}

			if (GlobalCfg.instance.questDifficulty >= 11) {
				addMinionDmg = 0.6f;
			}

			if (GlobalCfg.instance.questDifficulty >= 12) {
				subDurPowUp = 0.55f;
				subEnergyWeapon = 0.55f;
			}

			if (GlobalCfg.instance.questDifficulty >= 13) {
				addTalentCost = 0.25f;
			}

			if (GlobalCfg.instance.questDifficulty >= 14) {
				addBossDmg = 0.6f;
			}

			if (GlobalCfg.instance.questDifficulty >= 15) {
				percentHealingValue = 0.5f;
			}

			if (GlobalCfg.instance.questDifficulty >= 16) {
				decMaxHp = 10;
			}

			if (GlobalCfg.instance.questDifficulty >= 17) {
				addMinionHp = 0.5f;
			}

			if (GlobalCfg.instance.questDifficulty >= 18) {
				RelicManager.instance.hellbreakCostLife = 0.01f;
			}

			if (GlobalCfg.instance.questDifficulty >= 19) {
				addTrapsDmg = 1.0f;
			}

			if (GlobalCfg.instance.questDifficulty >= 20) {
				addBossHp = 1.0f;
			}

			if (GlobalCfg.instance.questDifficulty >= 21) {
				subPlayerHp = 0.4f;
			}

			if (GlobalCfg.instance.questDifficulty >= 22) {
				addMinionDmg = 1.0f;
			}

			if (GlobalCfg.instance.questDifficulty >= 23) {
				addBossDmg = 1.0f;
			}
			if (GlobalCfg.instance.questDifficulty >= 24) {
				decComboTalent = true;
			}
	}

	/// <summary>
	/// Starts at 8 and is set to 8 again in Awake. SetDifficulty raises it to 9 from difficulty 5.
	/// </summary>
	public int totChunkPerLevel = 8;

	public void AddBlight (int value)
	{
		// Saving comes after the add, so the written data includes the new blights. The same value
		// is also reported to the blight collection stat.
		SaveDataGame.instance.AddBLight (value);
		AchievementCfg.instance.SubmitStats ("STA_BlightsCollect", value);
		if (SaveDataGame.instance != null) {
			SaveDataGame.instance.SaveGameData ();
		}
	}
}
