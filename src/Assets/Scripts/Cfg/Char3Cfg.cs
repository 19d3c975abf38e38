/*
 * Loads the third character's movement and weapon tuning from the Config/Char3 ini and keeps it in
 * a singleton that survives scene loads, which other code reads through Char3Cfg.instance. Awake
 * does all the work. The first instance to wake creates an iniParser, parses every key into the
 * public fields, then clears and drops the parser so only the numbers remain. Any later copy is
 * destroyed, so instance keeps pointing to the first one.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

public class Char3Cfg : MonoBehaviour
{
	public static Char3Cfg instance;
	public iniParser cfg;

	public int maxHp;
	public float speed;
	public float wallSlideSpeed;
	public float jumpStr;
	public float dblJumpStr;

	/// <summary>
	/// Slot 0 is filled from the Wpn0 keys, slot 1 from the Lght keys, slot 2 from the Fire keys
	/// and slot 3 from the Lsr keys. The other seven arrays use the same order, so one index picks
	/// the same weapon in all of them.
	/// </summary>
	public int[] c3WpnDmg1 = new int[4];
	public int[] c3WpnDmg2 = new int[4];
	public int[] c3WpnDmg3 = new int[4];
	public float[] c3WpnFiRate = new float[4];
	public int[] c3HlbrkDmg = new int[4];
	public int[] c3WpnAmmo = new int[4];
	public int[] c3SubNormWpnAmmo = new int[4];
	public int[] c3SubHlbrkWpnAmmo = new int[4];

	public int c3FireDpsDmg;
	public float c3FireDpsDur;
	public int c3LghtDmg;
	public int c3LsrDmg;

	void Awake()
	{
		// instance is set before any parsing. If a value fails int.Parse or float.Parse, the
		// exception ends Awake with instance already assigned and the fields after it left at
		// their defaults.
		if (instance == null){
			instance = this;
			cfg = new iniParser ();
			cfg.load ("Config/Char3");

			maxHp = int.Parse(cfg.Get("maxHp"));
			speed = float.Parse(cfg.Get ("speed"), CultureInfo.InvariantCulture);
			wallSlideSpeed = float.Parse(cfg.Get ("wallSlideSpeed"), CultureInfo.InvariantCulture);
			jumpStr = float.Parse(cfg.Get ("jumpStr"), CultureInfo.InvariantCulture);
			dblJumpStr = float.Parse(cfg.Get ("dblJumpStr"), CultureInfo.InvariantCulture);

			c3WpnAmmo [0] = int.Parse (cfg.Get ("c3Wpn0Ammo"));
			c3SubNormWpnAmmo [0] = int.Parse (cfg.Get ("c3SubNormWpn0Ammo"));
			c3SubHlbrkWpnAmmo [0] = int.Parse (cfg.Get ("c3SubHlbrkWpn0Ammo"));


			c3WpnDmg1[0] = int.Parse (cfg.Get ("c3Wpn0Dmg1"));
			c3WpnDmg2[0] = int.Parse (cfg.Get ("c3Wpn0Dmg2"));
			c3WpnDmg3[0] = int.Parse (cfg.Get ("c3Wpn0Dmg3"));
			c3HlbrkDmg[0] = int.Parse (cfg.Get ("c3Wpn0HlbrkDmg"));
			// Fire rates use the numbered keys 0 to 3 instead of the weapon names, but they land
			// in the same slots as the other arrays.
			c3WpnFiRate [0] = float.Parse (cfg.Get ("c3WpnFiRate0"), CultureInfo.InvariantCulture);
			c3WpnFiRate [1] = float.Parse (cfg.Get ("c3WpnFiRate1"), CultureInfo.InvariantCulture);
			c3WpnFiRate [2] = float.Parse (cfg.Get ("c3WpnFiRate2"), CultureInfo.InvariantCulture);
			c3WpnFiRate [3] = float.Parse (cfg.Get ("c3WpnFiRate3"), CultureInfo.InvariantCulture);

			c3WpnAmmo [1] = int.Parse (cfg.Get ("c3WpnLghtAmmo"));
			c3SubNormWpnAmmo [1] = int.Parse (cfg.Get ("c3SubNormWpnLghtAmmo"));
			c3SubHlbrkWpnAmmo [1] = int.Parse (cfg.Get ("c3SubHlbrkWpnLghtAmmo"));
			c3WpnDmg1[1] = int.Parse (cfg.Get ("c3WpnLghtDmg1"));
			c3WpnDmg2[1] = int.Parse (cfg.Get ("c3WpnLghtDmg2"));
			c3WpnDmg3[1] = int.Parse (cfg.Get ("c3WpnLghtDmg3"));
			c3HlbrkDmg[1] = int.Parse (cfg.Get ("c3WpnLghtHlbrkDmg"));
			c3LghtDmg = int.Parse (cfg.Get ("c3LghtDmg"));
	
			c3WpnAmmo [2] = int.Parse (cfg.Get ("c3WpnFireAmmo"));
			c3SubNormWpnAmmo [2] = int.Parse (cfg.Get ("c3SubNormWpnFireAmmo"));
			c3SubHlbrkWpnAmmo [2] = int.Parse (cfg.Get ("c3SubHlbrkWpnFireAmmo"));
			c3WpnDmg1[2] = int.Parse (cfg.Get ("c3WpnFireDmg1"));
			c3WpnDmg2[2] = int.Parse (cfg.Get ("c3WpnFireDmg2"));
			c3WpnDmg3[2] = int.Parse (cfg.Get ("c3WpnFireDmg3"));
			c3HlbrkDmg[2] = int.Parse (cfg.Get ("c3WpnFireHlbrkDmg"));
			c3FireDpsDmg = int.Parse (cfg.Get ("c3FireDpsDmg"));
			c3FireDpsDur = float.Parse (cfg.Get ("c3FireDpsDur"), CultureInfo.InvariantCulture);

			c3WpnAmmo [3] = int.Parse (cfg.Get ("c3WpnLsrAmmo"));
			c3SubNormWpnAmmo [3] = int.Parse (cfg.Get ("c3SubNormWpnLsrAmmo"));
			c3SubHlbrkWpnAmmo [3] = int.Parse (cfg.Get ("c3SubHlbrkWpnLsrAmmo"));
			c3WpnDmg1[3] = int.Parse (cfg.Get ("c3WpnLsrDmg1"));
			c3WpnDmg2[3] = int.Parse (cfg.Get ("c3WpnLsrDmg2"));
			c3WpnDmg3[3] = int.Parse (cfg.Get ("c3WpnLsrDmg3"));
			c3HlbrkDmg[3] = int.Parse (cfg.Get ("c3WpnLsrHlbrkDmg"));
			c3LsrDmg = int.Parse (cfg.Get ("c3LsrDmg"));
	
			cfg.ClearAll ();
			cfg = null;
		}
		else if (instance != this) {
			Destroy(gameObject);    
		}
		DontDestroyOnLoad(gameObject);	
	}
}
