using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

	//HUD
	public GameObject frameUI;
	public Text txtHpChar;
	public GameObject barHp2;
	public GameObject frameAmmo;
	public GameObject frameHoldWeapon;
	public GameObject hellbreakIcon;
	public GameObject txtHellbreak;
	public Text txtTimer;
	public Text txtTimerBonus;
	public GameObject txtChallenge;
	public Text txtScoreCombo;
	public RectTransform rectTxtScoreCombo;
	public Image comboBlood;
	public Image soulBagGlow;
	public GameObject getBlight;
	public Text txtTotalBlight;
	public GameObject panelTotScore;
	public GameObject txtTotScore;
	public GameObject panelConsole;
	public GameObject framePause;
	public GameObject framePauseExpo;

	//Boss
	public GameObject frameBoss;
	public Transform PosMiniBoss;
	public Text labelBoss1;
	public Text labelBoss2;
	public Transform lineBoss;
	public GameObject frameHpBoss;
	public GameObject frameHpBoss2;
	public GameObject frameHpBoss3;
	public GameObject barHpBoss;
	public GameObject barHpBoss2;
	public GameObject barHpBoss3;
	public Text txtHpBoss;
	public Text txtHpBoss2;
	public Text txtHpBoss3;
	public GameObject topCaution;
	public GameObject botCaution;

	//Power up
	public GameObject framePU;
	public GameObject blackPU;
	public GameObject iconPU;
	public GameObject titlePU;
	public GameObject descPU;

	//Portal & scenes
	public GameObject frameHoldPortal;
	public GameObject txtPortal;
	public GameObject portalKeyboard;
	public GameObject portalGamepad;
	public GameObject framePressSkip;
	public GameObject skipKeyboard;
	public GameObject skipGamepad;

	//Paths
	public GameObject path1;
	public GameObject path2;
	public GameObject textPath1;
	public GameObject textPath2;
	public GameObject lineTopPath1;
	public GameObject lineTopPath2;
	public GameObject lineBotPath1;
	public GameObject lineBotPath2;

	//Talent shop
	public GameObject uiUpgradeTalent;
	public GameObject updgradeKeyboard;
	public GameObject updgradeGamepad;
	public GameObject frameTalentShow;
	public GameObject blackTalentShow;
	public GameObject titleTalentShow;
	public GameObject descTalentShow;
	public GameObject slots;
	public GameObject slotType1;
	public GameObject slotType2;
	public GameObject slotType3;
	public GameObject slotType4;
	public GameObject blightReroll;
	public Text txtRerollPrice;
	public GameObject txtMoreSouls;
	public GameObject iconSoulTalent;
	public GameObject iconComboTalentUpgrade;
	public GameObject[] arrBuffTalent;
	public GameObject[] arrComboTalent;

	//Secret room
	public GameObject iconHealthSecret;
	public GameObject iconSoulSecret;
	public GameObject txtHealthSecret;
	public GameObject txtHealthSecret2;
	public GameObject txtSoulSecret;
	public GameObject txtSoulSecret2;

	void Awake()
	{
		instance = this;
	}
}
