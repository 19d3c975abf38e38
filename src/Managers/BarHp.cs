using UnityEngine;

public class BarHp : MonoBehaviour
{
	public static BarHp instance;

	public float maxWidth;

	void Awake()
	{
		instance = this;
		if (maxWidth <= 0f)
		{
			maxWidth = transform.localScale.x;
		}
	}
}
