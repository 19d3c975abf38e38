/*
 * Plays the life-loss scene. It fades in from black, shows one heart per remaining assist life,
 * spends one life, and animates that heart fading out. About four seconds later it fades back to
 * black and either restarts the current world or loads the result scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ResurrectScene: MonoBehaviour
{
    public List<Image> heart =new List<Image>();
    public List<Image> whiteHeart = new List<Image>();
    public Image blackUI;

    public Animator animChar;

    void Awake()
    {
        blackUI.gameObject.SetActive(true);
        blackUI.DOFade(0, 0.5f);
    }

    // Start is called before the first frame update
    void Start()
    {
        animChar.Play("Char" + GlobalCfg.instance.heroSelected);
        for (int i = 0; i < 3; i++)
        {
            // Heart i shows when i <= assistLife, so assistLife 1 shows hearts 0 and 1; both lists
            // need at least three entries.
            if (i <= GameCfg.instance.assistLife)
            {
                heart[i].gameObject.SetActive(true);
                whiteHeart[i].gameObject.SetActive(true);
            }
            else
            {
                heart[i].gameObject.SetActive(false);
                whiteHeart[i].gameObject.SetActive(false);
            }
        }
        // After this decrement, assistLife+1 in StartAnimation points at the heart just spent: 1
        // becomes 0, and heart 1 animates.
        GameCfg.instance.assistLife--;
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        yield return new WaitForSeconds(1f);
        whiteHeart[GameCfg.instance.assistLife+1].DOFade(1,0.5f);
        yield return new WaitForSeconds(0.5f);
        whiteHeart[GameCfg.instance.assistLife+1].DOFade(0,0.5f);
        heart[GameCfg.instance.assistLife+1].DOFade(0, 0.5f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalReleased"));
        yield return new WaitForSeconds(2f);
        blackUI.DOFade(1, 0.5f);
        yield return new WaitForSeconds(0.5f);


        // A value of 0 or more after the decrement means a life was left, so the world reloads
        // with score and target reset to initScore; world 4 sets showBoss4 first.
        if (GameCfg.instance.assistLife >= 0)
        {
            SoundManagerScript.instance.StopAllCoroutines();
            SoundManagerScript.instance.StartCoroutine(SoundManagerScript.instance.PlayInGameMusic(true));
            ScoreManager.instance.SetScore(ScoreManager.instance.initScore);
            ScoreManager.instance.targetScore = ScoreManager.instance.initScore;
            if (GameManager.instance.world == 4)
                GameManager.instance.showBoss4 = true;
            SceneManager.LoadScene("Scene_InGame"+GameManager.instance.world,LoadSceneMode.Single);
        }
        else
            SceneManager.LoadScene("Scene_Result", LoadSceneMode.Single);


    }
}
