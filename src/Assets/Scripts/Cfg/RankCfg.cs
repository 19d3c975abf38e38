/*
 * Loads four rank bands of minimum and maximum values from the Config/Rank ini file into a
 * persistent singleton.
 */
using UnityEngine;

public class RankCfg : MonoBehaviour {

	#region Singleton
	public static RankCfg instance;
	#endregion

	public iniParser cfg;

	public int[] min = new int[5];
	public int[] max = new int[5];

	void Awake () {
		if (instance == null) { // First awake
			instance = this;

			cfg = new iniParser();
			cfg.load("Config/Rank");

			// load gamedata (.ini parser)
			for (int i = 0; i < 4; i++) {
				// Keys use an unpadded index such as 0Min; only slots 0 to 3 of the five are
				// filled, so slot 4 stays zero.
				min [i] = int.Parse(cfg.Get (i.ToString() + "Min"));
				max [i] = int.Parse(cfg.Get (i.ToString() + "Max"));
			}
			cfg.ClearAll();
			cfg = null;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
} // end of public class RankCfg : MonoBehaviour {
