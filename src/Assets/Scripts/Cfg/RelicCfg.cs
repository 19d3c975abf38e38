/*
 * Reads relic names, prices and two flags from the RelicCSV resource into a persistent singleton
 * whose availableRelic array LevelCfg sets when level rewards unlock relics.
 */
using UnityEngine;
using DG.Tweening;

public class RelicCfg : MonoBehaviour {

	#region Singleton
	public static RelicCfg instance;
	#endregion

	public iniParser cfg;

	public string[] nameRelic;
	public int[] priceRelic;
	public bool[] availableRelic;
	public bool[] codeRelic;
	public int usingRelic = 0;
	public int totRelic = 0;

	void Awake () {
		if (instance == null) { // First awake
			instance = this;
			string[] arrRow = Resources.Load<TextAsset>("RelicCSV").text.Split(new char[] {'\n'});
			// Capacity is fixed at 25 rather than taken from the row count, and row i fills slot
			// i-1, so the CSV must hold at most 25 data rows.
			totRelic = 25;
			usingRelic = 0;
			nameRelic = new string[totRelic];
			priceRelic = new int[totRelic];
			availableRelic = new bool[totRelic];
			codeRelic = new bool[totRelic];
			// The header row and the last row are skipped; columns 3 and 4 mark availability and
			// code with a leading 'v'.
			for (int i = 1; i < arrRow.Length-1; i++) {
				string[] arrCol = arrRow[i].Split(new char[] {','});
				nameRelic[i-1] = arrCol [1];
				priceRelic[i-1] = int.Parse(arrCol [2]);
				if (arrCol [3][0] == 'v') {
					availableRelic[i-1] = true;
				} else {
					availableRelic[i-1] = false;
				}
				if (arrCol [4][0] == 'v') {
					codeRelic[i-1] = true;
				} else {
					codeRelic[i-1] = false;
				}
			}
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
}
