/*
 * Keeps one persistent instance of hero 1's settings, read once from the Config/Char1 resource:
 * base hp, movement and jump values, and per-weapon ammo and damage. The four-slot arrays are
 * indexed by weapon: slot 0 from the "Wpn0" keys, 1 from "Lght", 2 from "Fire" and 3 from "Lsr".
 * Each weapon also has its own extra values. After parsing, the parser is cleared and released. A
 * second copy destroys its own GameObject.
 */
using System.Globalization;
using UnityEngine;

public class Char1Cfg : MonoBehaviour
{
    public static Char1Cfg instance;
    public iniParser cfg;

    //Basic
    public int maxHp;

    public float speed;
    public float wallSlideSpeed;
    public float jumpStr;
    public float dblJumpStr;
    
    //Weapon0
    public int[] c1WpnDmg1 = new int[4];
    public int[] c1WpnDmg2 = new int[4];
    public int[] c1WpnDmg3 = new int[4];
    public int[] c1HlbrkDmg = new int[4];
    public int[] c1WpnAmmo = new int[4];
    public int[] c1SubNormWpnAmmo = new int[4];
    public int[] c1SubHlbrkWpnAmmo = new int[4];

    //Weapon1
    public int c1LghtDmg;

    //Weapon2
    public int c1FireDpsDmg;
    public float c1FireDpsDur;

    //Weapon3
    public int c1LsrDmg;


    /// <summary>
    /// Values are read only by the first instance. Any missing or malformed key throws from Parse
    /// and stops the rest of Awake.
    /// </summary>
    void Awake () {
        if(instance == null){
            instance = this;

            cfg = new iniParser();
            cfg.load("Config/Char1"); //Baca file ini didalam direktori Resources
            
            maxHp = int.Parse(cfg.Get("maxHp"));
            // Floats use the invariant culture, so "." is the decimal separator on any device
            // locale. The int parses use the default culture.
            speed = float.Parse(cfg.Get("speed"), CultureInfo.InvariantCulture);
            wallSlideSpeed = float.Parse(cfg.Get("wallSlideSpeed"), CultureInfo.InvariantCulture);
            jumpStr = float.Parse(cfg.Get("jumpStr"), CultureInfo.InvariantCulture);
            dblJumpStr = float.Parse(cfg.Get("dblJumpStr"), CultureInfo.InvariantCulture);

            c1WpnAmmo[0] = int.Parse(cfg.Get("c1Wpn0Ammo"));
            c1SubNormWpnAmmo[0] = int.Parse(cfg.Get("c1SubNormWpn0Ammo"));
            c1SubHlbrkWpnAmmo[0] = int.Parse(cfg.Get("c1SubHlbrkWpn0Ammo"));
            c1WpnDmg1[0] = int.Parse(cfg.Get("c1Wpn0Dmg1"));
            c1WpnDmg2[0] = int.Parse(cfg.Get("c1Wpn0Dmg2"));
            c1WpnDmg3[0] = int.Parse(cfg.Get("c1Wpn0Dmg3"));
            c1HlbrkDmg[0] = int.Parse(cfg.Get("c1Wpn0HlbrkDmg"));
            
            c1WpnAmmo[1] = int.Parse(cfg.Get("c1WpnLghtAmmo"));
            c1SubNormWpnAmmo[1] = int.Parse(cfg.Get("c1SubNormWpnLghtAmmo"));
            c1SubHlbrkWpnAmmo[1] = int.Parse(cfg.Get("c1SubHlbrkWpnLghtAmmo"));
            c1WpnDmg1[1] = int.Parse(cfg.Get("c1WpnLghtDmg1"));
            c1WpnDmg2[1] = int.Parse(cfg.Get("c1WpnLghtDmg2"));
            c1WpnDmg3[1] = int.Parse(cfg.Get("c1WpnLghtDmg3"));
            c1HlbrkDmg[1] = int.Parse(cfg.Get("c1WpnLghtHlbrkDmg"));
            // This per-weapon extra value sits outside the arrays.
            c1LghtDmg = int.Parse(cfg.Get("c1LghtDmg"));

            c1WpnAmmo[2] = int.Parse(cfg.Get("c1WpnFireAmmo"));
            c1SubNormWpnAmmo[2] = int.Parse(cfg.Get("c1SubNormWpnFireAmmo"));
            c1SubHlbrkWpnAmmo[2] = int.Parse(cfg.Get("c1SubHlbrkWpnFireAmmo"));
            c1WpnDmg1[2] = int.Parse(cfg.Get("c1WpnFireDmg1"));
            c1WpnDmg2[2] = int.Parse(cfg.Get("c1WpnFireDmg2"));
            c1WpnDmg3[2] = int.Parse(cfg.Get("c1WpnFireDmg3"));
            c1HlbrkDmg[2] = int.Parse(cfg.Get("c1WpnFireHlbrkDmg"));
            c1FireDpsDmg = int.Parse(cfg.Get("c1FireDpsDmg"));
            c1FireDpsDur = float.Parse(cfg.Get("c1FireDpsDur"), CultureInfo.InvariantCulture);

            c1WpnAmmo[3] = int.Parse(cfg.Get("c1WpnLsrAmmo"));
            c1SubNormWpnAmmo[3] = int.Parse(cfg.Get("c1SubNormWpnLsrAmmo"));
            c1SubHlbrkWpnAmmo[3] = int.Parse(cfg.Get("c1SubHlbrkWpnLsrAmmo"));
            c1WpnDmg1[3] = int.Parse(cfg.Get("c1WpnLsrDmg1"));
            c1WpnDmg2[3] = int.Parse(cfg.Get("c1WpnLsrDmg2"));
            c1WpnDmg3[3] = int.Parse(cfg.Get("c1WpnLsrDmg3"));
            c1HlbrkDmg[3] = int.Parse(cfg.Get("c1WpnLsrHlbrkDmg"));
            // LaserRoll reads this value to set claw-laser hit damage.
            c1LsrDmg = int.Parse(cfg.Get("c1LsrDmg"));

            // Clearing and nulling the parser after use leaves only the parsed fields in memory.
            cfg.ClearAll();
            cfg = null;

        }else if(instance != this){
            Destroy (gameObject);
        }
        DontDestroyOnLoad(gameObject); //You need it in SCENE 0 only
    }
}
