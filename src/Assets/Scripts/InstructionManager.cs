/*
 * Shows the instruction screen between two fades. It reveals the scene by fading a black overlay
 * away and shows either gamepad or keyboard prompts. The first Submit press plays a start sound,
 * flashes white, fades back to black and loads the first in-game scene.
 */
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InstructionManager : MonoBehaviour
{
    // Method
    #region method
    private void Awake()
    {
        controlEnable = true;
        blackTransitionUI.enabled = true;
        blackTransitionUI.DOFade(0, 0.5f);
    }
    private void Start()
    {
        // Keyboard prompts appear only when InControl reports no active device (name "None") and
        // the build is not flagged as a console release; otherwise gamepad prompts show.
        if (InputGameManager.instance.action.ActiveDevice.Name == "None" && !GlobalCfg.instance.consoleRelease)
        {
            gamepad.SetActive(false);
            keyboard.SetActive(true);
        }
        else
        {
            gamepad.SetActive(true);
            keyboard.SetActive(false);
        }
    }
    private void Update()
    {
        if (InputGameManager.instance.action.Submit.WasPressed && controlEnable)
        {
            SoundManagerScript.instance.StopAllCoroutines();
            SoundManagerScript.instance.StopSFX();
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);
            StartCoroutine(ChangeSceneToGame());
            // Cleared so later Submit presses cannot start a second transition coroutine.
            controlEnable = false;
        }
    }
    public System.Collections.IEnumerator ChangeSceneToGame()
    {
        // Killing earlier tweens first keeps a leftover fade from overriding the colour set next.
        whiteFlashUI.DOKill();
        whiteFlashUI.color = new Color(1, 1, 1, 0.5f);
        whiteFlashUI.enabled = true;
        whiteFlashUI.DOFade(0, 1f);
        yield return new WaitForSeconds(1f);
        blackTransitionUI.enabled = true;
        blackTransitionUI.DOFade(1f, 0.5f);
        // The black fade takes 0.5 s, so this 1 s wait leaves the screen fully black for half a
        // second before loading.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Scene_InGame1", LoadSceneMode.Single);
    }
    #endregion

    // Variable
    #region Variable
    public static InstructionManager instance;
    public bool controlEnable;
    public Image whiteFlashUI;
    public Image blackTransitionUI;
    public Animator btnStart;
    public GameObject gamepad, keyboard;
    #endregion
}
