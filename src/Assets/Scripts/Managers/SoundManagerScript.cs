/*
 * Plays sound effects and chooses background music through FMOD from one object that is kept
 * across scene loads. PlaySFX fires one-shot events under event:/SFX/ at volSFX, either at once or
 * after a wait through PlaySFXDelay. Each music method stops the track on the shared
 * FMODMusicScript player and starts the one for the current screen. PlayInGameMusic runs as a
 * coroutine and picks a world or boss theme from the stage and world in GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManagerScript : MonoBehaviour
{
	/// <summary>
	/// The first instance becomes the shared one and survives scene loads; a later copy is
	/// destroyed in the same frame.
	/// </summary>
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

	public void SetVolumeSFX(float value)
	{
		this.volSFX = value;
	}

	public void StopSFX()
	{
	}

	/// <summary>
	/// volSFX is read when the sound fires, so a delayed sound uses the volume set by the time its
	/// wait ends.
	/// </summary>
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

	public IEnumerator PlaySFXDelay(string sfxName, float delay)
	{
		yield return new WaitForSeconds(delay);
		RuntimeManager.PlayOneShot("event:/SFX/" + sfxName, this.volSFX, default(Vector3));
		yield break;
	}

	/// <summary>
	/// Returns the name unchanged; PlaySFX adds the event path itself.
	/// </summary>
	public string Load(string sfxName)
	{
		return sfxName;
	}

	public void PlayMainMenuMusic()
	{
		// While music is muted, none of the music methods stops or replaces the current track.
		if (!this.isMusicMuted)
		{
			FMODMusicScript.instance.StopMusic();
			FMODMusicScript.instance.PlayMusic("event:/BGM/Menu");
		}
	}

	public void PlayGameOverMusic()
	{
		if (!this.isMusicMuted && FMODMusicScript.instance != null)
		{
			FMODMusicScript.instance.StopMusic();
			FMODMusicScript.instance.PlayMusic("event:/BGM/Game Over");
		}
	}

	public void PlayVictoryMusic()
	{
		if (!this.isMusicMuted)
		{
			FMODMusicScript.instance.StopMusic();
			FMODMusicScript.instance.PlayMusic("event:/BGM/Victory");
		}
	}

	public IEnumerator PlayInGameMusic(bool redemptionEnable = false)
	{
		yield return new WaitForSeconds(0f);
		// Outside redemption, this cancels coroutines started on this component, such as delayed
		// sounds that are still waiting.
		if (!redemptionEnable)
		{
			base.StopAllCoroutines();
		}
		if (!this.isMusicMuted)
		{
			// The regular theme plays on stage 1, or in redemption on any stage below maxStage +
			// 1; with maxStage 3 that is stages 1 to 3. This branch covers only worlds 1 to 3.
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
				// The boss branch runs on stage maxStage + 1 when expoBuildRelease is off, on
				// stage 4 when it is on without prologueRelease, and on stage 5 whenever
				// prologueRelease is on. Other stages keep the current music.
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
					// In world 4 the pre-game scene plays the shop track and sets its vol
					// parameter instead of playing the boss theme.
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

	public static SoundManagerScript instance;

	public string musicPlaying;

	public bool alreadyInit;

	public bool isMusicMuted;

	public EventInstance sfxEvent;

	/// <summary>
	/// Volume for every one-shot; it changes only through SetVolumeSFX.
	/// </summary>
	public float volSFX;
}
