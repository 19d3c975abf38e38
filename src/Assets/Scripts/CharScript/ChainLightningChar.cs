/*
 * EndAnimation returns this object to ChainLightningPool; Start and Update are empty.
 */
using DG.Tweening;
using UnityEngine;

public class ChainLightningChar : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void EndAnimation()
	{
		ChainLightningPool.Despawn(base.gameObject);
	}
}
