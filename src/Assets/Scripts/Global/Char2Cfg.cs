/*
 * Keeps one persistent instance of hero 2's settings, read once from the Config/Char2 resource.
 * Each weapon 0 to 3 gets its own scalar damage, fire rate and bullet speed, which CharRange reads
 * when it sets the "CooldownFire" length, bullet damage and bullet speed. Ammo and hellbreak
 * damage sit in four-slot arrays in the same weapon order as hero 1's settings. After parsing, the
 * parser is cleared and released. A second copy destroys its own GameObject.
 */
using System.Globalization;
using UnityEngine;

public class Char2Cfg : MonoBehaviour
{
    public static Char2Cfg instance;
    public iniParser cfg;

    //Basic
    public int maxHp;

    public float speed;
    public float wallSlideSpeed;
    public float jumpStr;
    public float dblJumpStr;
    
    //Weapon0
    public int c2WpnDmg0;
    /// <summary>
    /// CharRange uses this value directly as the "CooldownFire" duration for weapon 0. The other
    /// FiRate fields do the same for their weapons.
    /// </summary>
    public float c2WpnFiRate0;
    public float c2WpnSpeed0;
    /// <summary>
    /// Slot 0 is filled from the "Wpn0" keys, 1 from "Lght", 2 from "Fire" and 3 from "Lsr".
    /// </summary>
    public int[] c2HlbrkDmg = new int[4];
    public int[] c2WpnAmmo = new int[4];
    public int[] c2SubNormWpnAmmo = new int[4];
    public int[] c2SubHlbrkWpnAmmo = new int[4];
    
    //Weapon1
    public int c2WpnDmg1;
    public float c2WpnFiRate1;
    public float c2WpnSpeed1;
    public int c2LghtDmg;

    //Weapon2
    public int c2WpnDmg2;
    public float c2WpnFiRate2;
    public float c2WpnSpeed2;
    public int c2FireDpsDmg;
    public float c2FireDpsDur;

    //Weapon3
    public int c2WpnDmg3;
    public float c2WpnFiRate3;
    public float c2WpnSpeed3;
    public int c2LsrDmg;


    /// <summary>
    /// Only the first instance parses. A missing or malformed key throws and leaves the later
    /// fields at their defaults.
    /// </summary>
    void Awake () {
        if(instance == null){
            instance = this;

            cfg = new iniParser();
            cfg.load("Config/Char2"); //Baca file ini didalam direktori Resources
            
            maxHp = int.Parse(cfg.Get("maxHp"));
            // Invariant culture makes "." the decimal separator whatever the player's locale.
            speed = float.Parse(cfg.Get("speed"), CultureInfo.InvariantCulture);
            wallSlideSpeed = float.Parse(cfg.Get("wallSlideSpeed"), CultureInfo.InvariantCulture);
            jumpStr = float.Parse(cfg.Get("jumpStr"), CultureInfo.InvariantCulture);
            dblJumpStr = float.Parse(cfg.Get("dblJumpStr"), CultureInfo.InvariantCulture);
            
            // The scalar weapon values are read in three passes, by damage, fire rate and speed,
            // before the array slots.
            c2WpnDmg0 = int.Parse(cfg.Get("c2WpnDmg0"));
            c2WpnDmg1 = int.Parse(cfg.Get("c2WpnDmg1"));
            c2WpnDmg2 = int.Parse(cfg.Get("c2WpnDmg2"));
            c2WpnDmg3 = int.Parse(cfg.Get("c2WpnDmg3"));

            c2WpnFiRate0 = float.Parse(cfg.Get("c2WpnFiRate0"), CultureInfo.InvariantCulture);
            c2WpnFiRate1 = float.Parse(cfg.Get("c2WpnFiRate1"), CultureInfo.InvariantCulture);
            c2WpnFiRate2 = float.Parse(cfg.Get("c2WpnFiRate2"), CultureInfo.InvariantCulture);
            c2WpnFiRate3 = float.Parse(cfg.Get("c2WpnFiRate3"), CultureInfo.InvariantCulture);
            
            c2WpnSpeed0 = float.Parse(cfg.Get("c2WpnSpeed0"), CultureInfo.InvariantCulture);
            c2WpnSpeed1 = float.Parse(cfg.Get("c2WpnSpeed1"), CultureInfo.InvariantCulture);
            c2WpnSpeed2 = float.Parse(cfg.Get("c2WpnSpeed2"), CultureInfo.InvariantCulture);
            c2WpnSpeed3 = float.Parse(cfg.Get("c2WpnSpeed3"), CultureInfo.InvariantCulture);

            // Each array slot is filled from its weapon's key group.
            c2WpnAmmo[0] = int.Parse(cfg.Get("c2Wpn0Ammo"));
            c2SubNormWpnAmmo[0] = int.Parse(cfg.Get("c2SubNormWpn0Ammo"));
            c2SubHlbrkWpnAmmo[0] = int.Parse(cfg.Get("c2SubHlbrkWpn0Ammo"));
            c2HlbrkDmg[0] = int.Parse(cfg.Get("c2Wpn0HlbrkDmg"));
            
            c2WpnAmmo[1] = int.Parse(cfg.Get("c2WpnLghtAmmo"));
            c2SubNormWpnAmmo[1] = int.Parse(cfg.Get("c2SubNormWpnLghtAmmo"));
            c2SubHlbrkWpnAmmo[1] = int.Parse(cfg.Get("c2SubHlbrkWpnLghtAmmo"));
            c2HlbrkDmg[1] = int.Parse(cfg.Get("c2WpnLghtHlbrkDmg"));
            c2LghtDmg = int.Parse(cfg.Get("c2LghtDmg"));

            c2WpnAmmo[2] = int.Parse(cfg.Get("c2WpnFireAmmo"));
            c2SubNormWpnAmmo[2] = int.Parse(cfg.Get("c2SubNormWpnFireAmmo"));
            c2SubHlbrkWpnAmmo[2] = int.Parse(cfg.Get("c2SubHlbrkWpnFireAmmo"));
            c2HlbrkDmg[2] = int.Parse(cfg.Get("c2WpnFireHlbrkDmg"));
            c2FireDpsDmg = int.Parse(cfg.Get("c2FireDpsDmg"));
            c2FireDpsDur = float.Parse(cfg.Get("c2FireDpsDur"), CultureInfo.InvariantCulture);

            c2WpnAmmo[3] = int.Parse(cfg.Get("c2WpnLsrAmmo"));
            c2SubNormWpnAmmo[3] = int.Parse(cfg.Get("c2SubNormWpnLsrAmmo"));
            c2SubHlbrkWpnAmmo[3] = int.Parse(cfg.Get("c2SubHlbrkWpnLsrAmmo"));
            c2HlbrkDmg[3] = int.Parse(cfg.Get("c2WpnLsrHlbrkDmg"));
            c2LsrDmg = int.Parse(cfg.Get("c2LsrDmg"));

            // The parser is released once every field has been copied out.
            cfg.ClearAll();
            cfg = null;

        }else if(instance != this){
            Destroy (gameObject);
        }
        DontDestroyOnLoad(gameObject); //You need it in SCENE 0 only
    }
}
