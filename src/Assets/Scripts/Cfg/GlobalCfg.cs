/*
 * Holds build, platform, stage and language settings in the singleton that other classes read as
 * GlobalCfg.instance. The first instance to wake sets font filtering and online status. Once per
 * instance it also loads stage counts from Config/Global and turns the build choice into release
 * flags. Every Awake fills the language lists and starts in English, and OnSceneLoaded later
 * switches to the language saved in the options.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class GlobalCfg : MonoBehaviour
{
	public static GlobalCfg instance;
	public iniParser cfg;

	[Header ("----- BUILD SETTING -----")]
	public publishEnum build;
	public bool prologue = false;

	[Header ("----- GAME SETTING -----")]
	public nameHero warrior;
	public int totWarrior = 3;
	public int skin;

	[Header ("----- API GAME SETTING -----")]
	public bool onlineEnable = true;

	public bool steamEnable = true;

	[Header ("----- STAGE SETTING -----")]
	[Range (1, 10)] public int totalChunkPerStage = 5;
	[Range (1, 8)] public int totalStagePerWorld = 4;

	/// <summary>
	/// Range only limits the inspector slider. GameCfg.SetDifficulty checks this value at
	/// thresholds up to 24.
	/// </summary>
	[Range (1, 10)] public int questDifficulty = 1;
	[Range (1, 25)] public int maxQuestDifficulty = 24;

	[Range (1, 10)] public int gameCycle = 1;

	public bool debugConsoleEnable = false;
	[Header ("----- DEBUG SETTING -----")]
	public bool uiEnable = true;
	[Header ("----- GAME VARIABLES -----")]
	public bool enableSkinSelection = false;
	public bool testingChunkInScene;
	public int showOnlyMiniBossType;
	public bool showOnlyLevelMiniBoss = false;
	public int heroSelectedChallenge = 1;
	public bool dustParticle = true;
	public string defaultLanguage;
	public bool disableWeapon = false;

	public List<string> arrLang = new List<string> ();
	public List<string> arrLangName = new List<string> ();

	public bool consoleRelease = false;
	public bool isEarlyAccess = false;
	public bool expoBuildRelease = false;
	public bool prologueRelease = false;
	public bool isOnline = false;
	public int heroSelected = 0;
	public int langIdx;
	public int priceHpbySoul = 180;
	public int priceSoulbyHp = 30;
	public int restoreHPSecret = 25;
	public int bonusSoulSecret = 150;
	public string consoleInitial = "";
	public string gamepadInitial = "";
	public bool resetDust = false;
	public int controlTypeKeyboard;
	public bool alreadyInit = false;
	public bool isChallenge = false;
	public bool isWeeklyChallenge = false;

	public int trailer = 0;
	public int[] priceHero;


	public enum nameHero
	{
		Arok = 1,
		Zelos = 2,
		Sydna = 3,
		Val = 4
	}


	/// <summary>
	/// Order matters: Awake treats every value from Xbox (4) up as a console build, and every value
	/// from NintendoSwitch (6) up as the N platform.
	/// </summary>
	public enum publishEnum
	{
		SteamDefault = 1,
		SteamPrologue = 2,
		Expo = 3,
		Xbox = 4,
		PS4 = 5,
		NintendoSwitch = 6
	}

	public Font[] fonts;

	void Awake ()
	{
		if (instance == null)
		{
			for (int i = 0; i < fonts.Length; i++) {
				fonts [i].material.mainTexture.filterMode = FilterMode.Point;
			}

			// This runs before the build switch below, so on console builds it still tests the
			// inspector value of onlineEnable, before that is turned off.
			if (onlineEnable) {
				if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
					isOnline = true;
				}
				else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
					isOnline = true;
				}
				else if (Application.internetReachability == NetworkReachability.NotReachable) {
					isOnline = false;
				}
			}

			instance = this;
			DontDestroyOnLoad (gameObject);
			cfg = new iniParser ();
			// The one-time setup runs only if alreadyInit is false when this instance wakes, and
			// it is set true at the end.
			if (!alreadyInit) {
				Application.targetFrameRate = 60;
				skin = 1;
				cfg.load ("Config/Global");
				totalChunkPerStage = int.Parse (cfg.Get ("totChunkPerStage"));
				totalStagePerWorld = int.Parse (cfg.Get ("totStagePerWorld"));
				heroSelected = (int)warrior;

				//Cek build stage nya
				if (build == publishEnum.SteamPrologue) {
					expoBuildRelease = true;
					prologueRelease = true;
				}
				else if (build == publishEnum.Expo) {
					expoBuildRelease = true;
					prologueRelease = false;
					consoleRelease = false;
				}
				else if ((int)build >= (int)publishEnum.Xbox) {
					expoBuildRelease = false;
					prologueRelease = false;
					consoleRelease = true;
					steamEnable = false;
					onlineEnable = false;
					if (build == publishEnum.PS4) {
						consoleInitial = "P";
						gamepadInitial = "P";
					}
					else if ((int)build >= (int)publishEnum.NintendoSwitch) {
						consoleInitial = "N";
						gamepadInitial = "N";
					}

				}
				else {
					expoBuildRelease = false;
					prologueRelease = false;
					consoleRelease = false;
				}

				// This is checked after the build switch, so the inspector flag forces the
				// prologue flags on whichever build is chosen.
				if (prologue) {
					expoBuildRelease = true;
					prologueRelease = true;
				}
				alreadyInit = true;
			}
		}
		else if (instance != this) {
			// Unlike the other config singletons, this removes the duplicate at once rather than
			// at the end of the frame.
			DestroyImmediate (gameObject);    
		}  


		// arrLang and arrLangName are parallel: the code at each index pairs with the display name
		// at the same index, and langIdx 0 selects en-US.
		arrLang.Add ("en-US");
		arrLangName.Add ("English");
		arrLang.Add ("ja");
		arrLangName.Add ("Japanese");
		arrLang.Add ("zh-CN");
		arrLangName.Add ("Chinese (Simplified)");
		arrLang.Add ("zh-TW");
		arrLangName.Add ("Chinese (Traditional)");
		arrLang.Add ("ko");
		arrLangName.Add ("Korean");
		arrLang.Add ("de");
		arrLangName.Add ("German");
		arrLang.Add ("pt-BR");
		arrLangName.Add ("Português (Brasil)");
		arrLang.Add ("es");
		arrLangName.Add ("Spanish EU");
		arrLang.Add ("es-US");
		arrLangName.Add ("Spanish Latin Americas");
		arrLang.Add ("fr");
		arrLangName.Add ("French");

		langIdx = 0;



		I2.Loc.LocalizationManager.CurrentLanguageCode = "en-US";
	}

	void OnEnable ()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDisable ()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void OnSceneLoaded (Scene scene, LoadSceneMode mode)
	{
		if (SaveDataGame.instance != null) {
			I2.Loc.LocalizationManager.CurrentLanguageCode = SaveDataGame.instance.optionData.lang;
		}
	}

	void Start ()
	{
		// This runs in Start, after Awake, so on console builds InputGameManager.instance must
		// exist by then.
		if ((int)build >= (int)publishEnum.Xbox) {
			InputGameManager.instance.deviceType = "Gamepad";
		}
	}
}
