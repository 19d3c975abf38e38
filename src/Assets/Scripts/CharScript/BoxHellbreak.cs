using DG.Tweening;
using UnityEngine;

public class BoxHellbreak : MonoBehaviour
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

	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.gameObject.tag == "Enemies")
		{
			Enemy component = other.GetComponent<Enemy>();
			bool flag = false;
			bool flag2 = false;
			if (!SaveDataGame.instance.optionData.manualHellbreak && !CharManager.instance.platform.isOnFloor)
			{
				flag = true;
			}
			else if (SaveDataGame.instance.optionData.manualHellbreak)
			{
				if (!CharManager.instance.platform.isOnFloor)
				{
					flag2 = true;
					if (InputGameManager.instance.action.Action)
					{
						flag = true;
					}
				}
				else if (!component.isSpeaking)
				{
					flag2 = true;
					if (InputGameManager.instance.action.Action)
					{
						flag = true;
					}
				}
			}
			if (InGameManager.instance.controlEnable && !InGameManager.instance.isPlayScene && ((CharManager.instance.platform.isClawJump && component.isBoss) || !CharManager.instance.platform.isClawJump) && HPManager.instance.GetHp() > 0f && component.hp > 0f && component.hellbreakable)
			{
				if (flag2 && SaveDataGame.instance.optionData.manualHellbreak && !CharManager.instance.platform.isGetHit && !component.duration.IsRunning("DelayHellbreak") && !CharManager.instance.platform.isDashing && !CharManager.instance.platform.isAttacking && !CharManager.instance.hellbreak.isHellbreak && !CharManager.instance.platform.isRollingClaw && !CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1ClawJump42") && component.topPoint != null)
				{
					UIManager.instance.hellbreakIcon.SetActive(true);
					component.targetedHellbreak = true;
					UIManager.instance.hellbreakIcon.transform.position = new Vector2(component.topPoint.position.x, component.topPoint.position.y);
				}
				if (flag && !CharManager.instance.platform.isGetHit && !component.isDamaging && !component.duration.IsRunning("DelayHellbreak") && !CharManager.instance.platform.isDashing && !CharManager.instance.platform.isAttacking && !CharManager.instance.hellbreak.isHellbreak && !CharManager.instance.platform.isRollingClaw && !CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1ClawJump42"))
				{
					if (Random.Range(1, 4) <= 2)
					{
						SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("vfxClaw" + Random.Range(0, 2) + "-" + GlobalCfg.instance.heroSelected));
					}
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokHellbreak"));
					if (!SaveDataGame.instance.optionData.manualHellbreak)
					{
						CharManager.instance.platform.hellbreakCheck.GetComponent<BoxCollider2D>().enabled = false;
					}
					CharManager.instance.hellbreak.isHellbreak = true;
					CharManager.instance.myRigidbody.velocity = new Vector3(0f, 0f, 0f);
					CharManager.instance.myRigidbody.gravityScale = 0f;
					CharManager.instance.hellbreak.targetHellbreak = other.gameObject;
					CharManager.instance.hellbreak.enemyTarget = other.GetComponent<Enemy>();
					component.HitStop(1f);
					if (CharManager.instance.platform.isWallSlide)
					{
						CharManager.instance.platform.DisableWallSlide();
					}
					if (!component.isSubtractHPHellbreak)
					{
						component.PauseEnemy();
					}
					AchievementCfg.instance.ctrHellbreak++;
				}
			}
		}
	}
}
