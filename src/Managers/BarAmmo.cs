using UnityEngine;

public class BarAmmo : MonoBehaviour
{
	public static BarAmmo instance;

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
