using UnityEngine;

public class RedCombo : MonoBehaviour
{
	public static RedCombo instance;

	public Animator myAnimator;

	void Awake()
	{
		instance = this;
		if (myAnimator == null)
		{
			myAnimator = GetComponent<Animator>();
		}
	}
}
