/*
 * Loads four rank bands of minimum and maximum values for each of three worlds from the
 * Config/RankWorld ini file into a persistent singleton, then drops the parser.
 */
using UnityEngine;

public class RankWorldCfg : MonoBehaviour {

	#region Singleton
	public static RankWorldCfg instance;
	#endregion

	public iniParser cfg;

	public int[] minWorld1 = new int[5];
	public int[] maxWorld1 = new int[5];
	public int[] minWorld2 = new int[5];
	public int[] maxWorld2 = new int[5];
	public int[] minWorld3 = new int[5];
	public int[] maxWorld3 = new int[5];

	void Awake () {
		if (instance == null) { // First awake
			instance = this;

			cfg = new iniParser();
			cfg.load("Config/RankWorld");

			// load gamedata (.ini parser)
			for (int i = 0; i < 4; i++) {
				// Keys join an unpadded index to the field name, as in 0minWorld1; only slots 0 to
				// 3 of each five-slot array are filled, so slot 4 stays zero.
				minWorld1 [i] = int.Parse(cfg.Get (i.ToString() + "minWorld1"));
				maxWorld1 [i] = int.Parse(cfg.Get (i.ToString() + "maxWorld1"));
				minWorld2 [i] = int.Parse(cfg.Get (i.ToString() + "minWorld2"));
				maxWorld2 [i] = int.Parse(cfg.Get (i.ToString() + "maxWorld2"));
				minWorld3 [i] = int.Parse(cfg.Get (i.ToString() + "minWorld3"));
				maxWorld3 [i] = int.Parse(cfg.Get (i.ToString() + "maxWorld3"));
			}
			cfg.ClearAll();
			cfg = null;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
} // end of public class RankWorldCfg : MonoBehaviour {
