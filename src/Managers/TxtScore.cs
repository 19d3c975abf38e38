using UnityEngine;
using UnityEngine.UI;

public class TxtScore : MonoBehaviour
{
	public static TxtScore instance;

	public Text myText;

	void Awake()
	{
		instance = this;
		if (myText == null)
		{
			myText = GetComponent<Text>();
		}
		if (ScoreManager.instance != null)
		{
			myText.text = ScoreManager.instance.GetScore().ToString();
		}
	}
}
