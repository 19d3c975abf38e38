/*
 * Ends one cutscene page: it can hide this page and show the next one, load a scene, or both, and
 * it plays sound effects by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PageCutscene : MonoBehaviour
{
    public Animator nextPage;
    public string nextScene;

    void NextScene()
    {
        if (nextPage != null)
        {
            gameObject.SetActive(false);
            nextPage.gameObject.SetActive(true);           
        }

        // A blank nextScene skips loading; in prologue releases a request for the main menu loads
        // the demo main menu instead.
        if (nextScene != "")
        {
            if(nextScene == "Scene_MainMenu")
            {
                if (GlobalCfg.instance.prologueRelease)
                {
                    SceneManager.LoadScene("Scene_DemoMainMenu");
                }
                else {
                    SceneManager.LoadScene(nextScene);
                }
            }
            else
            {
                SceneManager.LoadScene(nextScene);
            }
            
        }
    }

    public void PlaySFX(string sfx)
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load(sfx));
    }
}
