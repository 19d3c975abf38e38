/*
 * Loads per-enemy stats from Config/Enemy into a singleton that survives scene loads. Fifteen
 * numbered enemy types fill six parallel arrays indexed by type number. The two named types,
 * SoulCage and TormentedSoul, get their own fields instead. The first instance parses everything
 * and drops its parser, and duplicates are destroyed.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

public class EnemyCfg : MonoBehaviour
{
	public static EnemyCfg instance;
	public iniParser cfg;
	public int[] hp;
	public float[] speed;
	public int[] damage;
	public int[] score;
	public int[] miniSoul;
	public int[] largeSoul;


	public int SoulCageHp;
	public int SoulCageScore;
	public int SoulCageMiniSoul;
	public int SoulCageLargeSoul;

	public int TormentedSoulHp;
	public int TormentedSoulScore;
	public int TormentedSoulMiniSoul;
	public int TormentedSoulLargeSoul;

	void Awake()
	{
		if (instance == null) {
			instance = this;
			int totteEnemy = 15;

			cfg = new iniParser ();
			// The arrays are sized here rather than where they are declared, so they stay null
			// until the first instance wakes.
			hp = new int[totteEnemy];
			speed = new float[totteEnemy];
			damage = new int[totteEnemy];
			score = new int[totteEnemy];
			miniSoul = new int[totteEnemy];
			largeSoul = new int[totteEnemy];
			cfg.load ("Config/Enemy");
			for (int i = 0; i < totteEnemy; i++) {
				// Each key starts with the index as two digits: i = 7 reads 07hp and i = 12 reads
				// 12hp. The file must therefore hold every stat for 00 through 14.
				hp [i] = int.Parse (cfg.Get (i.ToString ("00") + "hp"));
				speed [i] = float.Parse (cfg.Get (i.ToString ("00") + "speed"), CultureInfo.InvariantCulture);
				damage [i] = int.Parse (cfg.Get (i.ToString ("00") + "damage"));
				score [i] = int.Parse (cfg.Get (i.ToString ("00") + "score"));
				miniSoul [i] = int.Parse(cfg.Get (i.ToString ("00") + "miniSoul"));
				largeSoul [i] = int.Parse(cfg.Get (i.ToString ("00") + "largeSoul"));
									}
		

			SoulCageHp = int.Parse(cfg.Get ("SoulCageHp"));
			SoulCageScore = int.Parse(cfg.Get ("SoulCageScore"));
			SoulCageMiniSoul = int.Parse(cfg.Get ("SoulCageMiniSoul"));
			SoulCageLargeSoul = int.Parse(cfg.Get ("SoulCageLargeSoul"));

			TormentedSoulHp = int.Parse(cfg.Get ("TormentedSoulHp"));
			TormentedSoulScore = int.Parse(cfg.Get ("TormentedSoulScore"));
			TormentedSoulMiniSoul = int.Parse(cfg.Get ("TormentedSoulMiniSoul"));
			TormentedSoulLargeSoul = int.Parse(cfg.Get ("TormentedSoulLargeSoul"));

			cfg.ClearAll ();
			cfg = null;
		} else if (instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}
}
