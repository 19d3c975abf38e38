/*
 * Reads eight tiers of timing values from Config/DeathRush into parallel arrays held by a
 * singleton that survives scene loads. The first instance parses them and drops its parser, and
 * later copies are destroyed.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

public class DeathRushCfg : MonoBehaviour
{
	public static DeathRushCfg instance;
	public iniParser cfg;

	public int[] startingTime = new int[8];
	public int[] ctrEnemySpawnBonus = new int[8];
	public float[] minionBonusTime = new float[8];
	public float[] miniBossBonusTime = new float[8];
	public float[] bossPhaseBonusTime = new float[8];



	void Awake()
	{
		if (instance == null){
			instance = this;
			cfg = new iniParser ();
			cfg.load ("Config/DeathRush");
	
			// Keys are numbered from 1, so slot i reads the key with suffix i + 1. For example,
			// startingTime[0] comes from startingTime1 and startingTime[7] from startingTime8.
			for (int i = 0; i < 8; i++) {
				int j = i + 1;
				startingTime[i] = int.Parse(cfg.Get ("startingTime" + j));
				ctrEnemySpawnBonus[i] = int.Parse(cfg.Get ("ctrEnemySpawnBonus" + j));
				minionBonusTime[i] = float.Parse(cfg.Get ("minionBonusTime" + j), CultureInfo.InvariantCulture);
				miniBossBonusTime[i] = float.Parse(cfg.Get ("miniBossBonusTime" + j), CultureInfo.InvariantCulture);
				bossPhaseBonusTime[i] = float.Parse(cfg.Get ("bossPhaseBonusTime" + j), CultureInfo.InvariantCulture);
			}
			cfg.ClearAll ();
			cfg = null;
		}
		else if (instance != this) {
			Destroy(gameObject);    
		}
		DontDestroyOnLoad(gameObject);	
	}

	public void loadCfg()
	{
		
	}
}
