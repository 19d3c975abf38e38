/*
 * When the body Enemy's hp reaches zero, sets the boss phase to 2 and starts Boss2's phase-change
 * coroutine, a single time.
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

public class Boss2Body : MonoBehaviour
{
	public Enemy myEnemy;
	public int destroyed;
	void Start()
	{
		
	}

    public void FixedUpdate()
    {
        if (myEnemy.hp <= 0 && destroyed == 0)
        {
			destroyed = 1;
        }
        if (destroyed == 1) 
        {
			// Moving to -1 before acting stops this block from running again on later physics
			// steps.
			destroyed = -1;
			Boss.instance.bossFase = 2;
			if(Boss2.instance.isActiveAndEnabled)
			{
				Boss2.instance.StartCoroutine(Boss2.instance.ChangeFase());
			}
		}
    }
}
