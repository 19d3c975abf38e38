/*
 * Times a slime patch. OnSpawn starts an "EndSlime" timer of length durSlime on the DurationObj
 * cached in Awake, and each physics step checks that timer, playing the SlimeEnd animation when it
 * ends.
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

public class SlimeGlue : MonoBehaviour
{
	public DurationObj duration;
	public int durSlime = 3;
	public bool isParentWorld;
	void Start()
	{
		if (isParentWorld == true)
		{
			// Reparents to the character's parent, so the slime no longer moves with the object it
			// was spawned under.
			this.transform.parent = CharManager.instance.transform.parent;
		}
	}
	private void Awake()
	{
		duration = this.GetComponent<DurationObj>();
	}
	public void FixedUpdate()
	{
		if (duration.OnEnded("EndSlime"))
		{
			this.GetComponent<Animator>().Play("SlimeEnd");
		}
	}
	public void OnSpawn()
	{
		duration.AddDuration("EndSlime", durSlime);
	}

}
