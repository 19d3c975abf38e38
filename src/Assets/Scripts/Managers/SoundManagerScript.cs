using System;
using System.Collections;
using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

// Token: 0x020000FC RID: 252
public class SoundManagerScript : MonoBehaviour
{
	// Token: 0x060009F9 RID: 2553 RVA: 0x00061AE5 File Offset: 0x0005FCE5
	private void Awake()
	{
		if (SoundManagerScript.instance == null)
		{
			SoundManagerScript.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			this.alreadyInit = true;
		}
		else if (SoundManagerScript.instance != this)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}

	// Token: 0x060009FA RID: 2554 RVA: 0x00061B23 File Offset: 0x0005FD23
	public void SetVolumeSFX(float value)
	{
		this.volSFX = value;
	}

	// Token: 0x060009FB RID: 2555 RVA: 0x00061B2C File Offset: 0x0005FD2C
	public void StopSFX()
	{
	}

	// Token: 0x060009FC RID: 2556 RVA: 0x00061B2E File Offset: 0x0005FD2E
	public void PlaySFX(string sfxName, float delay = 0f)
	{
		if (delay > 0f)
		{
			base.StartCoroutine(this.PlaySFXDelay(sfxName, delay));
		}
		else
		{
			RuntimeManager.PlayOneShot("event:/SFX/" + sfxName, this.volSFX, default(Vector3));
		}
	}

	// Token: 0x060009FD RID: 2557 RVA: 0x00061B6A File Offset: 0x0005FD6A
	public IEnumerator PlaySFXDelay(string sfxName, float delay)
	{
		yield return new WaitForSeconds(delay);
		RuntimeManager.PlayOneShot("event:/SFX/" + sfxName, this.volSFX, default(Vector3));
		yield break;
	}

	// Token: 0x060009FE RID: 2558 RVA: 0x00061B88 File Offset: 0x0005FD88
	public string Load(string sfxName)
	{
		return sfxName;
	}

	// Token: 0x060009FF RID: 2559 RVA: 0x00061B8B File Offset: 0x0005FD8B
	public void PlayMainMenuMusic()
	{
		if (!this.isMusicMuted)
		{
			FMODMusicScript.instance.StopMusic();
			FMODMusicScript.instance.PlayMusic("event:/BGM/Menu");
		}
	}

	// Token: 0x06000A00 RID: 2560 RVA: 0x00061BB0 File Offset: 0x0005FDB0
	public void PlayGameOverMusic()
	{
		if (!this.isMusicMuted && FMODMusicScript.instance != null)
		{
			FMODMusicScript.instance.StopMusic();
			FMODMusicScript.instance.PlayMusic("event:/BGM/Game Over");
		}
	}

	// Token: 0x06000A01 RID: 2561 RVA: 0x00061BE6 File Offset: 0x0005FDE6
	public void PlayVictoryMusic()
	{
		if (!this.isMusicMuted)
		{
			FMODMusicScript.instance.StopMusic();
			FMODMusicScript.instance.PlayMusic("event:/BGM/Victory");
		}
	}

	// Token: 0x06000A02 RID: 2562 RVA: 0x00061C10 File Offset: 0x0005FE10
	public IEnumerator PlayInGameMusic(bool redemptionEnable = false)
	{
		yield return new WaitForSeconds(0f);
		if (!redemptionEnable)
		{
			base.StopAllCoroutines();
		}
		if (!this.isMusicMuted)
		{
			if (GameManager.instance.stage == 1 || (redemptionEnable && GameManager.instance.stage < LevelManager.instance.maxStage + 1))
			{
				if (GameManager.instance.world == 1)
				{
					FMODMusicScript.instance.StopMusic();
					FMODMusicScript.instance.PlayMusic("event:/BGM/World 1");
				}
				else if (GameManager.instance.world == 2)
				{
					FMODMusicScript.instance.StopMusic();
					FMODMusicScript.instance.PlayMusic("event:/BGM/World 2");
				}
				else if (GameManager.instance.world == 3)
				{
					FMODMusicScript.instance.StopMusic();
					FMODMusicScript.instance.PlayMusic("event:/BGM/World 3");
				}
			}
			else if ((GameManager.instance.stage == LevelManager.instance.maxStage + 1 && !GlobalCfg.instance.expoBuildRelease) || ((GameManager.instance.stage == 4 && GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.prologueRelease) || (GameManager.instance.stage == 5 && GlobalCfg.instance.prologueRelease)))
			{
				if (GameManager.instance.world == 1)
				{
					FMODMusicScript.instance.StopMusic();
					FMODMusicScript.instance.PlayMusic("event:/BGM/Boss 1");
				}
				else if (GameManager.instance.world == 2)
				{
					FMODMusicScript.instance.StopMusic();
					FMODMusicScript.instance.PlayMusic("event:/BGM/Boss 2");
				}
				else if (GameManager.instance.world == 3)
				{
					FMODMusicScript.instance.StopMusic();
					FMODMusicScript.instance.PlayMusic("event:/BGM/Boss3");
				}
				else if (GameManager.instance.world == 4)
				{
					FMODMusicScript.instance.StopMusic();
					if (SceneManager.GetActiveScene().name == "Scene_PreInGame4")
					{
						FMODMusicScript.instance.PlayMusic("event:/BGM/Shop");
						FMODMusicScript.instance.ChangeParameter("vol", 1f, 2f, 0f);
					}
					else
					{
						FMODMusicScript.instance.PlayMusic("event:/BGM/Boss 4");
					}
				}
			}
		}
	}

	// Token: 0x04000AB2 RID: 2738
	public static SoundManagerScript instance;

	// Token: 0x04000AB6 RID: 2742
	public string musicPlaying;

	// Token: 0x04000AB7 RID: 2743
	public bool alreadyInit;

	// Token: 0x04000ABA RID: 2746
	public bool isMusicMuted;

	// Token: 0x04000ABC RID: 2748
	public EventInstance sfxEvent;

	// Token: 0x04000ABD RID: 2749
	public float volSFX;
}
