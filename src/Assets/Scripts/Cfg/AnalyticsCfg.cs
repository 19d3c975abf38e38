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
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("score", score);
		eventData.Add("rank", rank);
		Analytics.CustomEvent(eventName, eventData);
	}
}
