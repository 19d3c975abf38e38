/*
 * Runs the intro and ending cutscene scenes. Start picks the background music by active scene
 * name. In the main ending, it also shows the selected hero's two images and sets the matching
 * speaker text. Update switches the keyboard or gamepad prompt each frame and, when the skip
 * action fires, loads the scene that follows the current one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;

public class Cutscene : MonoBehaviour
{

    public static Cutscene instance;
    public List<Animator> page = new List<Animator>();
    public List<Text> arrText = new List<Text>();
    public GameObject gamepad, keyboard;
    public GameObject arok1, zelos1, sydna1, arok2, zelos2, sydna2;
    public Localize textSpeaker;

    /// <summary>
    /// Keeps one shared instance; a later duplicate destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
	}

    private void Start()
    {
        // Music is stopped first, so a scene without a matching name below stays silent.
        FMODMusicScript.instance.StopMusic();

        if (SceneManager.GetActiveScene().name == "Scene_Intro")
        {
            FMODMusicScript.instance.PlayMusic("event:/BGM/intro");
        }

        if (SceneManager.GetActiveScene().name == "Scene_Ending" )
        {
            FMODMusicScript.instance.PlayMusic("event:/BGM/ending");
            // Only the selected hero's pair of images stays active, and the speaker uses that
            // hero's term. Heroes other than 1 to 3 leave the images and speaker term unchanged.
            if(GlobalCfg.instance.heroSelected == 1)
            {
                arok1.SetActive(true);
                arok2.SetActive(true);
                zelos1.SetActive(false);
                zelos2.SetActive(false);
                sydna1.SetActive(false);
                sydna2.SetActive(false);

                textSpeaker.SetTerm("IntroSpeaker1");
            }
            else if (GlobalCfg.instance.heroSelected == 2)
            {
                arok1.SetActive(false);
                arok2.SetActive(false);
                zelos1.SetActive(true);
                zelos2.SetActive(true);
                sydna1.SetActive(false);
                sydna2.SetActive(false);

                textSpeaker.SetTerm("IntroSpeaker2");
            }
            else if (GlobalCfg.instance.heroSelected == 3)
            {
                arok1.SetActive(false);
                arok2.SetActive(false);
                zelos1.SetActive(false);
                zelos2.SetActive(false);
                sydna1.SetActive(true);
                sydna2.SetActive(true);

                textSpeaker.SetTerm("IntroSpeaker3");
                // For hero 3, "Sydna" is appended to each text's existing term, so every line
                // shows a hero-specific version.
                for (int i = 0; i < arrText.Count; i++)
                {

                    arrText[i].GetComponent<Localize>().SetTerm(arrText[i].GetComponent<Localize>().Term + "Sydna");
                }
            }
        }

        if(SceneManager.GetActiveScene().name == "Scene_Ending1")
        {
            FMODMusicScript.instance.PlayMusic("event:/BGM/ending_arok");
        }
        if (SceneManager.GetActiveScene().name == "Scene_Ending2")
        {
            FMODMusicScript.instance.PlayMusic("event:/BGM/ending_zelos");
        }
        if (SceneManager.GetActiveScene().name == "Scene_Ending3")
        {
            FMODMusicScript.instance.PlayMusic("event:/BGM/ending_sydna");
        }
    }

    void Update()
    {
        // Each frame, the prompt that matches the current input device is shown; any other device
        // type leaves both prompts as they are.
        if (InputGameManager.instance.deviceType == "Keyboard")
        {
            keyboard.SetActive(true);
            gamepad.SetActive(false);
        }
        else if (InputGameManager.instance.deviceType == "Gamepad")
        {
            keyboard.SetActive(false);
            gamepad.SetActive(true);
        }

        // Each ending scene has its own next scene, so the checks below compare against different
        // scene names.
        if (InputGameManager.instance.action.Skip)
        {
            if (SceneManager.GetActiveScene().name == "Scene_Intro")
            {
                // When prologueRelease is set, skipping the intro leads to the demo main menu.
                if (GlobalCfg.instance.prologueRelease)
                {
                    SceneManager.LoadScene("Scene_DemoMainMenu");

                }
                else
                {
                    SceneManager.LoadScene("Scene_MainMenu");
                }
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);

            }

            if (SceneManager.GetActiveScene().name == "Scene_Ending")
            {
                SceneManager.LoadScene("Scene_Result");
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
            }

            // Builds the name from the hero number, so skipping "Scene_Ending2" while hero 2 is
            // selected loads "Scene_EndingEarly".
            if (SceneManager.GetActiveScene().name == "Scene_Ending" + GlobalCfg.instance.heroSelected)
            {
                SceneManager.LoadScene("Scene_EndingEarly");
            }
        }

    }

}
