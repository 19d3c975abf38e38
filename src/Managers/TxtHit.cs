using UnityEngine;
using UnityEngine.UI;

public class TxtHit : MonoBehaviour
{
	public static TxtHit instance;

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
