using UnityEngine;
using UnityEngine.UI;

public class TxtSoul : MonoBehaviour
{
	public static TxtSoul instance;

	public Text myText;

	void Awake()
	{
		instance = this;
		if (myText == null)
		{
			myText = GetComponent<Text>();
		}
	}

	public void SetText(string value)
	{
		myText.text = value;
	}
}
