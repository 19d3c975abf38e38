/*
 * Keeps one persistent instance that reads challenge names from the Config/Challenge resource. The
 * remaining fields hold the challenge, world, difficulty, goal and timer selection.
 */
using UnityEngine;

public class ChallengeCfg : MonoBehaviour
{
    #region Init

    public static ChallengeCfg instance;
    public iniParser cfg;

    public int totChallenge;
    /// <summary>
    /// These arrays hold up to 10 entries, but Awake fills only the first totChallenge (5) names.
    /// </summary>
    public string[] nameChallenge = new string[10];
    public string[] minWorld1 = new string[10];
    public string[] maxWorld1 = new string[10];

    public int challengeSelected;
    public int worldSelected;
    public int difficultySelected;
    public string challengeTitle;
    public int goal;
    public int totGoal;

    public bool questMode;

    public bool timerOn;
    public float time;

    public int ctrSpawnTime;
    public float extendTime;
  
    void Awake () {
        if(instance == null){
            instance = this;

            totChallenge = 5;

            cfg = new iniParser();
            cfg.load("Config/Challenge"); //Baca file ini didalam direktori Resources
            
            for(int i = 0; i < totChallenge; i++){
                // Keys are zero-padded: "00name" through "04name".
                nameChallenge[i] = cfg.Get(i.ToString("00")+"name");
            }

            cfg.ClearAll();
            cfg = null;

        }else if(instance != this){
            Destroy (gameObject);
        }
        DontDestroyOnLoad(gameObject); //You need it in SCENE 0 only
    }

    #endregion
}
