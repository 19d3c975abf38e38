using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
	public static TimeScaleManager instance;

	public bool pauseAnimAcc;
	public bool pauseEnemyTime;
	public bool pauseParticleDust;

	void Awake()
	{
		instance = this;
	}
}
