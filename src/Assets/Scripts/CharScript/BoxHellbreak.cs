/*
 * Decides, for each enemy staying inside this trigger, whether to show the hellbreak prompt or to
 * start a hellbreak. With manualHellbreak off, a hellbreak starts whenever the character is
 * airborne. With it on, the icon is placed over the enemy's topPoint, and the Action input starts
 * the hellbreak. A start freezes the character in place, stores the target on
 * CharManager.hellbreak and pauses the enemy. Leaving the trigger hides the icon again.
 */
using DG.Tweening;
using UnityEngine;

public class BoxHellbreak : MonoBehaviour
{
	/// <summary>
	/// This only acts in manual mode while the icon is visible. Any collider leaving hides the
	/// shared icon, and the leaving collider's targetedHellbreak flag is cleared if it has an
	/// Enemy.
	/// </summary>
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

	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.gameObject.tag == "Enemies")
		{
			Enemy enemy = other.GetComponent<Enemy>();
			bool startHellbreak = false;
			bool showIcon = false;
			// Automatic mode needs only airborne. Manual mode shows the icon when airborne, or on
			// the floor unless the enemy is speaking, and starts only on a frame where Action
			// reads true.
			if (!SaveDataGame.instance.optionData.manualHellbreak && !CharManager.instance.platform.isOnFloor)
			{
				startHellbreak = true;
			}
			else if (SaveDataGame.instance.optionData.manualHellbreak)
			{
				if (!CharManager.instance.platform.isOnFloor)
				{
					showIcon = true;
					if (InputGameManager.instance.action.Action)
					{
						startHellbreak = true;
					}
				}
				else if (!enemy.isSpeaking)
				{
					showIcon = true;
					if (InputGameManager.instance.action.Action)
					{
						startHellbreak = true;
					}
				}
			}
			// This gate is shared by the icon and the start. Control must be enabled and the scene
			// must not be a play scene. During a claw jump only bosses qualify. Both sides must
			// have hp above zero, and the enemy must be hellbreakable.
			if (InGameManager.instance.controlEnable && !InGameManager.instance.isPlayScene && ((CharManager.instance.platform.isClawJump && enemy.isBoss) || !CharManager.instance.platform.isClawJump) && HPManager.instance.GetHp() > 0f && enemy.hp > 0f && enemy.hellbreakable)
			{
				// The icon check matches the start check below except for enemy.isDamaging, and it
				// also requires a topPoint to place the icon.
				if (showIcon && SaveDataGame.instance.optionData.manualHellbreak && !CharManager.instance.platform.isGetHit && !enemy.duration.IsRunning("DelayHellbreak") && !CharManager.instance.platform.isDashing && !CharManager.instance.platform.isAttacking && !CharManager.instance.hellbreak.isHellbreak && !CharManager.instance.platform.isRollingClaw && !CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1ClawJump42") && enemy.topPoint != null)
				{
					UIManager.instance.hellbreakIcon.SetActive(true);
					enemy.targetedHellbreak = true;
					UIManager.instance.hellbreakIcon.transform.position = new Vector2(enemy.topPoint.position.x, enemy.topPoint.position.y);
				}
				if (startHellbreak && !CharManager.instance.platform.isGetHit && !enemy.isDamaging && !enemy.duration.IsRunning("DelayHellbreak") && !CharManager.instance.platform.isDashing && !CharManager.instance.platform.isAttacking && !CharManager.instance.hellbreak.isHellbreak && !CharManager.instance.platform.isRollingClaw && !CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1ClawJump42"))
				{
					// Random.Range(1, 4) yields 1, 2 or 3, so the claw voice plays 2 times in 3.
					// Its clip name takes 0 or 1 plus the selected hero.
					if (Random.Range(1, 4) <= 2)
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("vfxClaw" + Random.Range(0, 2) + "-" + GlobalCfg.instance.heroSelected));
					}
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokHellbreak"));
					// In automatic mode the hellbreakCheck box collider is switched off; manual
					// mode leaves it enabled.
					if (!SaveDataGame.instance.optionData.manualHellbreak)
					{
						CharManager.instance.platform.hellbreakCheck.GetComponent<BoxCollider2D>().enabled = false;
					}
					CharManager.instance.hellbreak.isHellbreak = true;
					// Zero velocity and zero gravity hold the character where it is while the
					// hellbreak runs.
					CharManager.instance.myRigidbody.velocity = new Vector3(0f, 0f, 0f);
					CharManager.instance.myRigidbody.gravityScale = 0f;
					CharManager.instance.hellbreak.targetHellbreak = other.gameObject;
					CharManager.instance.hellbreak.enemyTarget = other.GetComponent<Enemy>();
					enemy.HitStop(1f);
					if (CharManager.instance.platform.isWallSlide)
					{
						CharManager.instance.platform.DisableWallSlide();
					}
					// Enemies flagged isSubtractHPHellbreak are left running instead of being
					// paused.
					if (!enemy.isSubtractHPHellbreak)
					{
						enemy.PauseEnemy();
					}
					AchievementCfg.instance.ctrHellbreak++;
				}
			}
		}
	}
}
