using UnityEngine;

public class WhiteCombo : MonoBehaviour
{
	public static WhiteCombo instance;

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
