using UnityEngine;

public class VfxCharGetHit : MonoBehaviour
{
	public static VfxCharGetHit instance;

	public Animator myAnimator;
	public SpriteRenderer myRenderer;

	void Awake()
	{
		instance = this;
		if (myAnimator == null)
		{
			myAnimator = GetComponent<Animator>();
		}
		if (myRenderer == null)
		{
			myRenderer = GetComponent<SpriteRenderer>();
		}
	}
}
