using DG.Tweening;
using UnityEngine;

// Token: 0x0200015F RID: 351
public class BlightrainTalent : ComponentTalent
{
	// Token: 0x06000F2E RID: 3886 RVA: 0x0007C55C File Offset: 0x0007A75C
	private void Start()
	{
		this.talentName = "Blightrain";
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("blight_acquired"), 0f);
		SaveDataGame.instance.AddBLight(5);
		UIManager.instance.getBlight.GetComponent<Animator>().Play("GetBlight5");
		SaveDataGame.instance.SaveGameData();
		UIManager.instance.getBlight.transform.DOKill(false);
		UIManager.instance.getBlight.transform.DOScale(0f, 0f);
		UIManager.instance.getBlight.transform.DOScale(1f, 0.1f);
		UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOKill(false);
		UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOFade(1f, 0f);
		UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).SetDelay(3f);
	}

	// Token: 0x06000F2F RID: 3887 RVA: 0x000114B1 File Offset: 0x0000F6B1
	private void OnDestroy()
	{
	}
}
