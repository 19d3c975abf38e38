/*
 * Base for talent components; each subclass sets talentName in its own Start.
 */
using UnityEngine;

public class ComponentTalent : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public string talentName;
}
