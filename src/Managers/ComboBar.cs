using UnityEngine;

public class ComboBar : MonoBehaviour
{
	public static ComboBar instance;

	public GameObject comboBarAnimation;

	void Awake()
	{
		instance = this;
	}
}
