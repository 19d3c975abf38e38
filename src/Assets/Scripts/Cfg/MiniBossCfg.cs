/*
 * Reads mini-boss stats for six variants and two soul values from the Config/MiniBoss ini file
 * into a persistent singleton, then drops the parser; duplicate instances are destroyed.
 */
using UnityEngine;

public class MiniBossCfg : MonoBehaviour {

	#region Singleton
	public static MiniBossCfg instance;
	#endregion

	public iniParser cfg;

	public int[] hp;
	public float[] speed; 
	public int[] damage;
	public int[] damage2;
	public int miniSoul;
	public int largeSoul;

	void Awake () {
		if (instance == null) { // First awake
			instance = this;

			cfg = new iniParser();

			hp = new int[7];
			speed = new float[7];
			damage = new int[7];
			damage2 = new int[7];

			cfg.load("Config/MiniBoss");
			// load gamedata (.ini parser)
			for (int i = 0; i <= 6; i++) {
				// Slot 0 is skipped and stays zero, so variants are indexed 1 to 6 with keys such
				// as 01hp.
				if (i != 0) {
					hp [i] = int.Parse (cfg.Get (i.ToString("00") + "hp"));
					// Speed is parsed as an integer before being stored as a float, so a decimal
					// value in the file makes int.Parse throw.
					speed [i] = int.Parse (cfg.Get (i.ToString("00") + "speed"));
					damage [i] = int.Parse (cfg.Get (i.ToString("00") + "damage"));
					damage2 [i] = int.Parse (cfg.Get (i.ToString("00") + "damage2"));
				}
			}
			miniSoul = int.Parse(cfg.Get("miniSoul"));
			largeSoul = int.Parse (cfg.Get ("largeSoul"));
			cfg.ClearAll();
			cfg = null;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
} // end of public class MiniBossCfg : MonoBehaviour {
