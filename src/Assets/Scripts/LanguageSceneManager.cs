/*
 * Runs a language picker laid out as a flag carousel: the selected flag sits at the centre, full
 * size and white, with its wrapped neighbours grey at half size 4 units to each side. Left and
 * Right move the selection with wraparound, call ChangeFlag and set the I2 Localization language
 * from the selected flag's Flag component. Submit saves that code into the option data and fades
 * to the main menu, and onChangeScene then blocks further input. ChangeFlag relies on
 * prevButtonSelect and nextButtonSelect still holding the old neighbours when it is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using InControl;
using I2.Loc;

public class LanguageSceneManager : MonoBehaviour
{
    // Method
    #region Method
    private void Awake() {
        // Keeps one instance; a duplicate destroys its GameObject, but Destroy is deferred, so the
        // language line below still runs for it.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // English is the active language until a flag is chosen.
        LocalizationManager.CurrentLanguageCode = "en-US";
    }
    private void Start()
    {
        // The flag at the starting index, as placed in the scene, fixes the carousel centre X and
        // the full-size scale that every later position and scale is derived from.
        initPosButton = arrFlag[buttonSelect].transform.position.x;
        initScaleButton = arrFlag[buttonSelect].transform.localScale.x;

        for (int i = 0; i < arrFlag.Count; i++)
        {
            // Duration 0 turns every flag black at once, so flags outside the three visible slots
            // stay dark.
            arrFlag[i].GetComponent<SpriteRenderer>().DOColor(new Color(0, 0, 0), 0f);
        }
        // -1 matches neither direction branch, so only the neighbour computation and the
        // three-slot layout run, and no flag is sent to the back.
        ChangeFlag(-1);
    }
    private void Update()
    {
        if (!onChangeScene)
        {
            if (InputGameManager.instance.action.Left.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                buttonSelect--;
                // Wraps around: with 4 flags, index 0 moving left becomes 3.
                if (buttonSelect < 0)
                {
                    buttonSelect = arrFlag.Count - 1;
                }
                // Moving left, the old next neighbour leaves view, so dir 1 is passed; moving
                // right passes dir 0 for the old previous one.
                ChangeFlag(1);

                LocalizationManager.CurrentLanguageCode = arrFlag[buttonSelect].GetComponent<Flag>().langCode;
            }
            else if (InputGameManager.instance.action.Right.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"), 0f);
                buttonSelect++;
                if(buttonSelect >= arrFlag.Count)
                {
                    buttonSelect = 0;
                }
                ChangeFlag(0);
                LocalizationManager.CurrentLanguageCode = arrFlag[buttonSelect].GetComponent<Flag>().langCode;
            }

            if (InputGameManager.instance.action.Submit.WasPressed)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0f);
                StartCoroutine(ChangeScene());
            }
        }
    }
    /// <summary>
    /// dir 0 is a move right, 1 a move left, anything else only lays out. Before recomputing
    /// neighbours it sends the flag leaving view to the centre at 0.2 scale, sorting order -2 and
    /// black, so it slides behind the selection.
    /// </summary>
    public void ChangeFlag(int dir)
    {
        if (dir == 0) // berpindah ke kanan
        {
            arrFlag[prevButtonSelect].transform.DOMoveX(initPosButton, durRotation);
            arrFlag[prevButtonSelect].transform.DOScale(new Vector2(initScaleButton * 0.2f, initScaleButton * 0.2f), durRotation);
            arrFlag[prevButtonSelect].transform.GetComponent<SpriteRenderer>().sortingOrder = -2;
            arrFlag[prevButtonSelect].GetComponent<SpriteRenderer>().DOColor(new Color(0, 0, 0), durRotation);
        }
        else if (dir == 1) // berpindah ke kiri
        {
            arrFlag[nextButtonSelect].transform.DOMoveX(initPosButton, durRotation);
            arrFlag[nextButtonSelect].transform.DOScale(new Vector2(initScaleButton * 0.2f, initScaleButton * 0.2f), durRotation);
            arrFlag[nextButtonSelect].transform.GetComponent<SpriteRenderer>().sortingOrder = -2;
            arrFlag[nextButtonSelect].GetComponent<SpriteRenderer>().DOColor(new Color(0, 0, 0), durRotation);
        }

        // Neighbours wrap at both ends: with 4 flags and buttonSelect 0, prev is 3 and next is 1.
        if (buttonSelect - 1 < 0) prevButtonSelect = arrFlag.Count - 1;
        else prevButtonSelect = buttonSelect - 1;
        if (buttonSelect + 1 >= arrFlag.Count) nextButtonSelect = 0;
        else nextButtonSelect = buttonSelect + 1;

        // Stops running tweens on the three visible flags so older tweens do not fight the new
        // layout. With exactly three flags the hidden flag is also a new neighbour (moving right
        // from 0 to 1, old prev 2 becomes next), so its hiding tweens from above are cancelled
        // here.
        arrFlag[prevButtonSelect].transform.DOKill();
        arrFlag[buttonSelect].transform.DOKill();
        arrFlag[nextButtonSelect].transform.DOKill();
        arrFlag[prevButtonSelect].GetComponent<SpriteRenderer>().DOKill();
        arrFlag[buttonSelect].GetComponent<SpriteRenderer>().DOKill();
        arrFlag[nextButtonSelect].GetComponent<SpriteRenderer>().DOKill();

        // On a move right, the flag entering on the right first tweens from the centre at 0.2
        // scale and sorts below the left neighbour.
        if (dir == 0) // geser ke kanan
        {
            // Atur posisi sorting order
            arrFlag[nextButtonSelect].transform.DOMoveX(initPosButton, durRotation);
            arrFlag[nextButtonSelect].transform.DOScale(new Vector2(initScaleButton * 0.2f, initScaleButton * 0.2f), durRotation);
            arrFlag[prevButtonSelect].GetComponent<SpriteRenderer>().sortingOrder = 0;
            arrFlag[nextButtonSelect].GetComponent<SpriteRenderer>().sortingOrder = -1;
        }
        // Mirror of the right move: the flag entering on the left starts from the centre and sorts
        // below the right neighbour.
        if (dir == 1) // geser ke kiri
        {
            // Atur posisi sorting order
            arrFlag[prevButtonSelect].transform.DOMoveX(initPosButton, durRotation);
            arrFlag[prevButtonSelect].transform.DOScale(new Vector2(initScaleButton * 0.2f, initScaleButton * 0.2f), durRotation);
            arrFlag[prevButtonSelect].GetComponent<SpriteRenderer>().sortingOrder = -1;
            arrFlag[nextButtonSelect].GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        // Sorting order 1 keeps the selection drawn over its neighbours (0 and -1) and over the
        // hidden flag (-2).
        arrFlag[buttonSelect].transform.GetComponent<SpriteRenderer>().sortingOrder = 1;

        // Atur warna
        arrFlag[prevButtonSelect].GetComponent<SpriteRenderer>().DOColor(new Color(0.5f, 0.5f, 0.5f), durRotation);
        arrFlag[buttonSelect].GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1), durRotation);
        arrFlag[nextButtonSelect].GetComponent<SpriteRenderer>().DOColor(new Color(0.5f, 0.5f, 0.5f), durRotation);

        // Atur ukuran dan posisi
        arrFlag[prevButtonSelect].transform.DOMoveX((initPosButton) - (4f * 1), durRotation);
        // Targets: prev at centre minus 4, selection at centre, next at centre plus 4; with a
        // centre of 0 that is -4, 0 and 4.
        arrFlag[buttonSelect].transform.DOMoveX((initPosButton) - (4f * 0), durRotation);
        arrFlag[nextButtonSelect].transform.DOMoveX((initPosButton) + (4f * 1), durRotation);

        // Neighbours shrink to half the starting scale while the selection returns to full scale.
        arrFlag[prevButtonSelect].transform.DOScale(new Vector2(initScaleButton * 0.5f, initScaleButton * 0.5f), durRotation);
        arrFlag[buttonSelect].transform.DOScale(new Vector2(initScaleButton * 1f, initScaleButton * 1f), durRotation);
        arrFlag[nextButtonSelect].transform.DOScale(new Vector2(initScaleButton * 0.5f, initScaleButton * 0.5f), durRotation);
    }  
    public System.Collections.IEnumerator ChangeScene()
    {
        SaveDataGame.instance.optionData.lang = LocalizationManager.CurrentLanguageCode;
        // Set before the first yield, so Update ignores input from the next frame on.
        onChangeScene = true;
        whiteFlashUI.DOKill();
        whiteFlashUI.color = new Color(1, 1, 1, 0.8f);
        whiteFlashUI.enabled = true;
        whiteFlashUI.DOFade(0, 1f);
        yield return new WaitForSeconds(1f);
        blackTransitionUI.enabled = true;
        // After the 0.8-alpha white flash has faded for 1 s, the black overlay fades in over 1 s
        // before the main menu loads.
        blackTransitionUI.DOFade(1f, 1f);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Scene_MainMenu", LoadSceneMode.Single);
    }
    #endregion

    // Variable
    #region Variable
    public static LanguageSceneManager instance;
    public List<GameObject> arrFlag = new List<GameObject>();
    public string langCode;
    public float initPosButton;
    public float initScaleButton;
    /// <summary>
    /// Duration in seconds of every carousel move, scale and colour tween.
    /// </summary>
    public float durRotation;
    public int prevButtonSelect = 0;
    public int buttonSelect = 0;
    public int nextButtonSelect = 0;
    public bool onChangeScene;
    public Image whiteFlashUI;
    public Image blackTransitionUI;
    #endregion
} 
