/*
 * Grants 5 blight and saves at once, then plays the pickup popup. The popup appears at full
 * opacity, scales in over 0.1 s and fades out over 0.5 s after a 3 s delay.
 */
using DG.Tweening;
using UnityEngine;

public class BlightrainTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Blightrain";
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("blight_acquired"), 0f);
		SaveDataGame.instance.AddBLight(5);
		UIManager.instance.getBlight.GetComponent<Animator>().Play("GetBlight5");
		SaveDataGame.instance.SaveGameData();
		// Earlier tweens are stopped first so that a new pickup restarts the popup from the
		// beginning.
		UIManager.instance.getBlight.transform.DOKill(false);
		UIManager.instance.getBlight.transform.DOScale(0f, 0f);
		UIManager.instance.getBlight.transform.DOScale(1f, 0.1f);
		UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOKill(false);
		UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOFade(1f, 0f);
		UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).SetDelay(3f);
	}

	private void OnDestroy()
	{
	}
}
