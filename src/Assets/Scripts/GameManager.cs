/*
 * A persistent singleton holds the current world, stage and path selection and provides a
 * per-second tick. OneSec advances the score clock and a challenge countdown and applies relic
 * drains while input is enabled and the speed power-up is off. CheckChallenge, run from Awake,
 * sets the world and stage from the selected challenge.
 */
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int world = 1;
    public string liststagePath = "234M";
    public string stagePath = "1";
    public string mode = "";
    public int stage = 1;
    public int worldPath;
    public int difficultyPath;
    public int rankWorld = 4;
    public int shopStage;
    public bool isWin;
    public bool isBossStage;
    public bool showBoss4;
    public int miniBossStage;
    public int minibossType;

    void Awake(){
        if (instance == null)
        {
            instance = this;
        }else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        CheckChallenge();
    }

    /// <summary>
    /// Nothing advances while controls are disabled or the speed power-up is active. stopTime
    /// freezes only the clocks, not the relic drains.
    /// </summary>
    public void OneSec() {
        if (InGameManager.instance != null) {
            if (InGameManager.instance.controlEnable && !PowerUpManager.instance.speedActive) {
                if (ScoreManager.instance.stopTime == false) {
                    ScoreManager.instance.time += 1;

                    if (ChallengeCfg.instance.timerOn) {
                        ChallengeCfg.instance.time -= 1;

                        if (ChallengeCfg.instance.time < 0) {
                            ChallengeCfg.instance.time = 0;
                        }

                        // Below 10 seconds, each tick plays a sound and pulses the timer text.
                        if (ChallengeCfg.instance.time < 10) {
                            SoundManagerScript.instance.PlaySFX("relicPopup");

                            UIManager.instance.txtTimer.DOKill(false);
                            UIManager.instance.txtTimer.GetComponent<RectTransform>().DOScale(1.8f, 0);
                            UIManager.instance.txtTimer.GetComponent<RectTransform>().DOScale(1f, 0.3f);
                        }

                        if (UIManager.instance.txtTimer != null) {
                            // Formats the time as mm:ss, so 75 seconds shows 01:15.
                            UIManager.instance.txtTimer.text = Mathf.FloorToInt(ChallengeCfg.instance.time / 60).ToString("00") + ":" + Mathf.CeilToInt(ChallengeCfg.instance.time % 60).ToString("00");
                        }

                        if (ChallengeCfg.instance.time <= 0) {
                            // When the countdown reaches zero, it removes all remaining HP.
                            HPManager.instance.SubtractHp(HPManager.instance.GetHp(), 0, false, true);
                        }
                    }
                }

                if (RelicManager.instance.artifactWeaponDamage) {
                    WeaponManager.instance.SubtractAmmo(1);
                }

                // The HP of at least 2 guard keeps this drain from taking the last point.
                if (RelicManager.instance.hpDecreaseby1 && HPManager.instance.GetHp() >= 2f) {
                    HPManager.instance.SubtractHp(1f, 0, false, true);
                }
            }
        }
    }

    public void CheckChallenge() {
        if (GlobalCfg.instance != null) {
            if (GlobalCfg.instance.isChallenge) {
                // The challenge's world selection is zero-based and worlds are one-based. The
                // Godslayer challenge starts directly at the stage 5 boss stage.
                world = ChallengeCfg.instance.worldSelected + 1;

                if (ChallengeCfg.instance.nameChallenge[ChallengeCfg.instance.challengeSelected] == "Godslayer") {
                    isBossStage = true;
                    stage = 5;
                } else {
                    isBossStage = false;
                    stage = 1;
                }
            }
        }
    }
}
