/*
 * Shows the gas object when SpawnGas runs and hides it in FinishGas, playing the burst sound only
 * if the character is within 20 units.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
using Random = UnityEngine.Random;
using FMODUnity;

public class ToxinSpawner : MonoBehaviour
{
	public GameObject gas;

	void Start()
    {
		
	}
	void SpawnGas()
	{
		if (gas != null)
        {
			if (Vector2.Distance(this.transform.position, CharManager.instance.transform.position) < 20)
			{
				SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_burstin"));
			}
			gas.SetActive(true);
		}
	}
	void FinishGas()
	{
		gas.SetActive(false);
	}
}
