/*
 * Reads the talent table from the TalentCSV resource into parallel arrays indexed by row; LevelCfg
 * looks up a talent's gacha world here by its name.
 */
using UnityEngine;
using DG.Tweening;

public class TalentCfg : MonoBehaviour {

	#region Singleton
	public static TalentCfg instance;
	#endregion

	public iniParser cfg;

	public string[] nameTalent;
	public int[] priceTalent;
	public string[] typeTalent;
	public bool[] availableTalent;
	public bool[] boughtTalent;
	public bool[] code;
	public int[] stackingTalent;
	public int[] gachaWorld;
	public int[] warrior;
	public int totTalent = 0;

	void Awake () {
		if (instance == null) { // First awake
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		// Parsing sits outside the singleton check, so every instance's Awake reloads the arrays,
		// including an instance that is being destroyed.
		string[] arrRow = Resources.Load<TextAsset>("TalentCSV").text.Split(new char[] {'\n'});
		totTalent = arrRow.Length-2;
		nameTalent = new string[totTalent];
		priceTalent = new int[totTalent]; 
		typeTalent = new string[totTalent];
		availableTalent = new bool[totTalent];
		boughtTalent = new bool[totTalent];
		stackingTalent = new int[totTalent];
		gachaWorld = new int[totTalent];
		code = new bool[totTalent];
		warrior = new int[totTalent];
		// Row 0 is a header and the last row is skipped; columns 5 and 7 mark availability and
		// code with a leading 'v', and boughtTalent starts false for every row.
		for (int i = 1; i < arrRow.Length-1; i++) {
			string[] arrCol = arrRow[i].Split(new char[] {','});
			nameTalent [i-1] = arrCol [1];
			priceTalent [i-1] = int.Parse(arrCol [2]);
			typeTalent [i-1] = arrCol [3];
			stackingTalent [i-1] = int.Parse (arrCol [4]);
			if (arrCol [5][0] == 'v') {
				availableTalent [i-1] = true;
			} else {
				availableTalent [i-1] = false;
			}
			boughtTalent [i-1] = false;
			gachaWorld [i - 1] = int.Parse (arrCol [6]);
			if (arrCol [7][0] == 'v') {
				code [i-1] = true;
			} else {
				code[i-1] = false;
			}
			// Column 8 is optional; rows without it get warrior 0.
			if (arrCol.Length > 8) {
				warrior[i-1] = int.Parse(arrCol[8]);
			} else {
				warrior[i-1] = 0;
			}
		}
	}
}
