using UnityEngine;

public class DustWallSlide2 : MonoBehaviour
{
	public static DustWallSlide2 instance;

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
