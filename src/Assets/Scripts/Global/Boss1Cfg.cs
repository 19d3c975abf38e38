/*
 * Keeps one persistent instance. On its first Awake it parses boss hp and three damage values as
 * integers from the Config/Boss1 resource, then drops the parser. A later duplicate destroys its
 * own object.
 */
using UnityEngine;

public class Boss1Cfg : MonoBehaviour
{
    public static Boss1Cfg instance;
    public iniParser cfg;
    
    public int hp;
    public int dmgLaser;
    public int dmgMiniBullet;
    public int dmgBigBullet;

    void Awake () {
        if(instance == null){
            instance = this;

            cfg = new iniParser();
            cfg.load("Config/Boss1"); //Baca file ini didalam direktori Resources
            
            // int.Parse throws if a key is missing or not a number.
            hp = int.Parse(cfg.Get("hp"));
            dmgLaser = int.Parse(cfg.Get("dmgLaser"));
            dmgMiniBullet = int.Parse(cfg.Get("dmgMiniBullet"));
            dmgBigBullet = int.Parse(cfg.Get("dmgBigBullet"));

            cfg.ClearAll();
            cfg = null;

        }else if(instance != this){
            Destroy (gameObject);
        }
        DontDestroyOnLoad(gameObject); //You need it in SCENE 0 only
    }
}
