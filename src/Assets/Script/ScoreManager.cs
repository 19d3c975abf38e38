/*
 * Keeps the run's score in protected counters and rolls the displayed score up one point per
 * physics step toward a target. It also drives GameManager's one-second tick. Callers add points
 * through AddTargetScore, and FixedUpdate then moves score and scoreWorld together until score
 * reaches targetScore, refreshing the on-screen text.
 */
using UnityEngine;
using UnityEngine.UI;

using OPS.AntiCheat;
using OPS.AntiCheat.Detector;
using OPS.AntiCheat.Checksum;
using OPS.AntiCheat.Field;

public class ScoreManager : MonoBehaviour {

	public static ScoreManager instance;

    OPS.AntiCheat.Field.ProtectedInt32 scoreWorld = 0;
    OPS.AntiCheat.Field.ProtectedInt32 score = 0;




    public int targetScore = 0;	// Ini untuk Score Kill atau damage
	public int time = 0;
	public int demonsKilled = 0;
    public int soulsGathered = 0;

    public int scoreBlight = 630;

    public bool stopTime = false;

   	public int doTotScore = 0;

	public int timeFull = 0;
	public int demonsKilledFull = 0;
	public int soulsGatheredFull = 0;

	public int initScore = 0;
	public int scoreCombo = 0;

	public int ctrBlight = 0;

	public int tempScoreStage = 0;

	public int tempTime = 0;
	public int tempDemonsKilled = 0;
	public int tempSoulsGathered = 0;

	void Awake ()
	{
		if (instance == null)
		{
            scoreBlight = 630;
			instance = this;
		}
		else if (instance != this)
		{
			Destroy (gameObject);
		}

		DontDestroyOnLoad (gameObject);  

	}

	/// <summary>
	/// Starting the target at the current score prevents a count-up at launch. The repeating tick
	/// begins one second later.
	/// </summary>
	void Start () {
		targetScore = score;
        if (TxtScore.instance != null)
        {
            TxtScore.instance.myText.text = score.ToString();
        }
        InvokeRepeating("Every1Sec", 1f, 1f);
    }

	public int GetScore()
	{
		return score;
	}

	public void SetScore(int value)
	{
		score = value;
	}

	public void AddScore(int value)
	{
		score += value;
	}

    public int GetScoreWorld()
    {
        return scoreWorld;
    }

    /// <summary>
    /// scoreCombo grows by the same amount but is not reduced anywhere in this class.
    /// </summary>
    public void AddTargetScore (int add)
    {
        targetScore +=  add;
        scoreCombo += add;
    }
    public void SetScoreWorld(int value)
    {
        scoreWorld = value;
    }

    public void AddScoreWorld(int value)
    {
        scoreWorld += value;
    }

    /// <summary>
    /// Adds at most one point per step. From 100 toward a target of 105 it takes five steps, or 0.1
    /// seconds at Unity's default 0.02 s fixed step.
    /// </summary>
    private void FixedUpdate() {
        if (score < targetScore)
        {
            score += 1;
            scoreWorld += 1;
            if (TxtScore.instance != null)
            {
                TxtScore.instance.myText.text = instance.score.ToString();
            }
        }
    }

    private void Every1Sec()
    {
        if(GameManager.instance != null)
        {
            GameManager.instance.OneSec();
        }
    }
}
