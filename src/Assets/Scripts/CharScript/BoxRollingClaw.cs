/*
 * Handles the rolling claw's trigger. Every collider that enters is passed to
 * CharManager.RollingClaw, and every collider that stays is passed to RollingClawManual on each
 * physics step. In manual hellbreak mode, an entering living enemy that is rollingClawable or
 * hellbreakable gets the hellbreak icon over its topPoint. Leaving the trigger hides the icon, as
 * in BoxHellbreak.
 */
using DG.Tweening;
using UnityEngine;

public class BoxRollingClaw : MonoBehaviour
{
	private void OnTriggerExit2D(Collider2D other)
	{
		if (SaveDataGame.instance.optionData.manualHellbreak && UIManager.instance.hellbreakIcon.activeSelf)
		{
			if (other.GetComponent<Enemy>() != null)
			{
				other.GetComponent<Enemy>().targetedHellbreak = false;
			}
			UIManager.instance.hellbreakIcon.SetActive(false);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// This runs for every collider, including non-enemies, before the tag check.
		CharManager.instance.RollingClaw(other);
		if (other.gameObject.tag == "Enemies")
		{
			Enemy enemy = other.GetComponent<Enemy>();
			if (SaveDataGame.instance.optionData.manualHellbreak && !InGameManager.instance.isPlayScene && HPManager.instance.GetHp() > 0f && enemy.hp > 0f && (enemy.rollingClawable || enemy.hellbreakable) && enemy.topPoint != null)
			{
				UIManager.instance.hellbreakIcon.SetActive(true);
				enemy.targetedHellbreak = true;
				UIManager.instance.hellbreakIcon.transform.position = new Vector2(enemy.topPoint.position.x, enemy.topPoint.position.y);
			}
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		CharManager.instance.RollingClawManual(other);
	}
}
