/*
 * Builds the modifier catalogue from the ModifierCSV resource and picks a weekly modifier set that
 * is the same for every run in a given week. Awake sorts available modifiers into positive,
 * low-negative and high-negative lists. Start, or GetCurrentDateOnline once canCheck is set, sends
 * an asynchronous web request for the date. FixedUpdate waits until currentTempDate is no longer
 * the default DateTime, derives that week's Wednesday and calls PickModifier. PickModifier seeds
 * UnityEngine.Random from that Wednesday and restores the earlier random state when it is done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using System.IO;
using System.Net;

public partial class ModifierCfg : MonoBehaviour {

	#region Singleton
	public static ModifierCfg instance;
	#endregion

	public iniParser cfg;

	/// <summary>
	/// These lists hold row indexes into effect, score and the other arrays, not modifier ids;
	/// idModifier maps a row index to the id in column 0.
	/// </summary>
	public List<int> idxModifierPositive = new List<int>();
	public List<int> idxModifierNegativeLow = new List<int>();
	public List<int> idxModifierNegativeHigh = new List<int>();
	public List<int> idModifier = new List<int>();
	public List<int> idxModifierPicked = new List<int> (); // modifier yang dipilih

	public int charModifier;
	public string[] effect;
	public int[] score;
	public bool[] available;
	public char[] kategori;
	public string[] anti;
	public int totModifier;
	public bool isGetModifier = false;
	public bool isChallengeActive = false;
	public int weeklyScore = 0;
	public static bool canCheck;
	// random parameter
	public UnityEngine.Random.State oldState;
	public int seedChallenge;

	#region Online
	public static DateTime currentTempDate;
	public DateTime currentWeekly;
	public DateTime currentDate;
	public DateTime dateEnds;
	public int endDays;
	public int endHours;
	public int endMinutes;
	public int endSeconds;
	public DurationObj dur;
	#endregion

	void Awake () {
		if (instance == null) { // First awake
			instance = this;

			// The first row is a header and the last row is skipped, as after a trailing newline,
			// so totModifier is the row count minus two.
			string[] arrRow = Resources.Load<TextAsset>("ModifierCSV").text.Split(new char[] {'\n'});
			totModifier = arrRow.Length-2;
			effect = new string[totModifier];
			score = new int[totModifier];
			available = new bool[totModifier];
			kategori = new char[totModifier];
			anti = new string[totModifier];
			dur = GetComponent<DurationObj> ();
			for (int i = 1; i < arrRow.Length-1; i++) {
				string[] arrCol = arrRow[i].Split(new char[] {';'});
				idModifier.Add (int.Parse(arrCol [0]));
				effect[i-1] = arrCol [1];
				// Available only when columns 3 and 4 both start with 'v'.
				if ((arrCol [3][0] == 'v') && (arrCol [4][0] == 'v')) {
					available[i-1] = true;
				} else {
					available[i-1] = false;
				}
				// mengumpulkan index yang udah avaiable & negative, memisah antara easy & hard
				if ((effect[i-1] == "-") && available[i-1]) {
					// Column 6 splits available negatives: 2 or less goes to the low list,
					// anything higher to the high list.
					if (int.Parse (arrCol [6]) <= 2) {
						idxModifierNegativeLow.Add (i - 1);
					} else {
						idxModifierNegativeHigh.Add (i - 1);
					}
				// mengumpulkan index yang udah avaiable & positive
				} else if ((effect[i-1] == "+") && available[i-1]) {
					idxModifierPositive.Add (i - 1);
				} 
				score[i-1] = int.Parse(arrCol [2]);
				// A category containing stage becomes 'G'; any other takes its first letter
				// upper-cased.
				if (arrCol [5].IndexOf ("stage") != -1) {
					kategori [i - 1] = 'G';
				} else {
					kategori [i - 1] = arrCol[5].ToUpper()[0];
				}
				anti[i-1] = arrCol [7];	
			} // end of for (int i = 1; i < arrRow.Length-1; i++) {
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
	void Start () {
		if (GlobalCfg.instance.onlineEnable && GlobalCfg.instance.isOnline) {
			GetCurrentDateAndTimeFromInternetAsync ();
		}
		canCheck = false;
	}
	public void GetCurrentDateOnline () {
		if (GlobalCfg.instance.onlineEnable && GlobalCfg.instance.isOnline && canCheck) {
			GetCurrentDateAndTimeFromInternetAsync ();
		}
	}
	public DateTime GetCurrentWeekly () {
		return currentWeekly;
	}
	public DateTime GetCurrentDate () {
		return currentDate;
	}
	/// <summary>
	/// Returns as soon as the request starts, with the proxy disabled; the response goes to
	/// ReadGetDateAndTimeCallback asynchronously.
	/// </summary>
	public static void GetCurrentDateAndTimeFromInternetAsync() {
		HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create (dateUrl);
		webRequest.Method = "GET"; 
		webRequest.Proxy = null;
		webRequest.BeginGetResponse (new AsyncCallback (ReadGetDateAndTimeCallback), webRequest);
	}
	public void PickModifier () {
		// The seed is the week's Wednesday as a ddMMyy number, so every pick within one week draws
		// the same sequence.
		seedChallenge = int.Parse(currentWeekly.ToString("ddMMyy"));
		oldState = UnityEngine.Random.state;
		UnityEngine.Random.InitState(seedChallenge);
		int currIdx = UnityEngine.Random.Range (0, idxModifierPositive.Count);
		idxModifierPicked.Add (idxModifierPositive [currIdx]);
		int currIdx2 = 0;
		int count = 0;
		bool canAdd = false;
		// force pick the negative high once
		while (!canAdd && count <= 10) {
			canAdd = true;
			currIdx2 = UnityEngine.Random.Range (0, idxModifierNegativeHigh.Count);
			string[] arrCol = anti[idxModifierNegativeHigh [currIdx2]].Split(new char[] {','});
			foreach (string v in arrCol) {
				int n;
				if ((int.TryParse(v, out n) == true) && (idModifier[idxModifierPicked [0]] == n)) {
					canAdd = false;
				}
			}
			count++;
			if (!canAdd) idxModifierNegativeHigh.RemoveAt (currIdx2);
		}
		idxModifierPicked.Add (idxModifierNegativeHigh [currIdx2]);
		// force the negative low 2x
		for (int i = 1; i < 3; i++) {
			canAdd = false;
			count = 0;
			while (!canAdd && count <= 10) {
				canAdd = true;
				currIdx2 = UnityEngine.Random.Range (0, idxModifierNegativeLow.Count);
				string[] arrCol = anti[idxModifierNegativeLow [currIdx2]].Split(new char[] {','});
				foreach (string v in arrCol) {
					int n;
					if ((int.TryParse(v, out n) == true) && (idModifier[idxModifierPicked [0]] == n)) {
						canAdd = false;
					}
				}
				count++;
				if (!canAdd) idxModifierNegativeLow.RemoveAt (currIdx2);
			}
			idxModifierPicked.Add (idxModifierNegativeLow [currIdx2]);
			// Removing the chosen low negative keeps the second low pick from repeating the first.
			idxModifierNegativeLow.RemoveAt (currIdx2);
		}
		if ((SceneManager.GetActiveScene ().name == "Scene_MainMenu") || (SceneManager.GetActiveScene ().name == "Scene_WeeklyChallenge")) {
			// Integer Range excludes its upper bound, so the challenge hero is 1, 2 or 3.
			GlobalCfg.instance.heroSelectedChallenge = UnityEngine.Random.Range (1, 4);
		}
		// Restoring the saved state keeps the fixed weekly seed from shaping later random calls.
		UnityEngine.Random.state = instance.oldState;
	}
	void FixedUpdate () {
		// get date on the start of scene, 1 cycle
		if (!isGetModifier && GlobalCfg.instance.isOnline && (currentTempDate.ToString("ddMMyy") != "010101")) {
			currentDate = currentTempDate;
			currentWeekly = currentTempDate;
			// Moves back to the latest Wednesday on or before the date: Sunday to Tuesday first go
			// back seven minus the weekday days, then every day adds Wednesday minus its weekday.
			// Monday goes -6 then +1, landing five days earlier; Friday goes -2.
			if (currentWeekly.DayOfWeek < DayOfWeek.Wednesday) {
				currentWeekly = currentWeekly.AddDays ((int)currentWeekly.DayOfWeek - ((int)DayOfWeek.Saturday + 1));
			}
			currentWeekly = currentWeekly.AddDays ((int)DayOfWeek.Wednesday - (int)currentWeekly.DayOfWeek);
			Debug.Log (currentWeekly.ToString ("ddMMyy"));
			isGetModifier = true;
			// The challenge ends at the midnight that starts the fifth day after that Wednesday,
			// which is the following Monday.
			dateEnds = currentWeekly.AddDays (5);
			dateEnds = new DateTime (dateEnds.Year, dateEnds.Month, dateEnds.Day, 0, 0, 0);
			PickModifier ();
			if (SceneManager.GetActiveScene ().name == "Scene_WeeklyChallenge") {
				GlobalCfg.instance.heroSelected = GlobalCfg.instance.heroSelectedChallenge;
				WeeklyChallengeScene.instance.panelOffline.SetActive (false);
				WeeklyChallengeScene.instance.panelOnline.SetActive (true);
				WeeklyChallengeScene.instance.dateEnds.GetComponent<I2.Loc.Localize> ().SetTerm ("StartIn");
				WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace ("[dd]", "0");
				WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace ("[hh]", "00");
				WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace ("[mm]", "00");
				WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace ("[ss]", "00");
				WeeklyChallengeScene.instance.ShowModifier ();
			}
		}
	}
} // end of public class ModifierCfg : MonoBehaviour {
