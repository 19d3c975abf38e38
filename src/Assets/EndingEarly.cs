/*
 * Drives an early-ending cutscene and its closing two-choice menu. Start clears tweens,
 * coroutines, sounds and the global game manager, then loads the main menu scene. Update does
 * three things: it moves the selection between two buttons while frameCycle is visible, it handles
 * the skip input, and it steps idxDialog through three voiced lines on the "ShowDialog" timer.
 * After the third line, ChangeToDemon plays the transformation and fades to black. The selection
 * state is shared: selectUp is read on Submit, and Start, skip and the coroutine each reset the
 * button animators to the first choice.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingEarly : MonoBehaviour
{
    public GameObject blackTrans;
    public GameObject blackScene1;
    public GameObject blackScene2;
    public GameObject boss3;
    public GameObject evolveEffect;
    public GameObject shockwave;
    public Image whiteFlashGame;
    public Text txtDialog;
    /// <summary>
    /// Dialog step: -1 waits for Skip to begin, 0 to 2 show the three lines, 3 starts the
    /// transformation, and 4 or more does nothing further.
    /// </summary>
    public int idxDialog;
    public DurationObj duration;
    public GameObject frameCycle;
    public GameObject button0;
    public GameObject button1;
    public GameObject info0;
    public GameObject info1;
    /// <summary>
    /// Selected menu entry: 0 is the upper choice and 1 the lower.
    /// </summary>
    public int selectUp;
    void Awake()
    {
        duration = GetComponent<DurationObj>();
        blackScene1.SetActive(false);
        blackScene2.SetActive(false);
        blackTrans.SetActive(false);
        // The fade runs on the overlay image even while its object is inactive, so it reads as
        // transparent once it is enabled.
        blackTrans.GetComponent<Image>().DOFade(0, 0.5f);
    }

    void Start()
    {
        selectUp = 0;
        // Stops all tweens and coroutines and the dialog timer so nothing from a previous state
        // keeps running before the scene change.
        DOTween.KillAll(false);
        StopAllCoroutines();
        duration.StopDuration("ShowDialog");
        SoundManagerScript.instance.StopSFX();
        blackTrans.GetComponent<Image>().DOFade(1, 0.1f);
        button0.GetComponent<Animator>().Play("Select");
        button1.GetComponent<Animator>().Play("Default");
        if (GlobalGameManager.instance != null)
        {
            Destroy(GlobalGameManager.instance.gameObject);
        }
        SceneManager.LoadScene("Scene_MainMenu");
    }

    /// <summary>
    /// Waits half a second and then starts the dialog chain from its first line.
    /// </summary>
    IEnumerator SceneEndingEarly()
    {
        yield return new WaitForSeconds(0.5f);
        idxDialog = 0;
        duration.AddDuration("ShowDialog", 0.5f);
    }

    // Update is called once per frame
    public void Update()
    {
        if (frameCycle.activeSelf)
        {
            // Up only acts from the lower entry and Down only from the upper one, so repeated
            // presses do not replay the sound.
            if (InputGameManager.instance.action.Up.WasPressed && selectUp == 1)
            {
                selectUp = 0;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                button0.GetComponent<Animator>().Play("Select");
                button1.GetComponent<Animator>().Play("Default");
                info0.SetActive(true);
                info1.SetActive(false);
            }
            else if (InputGameManager.instance.action.Down.WasPressed && selectUp == 0)
            {
                selectUp = 1;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                button0.GetComponent<Animator>().Play("Default");
                button1.GetComponent<Animator>().Play("Select");
                info1.SetActive(true);
                info0.SetActive(false);
            }
            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                if (selectUp == 0)
                {
                    if (RelicManager.instance != null)
                    {
                        RelicManager.instance.ClearVarRelic();
                    }
                    // Continuing raises the quest difficulty by one, but never past the configured
                    // maximum, before reloading the first in-game scene.
                    if (GlobalCfg.instance.questDifficulty < GlobalCfg.instance.maxQuestDifficulty)
                    {
                        GlobalCfg.instance.questDifficulty++;
                    }
                    SceneManager.LoadScene("Scene_InGame1");
                }
                else
                {
                    if (GlobalGameManager.instance != null)
                    {
                        Destroy(GlobalGameManager.instance.gameObject);
                    }
                    SoundManagerScript.instance.StopAllCoroutines();
                    SoundManagerScript.instance.PlayMainMenuMusic();
                    // Leaving goes to the main menu during a weekly challenge and to the home
                    // scene otherwise.
                    if (GlobalCfg.instance.isWeeklyChallenge)
                    {
                        UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_MainMenu");
                    }
                    else
                    {
                        SceneManager.LoadScene("Scene_Home");
                    }
                }
            }
        }
        if (idxDialog == -1)
        {
            if (InputGameManager.instance.action.Skip.WasPressed)
            {
                // DOKill(true) completes the running camera tweens at their end values instead of
                // freezing them mid-way, then the first line is queued 0.5 seconds later.
                MainCamera.instance.myCam.DOKill(true);
                CamObject.instance.transform.DOKill(true);
                idxDialog = 0;
                duration.AddDuration("ShowDialog", 0.5f);
            }
        }
        else
        {
            // Skipping during the dialog stops everything, fades to black and resets the
            // selection, but is ignored once the choice menu is shown.
            if (InputGameManager.instance.action.Skip.WasPressed && !frameCycle.activeSelf)
            {
                DOTween.KillAll(false);
                StopAllCoroutines();
                duration.StopDuration("ShowDialog");
                SoundManagerScript.instance.StopSFX();
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                blackTrans.GetComponent<Image>().DOFade(1, 0.1f);
                button0.GetComponent<Animator>().Play("Select");
                button1.GetComponent<Animator>().Play("Default");
            }
        }

        // Each timer end shows the next line, then re-arms the timer with that line's display
        // time: 7.5, 9.5 and then 11 seconds.
        if (duration.OnEnded("ShowDialog"))
        {
            if (idxDialog == 0)
            {
                txtDialog.gameObject.SetActive(true);
                txtDialog.GetComponent<I2.Loc.Localize>().SetTerm("SpkBoss300-00");
                idxDialog++;
                duration.AddDuration("ShowDialog", 7.5f);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("Boss3Voice00-00"));
            }
            else if (idxDialog == 1)
            {
                txtDialog.GetComponent<I2.Loc.Localize>().SetTerm("SpkBoss300-01");
                idxDialog++;
                duration.AddDuration("ShowDialog", 9.5f);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("Boss3Voice00-01"));
            }
            else if (idxDialog == 2)
            {
                txtDialog.GetComponent<I2.Loc.Localize>().SetTerm("SpkBoss300-02");
                idxDialog++;
                duration.AddDuration("ShowDialog", 11f);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("Boss3Voice00-02"));
            }
            else if (idxDialog == 3)
            {
                // The text is cleared and the index moved past 3 before the coroutine starts, so
                // the transformation begins only once.
                txtDialog.text = "";
                idxDialog++;
                StartCoroutine(ChangeToDemon());
            }
        }
    }
    IEnumerator ChangeToDemon()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar"));
        evolveEffect.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // The zero-duration tweens reset the shockwave to opaque and tiny before it grows to scale
        // 3 and fades out over one second.
        shockwave.GetComponent<SpriteRenderer>().DOFade(1, 0);
        shockwave.transform.DOScale(0.01f, 0);
        shockwave.transform.DOScale(3, 1);
        shockwave.GetComponent<SpriteRenderer>().DOFade(0, 1);
        WhiteFlash(0.8f, 1);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar2"));
        MainCamera.instance.CamShakePreset(false, "DeadShake");
        boss3.GetComponent<Animator>().Play("Demon");
        yield return new WaitForSeconds(4);
        // Fades to black over 2.5 seconds, then waits one more second before restoring the
        // first-choice selection.
        blackTrans.GetComponent<Image>().DOFade(1, 2.5f);
        yield return new WaitForSeconds(3.5f);
        button0.GetComponent<Animator>().Play("Select");
        button1.GetComponent<Animator>().Play("Default");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
    }
    public void WhiteFlash(float opacity, float duration)
    {
        // Killing earlier tweens on the image first means a new flash restarts from the given
        // opacity instead of fighting an older fade.
        whiteFlashGame.DOKill();
        whiteFlashGame.enabled = true;
        whiteFlashGame.color = new Color(1, 1, 1, opacity);
        whiteFlashGame.DOFade(0, duration).SetAutoKill();
    }
}
