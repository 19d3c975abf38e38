using UnityEngine;

public class DustWallSlide1 : MonoBehaviour
{
	public static DustWallSlide1 instance;

	public SpriteRenderer myRenderer;

	void Awake()
	{
		instance = this;
		if (myRenderer == null)
		{
			myRenderer = GetComponent<SpriteRenderer>();
		}
		myRenderer.enabled = false;
	}
}
