using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsCfg : MonoBehaviour
{
	public static AnalyticsCfg instance;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public void SendGameOver(int score, int rank)
	{
		string eventName = "gameOver";
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("score", score);
		dictionary.Add("rank", rank);
		Analytics.CustomEvent(eventName, dictionary);
	}
}
