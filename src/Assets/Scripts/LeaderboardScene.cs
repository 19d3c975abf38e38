/*
 * Drives the leaderboard screen: it picks which board to show, asks LeaderboardCfg to load it, and
 * draws up to three rows at a time with one row highlighted. Awake chooses between weekly mode and
 * normal mode. In weekly mode boards are keyed by week date; normal mode cycles through a fixed
 * list of game modes. Update reads input to change the mode or week, the scope (Global, Friends,
 * User) or the selected row. Each board change resets the scroll window, reloads through
 * LeaderboardCfg.Init and hides the rows until IsShowed() reports data, after which SelectBox
 * redraws them each frame. Submit hands the selected index to LeaderboardDetailScene and opens its
 * panel.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using DG.Tweening;

using Steamworks;

public class LeaderboardScene : MonoBehaviour
{
    /// <summary>
    /// Singleton reference; a second copy destroys its own GameObject in Awake.
    /// </summary>
    public static LeaderboardScene instance;
    
    public int[] detailUserSCore = new int[20];

    /// <summary>
    /// selectLeft indexes leaderboardShowingType (0 to 2) and redSelection, selectUp is the
    /// absolute index of the highlighted entry, and selectMode indexes leaderboardShowingMode in
    /// normal mode.
    /// </summary>
    public int selectLeft, selectUp,selectMode;
    public Text titleLeaderboardMode;
    /// <summary>
    /// Inclusive range of entry indices drawn in the three boxes; it always spans three indices and
    /// slides by one when the selection passes an edge.
    /// </summary>
    public int minShowed, maxShowed;

    public List<BoxLeaderboard> boxLeaderboard = new List<BoxLeaderboard>();
    public List<string> leaderboardShowingType = new List<string>();
    public List<string> leaderboardShowingMode = new List<string>();
    public List<GameObject> redSelection = new List<GameObject>();

    /// <summary>
    /// Either "Weekly" or "Normal", fixed in Awake by scene name; it selects which branch the key1
    /// and key2 handlers in Update take.
    /// </summary>
    public string leaderboardMode;

    /// <summary>
    /// weeklyFrom is the earliest week key1 may step back to; targetWeek is the week currently
    /// shown.
    /// </summary>
    public DateTime weeklyFrom, targetWeek;

	public GameObject arrowLeft, arrowRight;

	void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
        
        // selectLeft indexes this list and redSelection the same way, so the three entries must
        // line up with the three highlight objects.
        leaderboardShowingType.Add("Global");
        leaderboardShowingType.Add("Friends");
        leaderboardShowingType.Add("User");

        // The weekly scene keys boards by date rather than by mode, so the mode list stays empty
        // here, and weeklyFrom is set only once modifier data has arrived.
        if(SceneManager.GetActiveScene().name == "Scene_WeeklyChallenge")
        {

            if (ModifierCfg.instance.isGetModifier)
            {
                string dateFormat = "yyyyMMdd";
                weeklyFrom = DateTime.ParseExact("20200513", dateFormat, null);
            }
            leaderboardMode = "Weekly";
        }
        else
        {
        
            leaderboardMode = "Normal";
            // This order is the cycling order for key1 and key2; selectMode wraps around both
            // ends.
            leaderboardShowingMode.Add("Quest Mode");
            leaderboardShowingMode.Add("Bloodlust I");
            leaderboardShowingMode.Add("Bloodlust II");
            leaderboardShowingMode.Add("Bloodlust III");
            leaderboardShowingMode.Add("Godslayer I");
            leaderboardShowingMode.Add("Godslayer II");
            leaderboardShowingMode.Add("Godslayer III");
            leaderboardShowingMode.Add("Hellrisen I");
            leaderboardShowingMode.Add("Hellrisen II");
            leaderboardShowingMode.Add("Hellrisen III");

            // The first board must match leaderboardShowingMode[0] because selectMode starts at 0.
            LeaderboardCfg.instance.showingMode = "Quest Mode";

        }

        // Start with the first scope, the first mode and entries 0 to 2 in view.
        selectLeft = 0;
        selectMode = 0;
        selectUp = 0;
        minShowed = 0;
        maxShowed = 2;
    }

    public void Init()
    {
        // In weekly mode the current week becomes the target, and the board key is "Weekly " plus
        // that week as ddMMyy; without modifier data showingMode is left unchanged.
        if (leaderboardMode == "Weekly")
        {
            if (ModifierCfg.instance.isGetModifier)
            {
                targetWeek = ModifierCfg.instance.GetCurrentWeekly();
                LeaderboardCfg.instance.showingMode = "Weekly " + ModifierCfg.instance.GetCurrentWeekly().ToString("ddMMyy");
                titleLeaderboardMode.text = "Weekly Challenge - " + ModifierCfg.instance.GetCurrentWeekly().ToString("MMMM dd yyyy");
            }

        }
        // Request the board for the current mode and scope, then hide the three rows; SelectBox
        // fills them again once LeaderboardCfg reports the data as shown.
        LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, leaderboardShowingType[selectLeft], false, 10);
        for (int i = 0; i < 3; i++)
        {
            boxLeaderboard[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the highlight and redraws the three visible rows. goUp 1 moves up, 0 moves down, and
    /// any other value (Update passes -1) only redraws. Moving past the top or bottom of the window
    /// shifts minShowed and maxShowed by one so the selection stays in view. Movement is clamped to
    /// 0 and totUserLeaderboard - 1.
    /// </summary>
    void SelectBox(int goUp)
    {
        if (goUp == 1 && selectUp > 0)
        {
            // Example: with the window at 2..4 and selectUp 2, pressing up shifts the window to
            // 1..3 and selectUp becomes 1.
            if (selectUp == minShowed)
            {
                minShowed -= 1;
                maxShowed -= 1;
            }
            selectUp -= 1;
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
        }

        if (goUp == 0 && selectUp < LeaderboardCfg.instance.totUserLeaderboard - 1)
        {
            if (selectUp == maxShowed)
            {
                minShowed += 1;
                maxShowed += 1;
            }
            selectUp += 1;
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
        }

        // counter maps each visible entry onto box 0, 1 or 2; it advances only for indices inside
        // the window, so box counter shows entry minShowed + counter.
        int counter = 0;
        for (int i = 0; i < 10; i++)
        {
            if (i < LeaderboardCfg.instance.totUserLeaderboard)
            {
                if (i >= minShowed && i <= maxShowed)
                {
                    boxLeaderboard[counter].gameObject.SetActive(true);

                    boxLeaderboard[counter].txtRank.GetComponent<Text>().text = LeaderboardCfg.instance.GetUserRank(i).ToString();
                    boxLeaderboard[counter].txtScore.GetComponent<Text>().text = LeaderboardCfg.instance.GetUserScore(i).ToString();
                    boxLeaderboard[counter].txtUser.GetComponent<Text>().text = LeaderboardCfg.instance.GetUserAccountName(i);
                    boxLeaderboard[counter].profile.GetComponent<RawImage>().texture = LeaderboardCfg.instance.GetUserProfile(i);

                    // Example: with the window at 1..3 and selectUp 2, box 1 matches 1 + 1 and is
                    // drawn at full alpha, while boxes 0 and 2 are dimmed to 0.2. DOFade with a
                    // zero duration sets the alpha at once.
                    if (selectUp != counter + minShowed)
                    {
                        boxLeaderboard[counter].gameObject.GetComponent<Image>().DOFade(0.2f, 0);
                        boxLeaderboard[counter].txtRank.GetComponent<Text>().DOFade(0.2f, 0);
                        boxLeaderboard[counter].txtScore.GetComponent<Text>().DOFade(0.2f, 0);
                        boxLeaderboard[counter].txtUser.GetComponent<Text>().DOFade(0.2f, 0);
                        boxLeaderboard[counter].profile.GetComponent<RawImage>().DOFade(0.2f, 0);
                        boxLeaderboard[counter].boxRank.GetComponent<Image>().DOFade(0.2f, 0);


                    }
                    else
                    {
                        boxLeaderboard[counter].gameObject.GetComponent<Image>().DOFade(1, 0);
                        boxLeaderboard[counter].txtRank.GetComponent<Text>().DOFade(1, 0);
                        boxLeaderboard[counter].txtScore.GetComponent<Text>().DOFade(1, 0);
                        boxLeaderboard[counter].txtUser.GetComponent<Text>().DOFade(1, 0);
                        boxLeaderboard[counter].profile.GetComponent<RawImage>().DOFade(1, 0);
                        boxLeaderboard[counter].boxRank.GetComponent<Image>().DOFade(1, 0);
                    }


                    counter++;
                }
            }
            else
            {
                // Window slots past the end of the board hide their box, so a board with two
                // entries shows boxes 0 and 1 and hides box 2.
                if (i >= minShowed && i <= maxShowed)
                {
                    boxLeaderboard[counter].gameObject.SetActive(false);
                    counter++;
                }
            }
        }
    }

    void Update()
    {
        // While LeaderboardCfg reports the board as shown, only the redraw runs and no input is
        // read this frame.
        if(LeaderboardCfg.instance.IsShowed())
        {
            SelectBox(-1);
            Debug.Log("Masuk");
        }
        else
        {
            // key1 steps backward, to the previous week or the previous mode with wrap-around, and
            // is ignored while the detail or stats panel is open.
            if (InputGameManager.instance.action.key1.WasPressed && !HomeManager.instance.panelLeaderboardDetail.activeSelf && !HomeManager.instance.panelLeaderboardStats.activeSelf)
            {
                // Any board change restarts at the top entry with the window at 0..2.
                minShowed = 0;
                maxShowed = 2;
                selectUp = 0;

                if (leaderboardMode == "Weekly")
                {
                    targetWeek = targetWeek.AddDays(-7);
                    // A step before weeklyFrom is undone, so repeated presses keep the earliest
                    // week shown.
                    if (DateTime.Compare(targetWeek, weeklyFrom) < 0)
                    {
                        targetWeek = targetWeek.AddDays(7);
                    }
                    LeaderboardCfg.instance.showingMode = "Weekly " + targetWeek.ToString("ddMMyy");
                    titleLeaderboardMode.text = "Weekly Challenge - " + targetWeek.ToString("MMMM dd yyyy");
                }
                else
                {
                    // Wraps from the first mode to the last: with the ten modes listed in Awake,
                    // selectMode 0 becomes 9.
                    selectMode--;
                    if (selectMode < 0)
                    {
                        selectMode = leaderboardShowingMode.Count - 1;
                    }
                    LeaderboardCfg.instance.showingMode = leaderboardShowingMode[selectMode];
                    titleLeaderboardMode.text = leaderboardShowingMode[selectMode].ToUpper();

                }
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, leaderboardShowingType[selectLeft], false, 10);
                for (int i = 0; i < 3; i++)
                {
                    boxLeaderboard[i].gameObject.SetActive(false);
                }
            }

            // key2 mirrors key1 going forward: weeks may not pass the current weekly date, and
            // modes wrap from the last back to 0.
            if (InputGameManager.instance.action.key2.WasPressed && !HomeManager.instance.panelLeaderboardDetail.activeSelf && !HomeManager.instance.panelLeaderboardStats.activeSelf)
            {
                minShowed = 0;
                maxShowed = 2;
                selectUp = 0;

                if (leaderboardMode == "Weekly")
                {
                    targetWeek = targetWeek.AddDays(7);
                    if (DateTime.Compare(targetWeek, ModifierCfg.instance.GetCurrentWeekly()) > 0)
                    {
                        targetWeek = targetWeek.AddDays(-7);
                    }
                    LeaderboardCfg.instance.showingMode = "Weekly " + targetWeek.ToString("ddMMyy");
                    titleLeaderboardMode.text = "Weekly Challenge - " + targetWeek.ToString("MMMM dd yyyy");
                }
                else
                {
                    selectMode++;
                    if (selectMode >= leaderboardShowingMode.Count)
                    {
                        selectMode = 0;
                    }
                    LeaderboardCfg.instance.showingMode = leaderboardShowingMode[selectMode];
                    titleLeaderboardMode.text = leaderboardShowingMode[selectMode].ToUpper();
                }

                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, leaderboardShowingType[selectLeft], false, 10);
                for (int i = 0; i < 3; i++)
                {
                    boxLeaderboard[i].gameObject.SetActive(false);
                }
            }

            if (!HomeManager.instance.panelLeaderboardDetail.activeSelf && !HomeManager.instance.panelLeaderboardStats.activeSelf)
            {
                // Left and Right move among the three scopes without wrapping, and the red marker
                // follows the selection.
                if (InputGameManager.instance.action.Left.WasPressed && selectLeft > 0)
                {
                    minShowed = 0;
                    maxShowed = 2;
                    selectUp = 0;
                    redSelection[selectLeft].SetActive(false);
                    selectLeft -= 1;
                    redSelection[selectLeft].SetActive(true);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                    LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, leaderboardShowingType[selectLeft], false, 10);
                    for (int i = 0; i < 3; i++)
                    {
                        boxLeaderboard[i].gameObject.SetActive(false);
                    }
                }
                if (InputGameManager.instance.action.Right.WasPressed && selectLeft < 2)
                {
                    minShowed = 0;
                    maxShowed = 2;
                    selectUp = 0;
                    redSelection[selectLeft].SetActive(false);
                    selectLeft += 1;
                    redSelection[selectLeft].SetActive(true);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
                    LeaderboardCfg.instance.Init(LeaderboardCfg.instance.showingMode, leaderboardShowingType[selectLeft], false, 10);
                    for (int i = 0; i < 3; i++)
                    {
                        boxLeaderboard[i].gameObject.SetActive(false);
                    }
                }
                if (InputGameManager.instance.action.Up.WasPressed)
                {
                    SelectBox(1);
                }
                if (InputGameManager.instance.action.Down.WasPressed)
                {
                    SelectBox(0);
                }

                if (!HomeManager.instance.panelLeaderboardDetail.activeSelf && !HomeManager.instance.panelLeaderboardStats.activeSelf)
                {
                    // Detail opens only when the first row is visible, meaning data has been
                    // drawn, and the main leaderboard panel is active; selectUp is the absolute
                    // entry index, not the box index.
                    if (InputGameManager.instance.action.Submit.WasPressed && boxLeaderboard[0].gameObject.activeSelf && HomeManager.instance.panelLeaderboard.activeSelf)
                    {
                        LeaderboardDetailScene.instance.idx = selectUp;
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("relicPopup"));
                        HomeManager.instance.panelLeaderboardDetail.SetActive(true);
						HomeManager.instance.panelLeaderboardStats.SetActive(false);
						HomeManager.instance.panelLeaderboardMain.SetActive(false);
						LeaderboardDetailScene.instance.Init();
                        arrowLeft.SetActive(false);
                        arrowRight.SetActive(false);

                        LeaderboardDetailScene.instance.txtLeaderboardMode.GetComponent<I2.Loc.Localize>().SetTerm("Stats");
                        LeaderboardDetailScene.instance.txtLeaderboardMode2.GetComponent<I2.Loc.Localize>().SetTerm("Stats");


                    }
                }
            
            }
        }
        
    }
}
