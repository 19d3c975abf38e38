/*
 * Shows a scrolling list of enemy entries, one per id in listArrEnemy, along with the selected
 * entry's localized name and description, its animation and an "n/total" page counter. Awake
 * clones the grim template once for each extra id, stacks the clones 35 units apart and records
 * the first ten positions in arrPos as the visible slots. InitScreen resets the selection and the
 * window and masks enemies whose grimmoire save flag is '0'. Update moves selectGrim with Up and
 * Down, and when the selection leaves the window it shifts posPage and copies slot positions onto
 * the entries now shown. arrGrim, arrPos and listArrEnemy share indices, so listArrEnemy must be
 * filled before Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;

using I2.Loc;

public class GrimmoireManager : MonoBehaviour
{
	
	public GameObject grim, scroll, cursor, scrollPlug, txtTitle, txtDesc;
	
	/// <summary>
	/// Last direction acted on: 3 for Up, 1 for Down and -1 when neither is held. A held key acts
	/// again only when its repeat timer fires.
	/// </summary>
	public int goButton;
	
	public GameObject gamepad, keyboard;

 	public DurationObj duration;

	/// <summary>
	/// posPage is the index of the first visible entry and limitLine sets the window size. Update
	/// shows indices posPage to posPage+limitLine-1, which is nine entries when limitLine is 9.
	/// </summary>
	public int posPage, limitLine;
	public GameObject enemy;
	public int selectGrim;
	public UnityEngine.UI.Text paging;

    /// <summary>
    /// Enemy ids. Id n reads grimmoire character n-1, uses the terms "Grim" and "DscGrim" followed
    /// by n-1, and plays the animator state "Enemy" followed by n.
    /// </summary>
    public int[] listArrEnemy;

    public List<GameObject> arrGrim = new List<GameObject>();
    /// <summary>
    /// Slot positions for the visible window, taken from the first entries in Awake. Every window
    /// refresh copies them onto whichever entries are shown.
    /// </summary>
    public List<Vector2> arrPos = new List<Vector2>();

    public void InitScreen()
    {
        posPage = 0;
        limitLine = 9;
        selectGrim = 0;

		// Starting posPage at -1 with the inclusive bound below shows indices 0 to 8 in slots 0 to
		// 8. The first Down that reaches index 8 moves posPage to 0 without hiding anything, and
		// reaching index 9 is the first move that scrolls the window.
		posPage--;
		int tempInt = 0;

		for (int i = 0; i < listArrEnemy.Length; i++)
		{
			arrGrim[i].SetActive(true);
			// A '0' in the save string marks the enemy as locked, so its list label is replaced by
			// a mask.
			if (SaveDataGame.instance.gameData.grimmoire[listArrEnemy[i]-1] == '0')
			{
				arrGrim[i].GetComponent<UnityEngine.UI.Text>().text = "?????";
			}

			if (i >= posPage && i <= posPage + limitLine)
			{
				arrGrim[i].SetActive(true);
				arrGrim[i].transform.localPosition = arrPos[tempInt];
				tempInt++;
			}
			else
			{
				arrGrim[i].SetActive(false);
			}
		}

		// Only the cursor's y follows the selected entry, in world space, so the cursor stays in
		// its own column.
		cursor.transform.position = new Vector2(cursor.transform.position.x, arrGrim[selectGrim].transform.position.y);

		txtTitle.GetComponent<Localize>().SetTerm("Grim" + (listArrEnemy[selectGrim] - 1));
		txtDesc.GetComponent<Localize>().SetTerm("DscGrim" + (listArrEnemy[selectGrim] - 1));

		// The placeholders are written after the SetTerm calls, so they are the last text assigned
		// for a locked enemy. The near-black tint hides its sprite.
		if (SaveDataGame.instance.gameData.grimmoire[listArrEnemy[selectGrim]-1] == '0')
		{
			txtTitle.GetComponent<UnityEngine.UI.Text>().text = "????";
			txtDesc.GetComponent<UnityEngine.UI.Text>().text = "????";
			enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(0.05f, 0.05f, 0.05f);
		}
		else
		{
			enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1);
		}

		enemy.GetComponent<Animator>().Play("Enemy" + listArrEnemy[selectGrim]);
		paging.text = (selectGrim + 1) + "/" + arrGrim.Count;

		// Any other device type leaves both hint objects as they were.
		if (InputGameManager.instance.deviceType == "Keyboard")
		{
			gamepad.SetActive(false);
			keyboard.SetActive(true);
		}
		else if (InputGameManager.instance.deviceType == "Gamepad")
		{
			gamepad.SetActive(true);
			keyboard.SetActive(false);
		}
	}

	void Awake()
	{
		duration = GetComponent<DurationObj>();

        arrGrim.Add(grim);

        posPage = 0;
        limitLine = 9;

        // The template stays at index 0, so its position becomes slot 0. The loop below starts at
        // 1 and creates only the other entries.
        arrPos.Add(arrGrim[0].transform.localPosition);

        for (int i = 1; i < listArrEnemy.Length; i++)
        {
            arrGrim.Add(Instantiate(grim, grim.transform.parent));
			arrGrim[i].GetComponent<Localize>().SetTerm("Grim" + (listArrEnemy[i]-1));
			// Each clone sits 35 units below the previous entry. For example, a template at local
			// y 0 gives clones at -35, -70 and so on.
			arrGrim[i].GetComponent<RectTransform>().localPosition = new Vector2(arrGrim[i].GetComponent<RectTransform>().localPosition.x, arrGrim[i-1].GetComponent<RectTransform>().localPosition.y - 35);

			// Indices 0 to 9 supply ten slots, one more than the nine the Update window assigns.
			if (i <= limitLine) arrPos.Add(arrGrim[i].transform.localPosition);

            if (i >= posPage && i <= posPage + limitLine)
			{
                arrGrim[i].SetActive(true);
			}
			else
			{
                arrGrim[i].SetActive(false);
			}
        }
		cursor.transform.position = new Vector2(cursor.transform.position.x, arrGrim[selectGrim].transform.position.y);

		// Outside expo builds the detail text starts on the first entry's terms.
		if (GlobalCfg.instance.expoBuildRelease == false)
		{
			txtTitle.GetComponent<Localize>().SetTerm("Grim" + (listArrEnemy[selectGrim] - 1));
			txtDesc.GetComponent<Localize>().SetTerm("DscGrim" + (listArrEnemy[selectGrim] - 1));
		}

		paging.text = (selectGrim + 1) + "/" + arrGrim.Count;
	}

    // Update is called once per frame
    void Update()
    {
        if (InputGameManager.instance.action.Up)
        {
			bool rollUpRepeat = false;

			// On the first frame of a press the move happens at once and a 0.6 s timer starts.
			// Each time DurationObj reports "RollUp" ended, a 0.1 s timer starts and the move
			// repeats, so holding the key gives a pause followed by fast stepping.
			if (duration.OnEnded("RollUp"))
			{
				duration.AddDuration("RollUp", 0.1f);
				rollUpRepeat = true;
			}

			if (!duration.IsRunning("RollUp")) duration.AddDuration("RollUp", 0.6f);

			// The move happens on a fresh press (goButton was not 3) or on a repeat tick, so a
			// held key does not step every frame.
			if (goButton != 3 || rollUpRepeat)
			{
				goButton = 3;
				if (selectGrim > 0)
				{
					selectGrim--;

					// Scroll up one row when the selection moves above the first visible entry.
					if (selectGrim <= posPage - 1)
					{
						posPage--;

						int tempInt = 0;

						for (int i = 0; i < listArrEnemy.Length; i++)
						{
							// Visible entries take slots in order, so entry posPage gets
							// arrPos[0]. Hidden entries keep their old positions until they are
							// shown again.
							if (i >= posPage && i < posPage + limitLine)
							{
								arrGrim[i].SetActive(true);
								arrGrim[i].transform.localPosition = arrPos[tempInt];
								tempInt++;
							}
							else
							{
								arrGrim[i].SetActive(false);
							}
						}
					}

					// This runs after the window refresh because it reads the entry's new world
					// position.
					cursor.transform.position = new Vector2(cursor.transform.position.x, arrGrim[selectGrim].transform.position.y);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));

					txtTitle.GetComponent<Localize>().SetTerm("Grim" + (listArrEnemy[selectGrim] - 1));
					txtDesc.GetComponent<Localize>().SetTerm("DscGrim" + (listArrEnemy[selectGrim] - 1));

					enemy.GetComponent<Animator>().Play("Enemy" + listArrEnemy[selectGrim]);
					paging.text = (selectGrim + 1) + "/" + arrGrim.Count;

					if (SaveDataGame.instance.gameData.grimmoire[listArrEnemy[selectGrim]-1] == '0')
					{
						txtTitle.GetComponent<UnityEngine.UI.Text>().text = "????";
						txtDesc.GetComponent<UnityEngine.UI.Text>().text = "????";
						enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(0.05f, 0.05f, 0.05f);
					}
					else
					{
						enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1);
					}
				}
			}
		}
		else if (InputGameManager.instance.action.Down)
		{
			bool rollDownRepeat = false;

            // Only Down refreshes the 25 s "IdleToVideo" timer; Up leaves it alone.
            duration.AddDuration("IdleToVideo", 25f);

            if (duration.OnEnded("RollDown"))
			{
				duration.AddDuration("RollDown", 0.1f);
				rollDownRepeat = true;
			}

			if (!duration.IsRunning("RollDown")) duration.AddDuration("RollDown", 0.6f);

			if (goButton != 1 || rollDownRepeat)
			{
				goButton = 1;
				// The Count-2 bound keeps selectGrim at or below the last index after the
				// increment.
				if (selectGrim <= arrGrim.Count - 2)
				{
					selectGrim++;

					// Example: with posPage 0, moving to index 9 gives 9 >= 0+9, so posPage
					// becomes 1 and indices 1 to 9 are shown.
					if (selectGrim >= posPage + limitLine)
					{
						posPage++;

						int tempInt = 0;

						for (int i = 0; i < listArrEnemy.Length; i++)
						{
							if (i >= posPage && i < posPage + limitLine)
							{
								arrGrim[i].SetActive(true);
								arrGrim[i].transform.localPosition = arrPos[tempInt];
								tempInt++;
							}
							else
							{
								arrGrim[i].SetActive(false);
							}
						}
					}

					cursor.transform.position = new Vector2(cursor.transform.position.x, arrGrim[selectGrim].transform.position.y);
					SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonList"));
					
					txtTitle.GetComponent<Localize>().SetTerm("Grim" + (listArrEnemy[selectGrim] - 1));
					txtDesc.GetComponent<Localize>().SetTerm("DscGrim" + (listArrEnemy[selectGrim] - 1));

					enemy.GetComponent<Animator>().Play("Enemy" + listArrEnemy[selectGrim]);
					paging.text = (selectGrim + 1) + "/" + arrGrim.Count;

					if (SaveDataGame.instance.gameData.grimmoire[listArrEnemy[selectGrim]-1] == '0')
					{
						txtTitle.GetComponent<UnityEngine.UI.Text>().text = "????";
						txtDesc.GetComponent<UnityEngine.UI.Text>().text = "????";
						enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(0.05f, 0.05f, 0.05f);
					}
					else
					{
						enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1);
					}
				}
			}
		}
		else
		{
			// Releasing both keys clears the direction and stops the repeat timers, so the next
			// press acts immediately.
			goButton = -1;

			duration.StopDuration("RollDown");
			duration.StopDuration("RollUp");
		}
	}

	/// <summary>
	/// Replays the selected enemy's animation, sets its tint and re-masks the list label of every
	/// locked enemy. Here the locked tint is 0.2 grey, while InitScreen and Update use 0.05.
	/// </summary>
	public void SetAnimationEnemy()
    {
		enemy.GetComponent<Animator>().Play("Enemy" + listArrEnemy[selectGrim]);

		if (SaveDataGame.instance.gameData.grimmoire[listArrEnemy[selectGrim]-1] == '0')
		{
			enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(0.2f, 0.2f, 0.2f);
		}
		else
		{
			enemy.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1);
		}

		// title
		for (int i = 0; i < listArrEnemy.Length; i++)
        {
			if (SaveDataGame.instance.gameData.grimmoire[listArrEnemy[i] - 1] == '0')
            {
				arrGrim[i].GetComponent<UnityEngine.UI.Text>().text = "?????";
			}
		}
	}
}
