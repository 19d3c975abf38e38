/*
 * Runs the end-of-run rank screen. It shows the character chosen by GlobalCfg.heroSelected and
 * picks a rank index by placing the ScoreManager score in the RankCfg ranges. A timed coroutine
 * then reveals the white and red rank badges and destroys the run's manager objects. After three
 * seconds it loads a menu scene chosen by the GlobalCfg build flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class RankManager : MonoBehaviour
{
    public Image whiteFlashUI;
    public Image blackTransitionUI;

    public int rank;

    public Text txtScore;

    public GameObject RankWhite;
    public GameObject RankRed;

    public GameObject char1;
    public GameObject char2;

    private void Start()
    {
        if (GlobalCfg.instance.heroSelected == 1)
        {
            char1.SetActive(true);
            char2.SetActive(false);
        }
        else {
            char1.SetActive(false);
            char2.SetActive(true);
        }

        // Checks the first four ranges in order and keeps only the first match, so where ranges
        // overlap the lower index wins; if no range contains the score, rank stays -1. In prologue
        // builds each upper bound is widened by 900: with min 1000 and max 1999, a score of 2500
        // ranks there only in a prologue build.
        rank = -1;
        for(int i=0; i<4; i++)
        {
            if(rank == -1)
            {
                if (GlobalCfg.instance.prologueRelease)
                {
                    if (ScoreManager.instance.GetScore() >= RankCfg.instance.min[i] && ScoreManager.instance.GetScore() <= RankCfg.instance.max[i] + 900) { rank = i; }
                }
                else
                {
                    if (ScoreManager.instance.GetScore() >= RankCfg.instance.min[i] && ScoreManager.instance.GetScore() <= RankCfg.instance.max[i]) { rank = i; }
                }
            }
        }

        StartCoroutine(RankScene());
    }

    IEnumerator RankScene()
    {
        RankRed.SetActive(false);
        RankWhite.SetActive(false);
        blackTransitionUI.enabled = true;
        blackTransitionUI.DOFade(0f, 0.2f);

        txtScore.text = ScoreManager.instance.GetScore().ToString();

        yield return new WaitForSeconds(0.7f);

        // Read before the badge is snapped to scale 10, so the tween below returns it to its
        // authored size.
        Vector3 scaleRank = RankWhite.transform.localScale;

        RankWhite.SetActive(true);

        RankWhite.GetComponent<Animator>().Play("Rank" + rank.ToString());
        RankWhite.transform.DOScale(10f, 0f);
        RankWhite.transform.DOScale(scaleRank, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.2f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"));
        whiteFlashUI.enabled = true;
            whiteFlashUI.color = new Color(1, 1, 1, 0.8f);
            whiteFlashUI.DOFade(0, 1f);
            
        MainCamera.instance.CamShakePreset(false, "HitShake");

        RankRed.SetActive(true);
        RankRed.GetComponent<Animator>().Play("RankRed" + rank.ToString());

        Destroy(GameManager.instance.gameObject);
        if (PowerUpManager.instance != null)
        {
            Destroy(PowerUpManager.instance.gameObject);
        }
        if (TalentManager.instance != null)
        {
            Destroy(TalentManager.instance.gameObject);
        }
        if (GlobalGameManager.instance != null)
        {
            Destroy(GlobalGameManager.instance.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the static reference is cleared
        // now to keep later code this frame from reaching the destroyed manager.
        GameManager.instance = null;

        yield return new WaitForSeconds(3f);

        if (GlobalCfg.instance.expoBuildRelease)
        {
            if (GlobalCfg.instance.prologueRelease)
            {
				SceneManager.LoadScene("Scene_DemoMainMenu");
            }
            else
            {
                SceneManager.LoadScene("Scene_DemoMainMenu");
            }
        }
        else {
            SceneManager.LoadScene("Scene_MainMenu");
        }
    }
}
