/*
 * Loads the fourth character's movement and weapon tuning from Config/Char4 into a singleton,
 * Char4Cfg.instance, that survives scene loads. The first component to wake parses every key and
 * then discards its iniParser, and later copies destroy their GameObject. The layout matches
 * Char3Cfg: slots 0 to 3 of each weapon array come from the Wpn0, Lght, Fire and Lsr keys. This
 * class reads no fire rates.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

public class Char4Cfg : MonoBehaviour
{
	public static Char4Cfg instance;
	public iniParser cfg;

	public int maxHp;
	public float speed;
	public float wallSlideSpeed;
	public float jumpStr;
	public float dblJumpStr;

	public int[] c4WpnDmg1 = new int[4];
	public int[] c4WpnDmg2 = new int[4];
	public int[] c4WpnDmg3 = new int[4];
	public int[] c4HlbrkDmg = new int[4];
	public int[] c4WpnAmmo = new int[4];
	public int[] c4SubNormWpnAmmo = new int[4];
	public int[] c4SubHlbrkWpnAmmo = new int[4];
	public int c4FireDpsDmg;
	public float c4FireDpsDur;
	public int c4LghtDmg;
	public int c4LsrDmg;


	void Awake()
	{
		if (instance == null){
			instance = this;
			cfg = new iniParser ();
			cfg.load ("Config/Char4");

			maxHp = int.Parse(cfg.Get("maxHp"));
			// Floats parse with CultureInfo.InvariantCulture, so a value written as 2.5 reads as
			// 2.5 even where the system locale uses a decimal comma. The int.Parse calls use the
			// current culture.
			speed = float.Parse(cfg.Get ("speed"), CultureInfo.InvariantCulture);
			wallSlideSpeed = float.Parse(cfg.Get ("wallSlideSpeed"), CultureInfo.InvariantCulture);
			jumpStr = float.Parse(cfg.Get ("jumpStr"), CultureInfo.InvariantCulture);
			dblJumpStr = float.Parse(cfg.Get ("dblJumpStr"), CultureInfo.InvariantCulture);

			c4WpnAmmo [0] = int.Parse (cfg.Get ("c4Wpn0Ammo"));
			c4SubNormWpnAmmo [0] = int.Parse (cfg.Get ("c4SubNormWpn0Ammo"));
			c4SubHlbrkWpnAmmo [0] = int.Parse (cfg.Get ("c4SubHlbrkWpn0Ammo"));

			c4WpnDmg1[0] = int.Parse (cfg.Get ("c4Wpn0Dmg1"));
			c4WpnDmg2[0] = int.Parse (cfg.Get ("c4Wpn0Dmg2"));
			c4WpnDmg3[0] = int.Parse (cfg.Get ("c4Wpn0Dmg3"));
			c4HlbrkDmg[0] = int.Parse (cfg.Get ("c4Wpn0HlbrkDmg"));


			c4WpnAmmo [1] = int.Parse (cfg.Get ("c4WpnLghtAmmo"));
			c4SubNormWpnAmmo [1] = int.Parse (cfg.Get ("c4SubNormWpnLghtAmmo"));
			c4SubHlbrkWpnAmmo [1] = int.Parse (cfg.Get ("c4SubHlbrkWpnLghtAmmo"));
			c4WpnDmg1[1] = int.Parse (cfg.Get ("c4WpnLghtDmg1"));
			c4WpnDmg2[1] = int.Parse (cfg.Get ("c4WpnLghtDmg2"));
			c4WpnDmg3[1] = int.Parse (cfg.Get ("c4WpnLghtDmg3"));
			c4HlbrkDmg[1] = int.Parse (cfg.Get ("c4WpnLghtHlbrkDmg"));
			c4LghtDmg = int.Parse (cfg.Get ("c4LghtDmg"));


			c4WpnAmmo [2] = int.Parse (cfg.Get ("c4WpnFireAmmo"));
			c4SubNormWpnAmmo [2] = int.Parse (cfg.Get ("c4SubNormWpnFireAmmo"));
			c4SubHlbrkWpnAmmo [2] = int.Parse (cfg.Get ("c4SubHlbrkWpnFireAmmo"));

			c4WpnDmg1[2] = int.Parse (cfg.Get ("c4WpnFireDmg1"));
			c4WpnDmg2[2] = int.Parse (cfg.Get ("c4WpnFireDmg2"));
			c4WpnDmg3[2] = int.Parse (cfg.Get ("c4WpnFireDmg3"));
			c4HlbrkDmg[2] = int.Parse (cfg.Get ("c4WpnFireHlbrkDmg"));
			c4FireDpsDmg = int.Parse (cfg.Get ("c4FireDpsDmg"));
			c4FireDpsDur = float.Parse (cfg.Get ("c4FireDpsDur"), CultureInfo.InvariantCulture);

			c4WpnAmmo [3] = int.Parse (cfg.Get ("c4WpnLsrAmmo"));
			c4SubNormWpnAmmo [3] = int.Parse (cfg.Get ("c4SubNormWpnLsrAmmo"));
			c4SubHlbrkWpnAmmo [3] = int.Parse (cfg.Get ("c4SubHlbrkWpnLsrAmmo"));

			c4WpnDmg1[3] = int.Parse (cfg.Get ("c4WpnLsrDmg1"));
			c4WpnDmg2[3] = int.Parse (cfg.Get ("c4WpnLsrDmg2"));
			c4WpnDmg3[3] = int.Parse (cfg.Get ("c4WpnLsrDmg3"));
			c4HlbrkDmg[3] = int.Parse (cfg.Get ("c4WpnLsrHlbrkDmg"));
			c4LsrDmg = int.Parse (cfg.Get ("c4LsrDmg"));
			cfg.ClearAll ();
			cfg = null;
		}
		else if (instance != this) {
			Destroy(gameObject);    
		}
		// This also runs for a duplicate. Destroy takes effect at the end of the frame, so the
		// call does not keep the duplicate alive. For the kept instance it stops the object from
		// being unloaded with its scene.
		DontDestroyOnLoad(gameObject);	
	}
}
