/*
 * Tracks the hit streak and combo level, turns them into score when the streak lapses, and drives
 * the related UI. Each hit goes through IncreaseCounterComboHit, which refreshes the HitDur timer.
 * When that timer ends, FixedUpdate calls ResetCounterComboHit, which banks the score and zeroes
 * the counters. A separate ComboHellbreak timer counts consecutive Hellbreak attacks for an
 * on-screen label, and CharStatsManager reads ctrHit for the Killthirst bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComboHitManager : MonoBehaviour {
    public static ComboHitManager instance;
    public DurationObj duration;
    public int maxCtrCombo = 3;
    public int ctrHit;
    public int ctrHitTotal;
    public int damageCombo;
    public int maxDamageCombo;
    public int ctrCombo;
    public int combo;
    public int comboHellbreak;


    /// <summary>
    /// The singleton is claimed in Start rather than Awake, so another script's Awake that reads
    /// instance sees null. Start also hides the Hellbreak label.
    /// </summary>
    void Start() {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }

        duration = GetComponent<DurationObj>();

        // This is the starting threshold for the first combo level; ResetCounterComboHit restores
        // the same 30.
        maxDamageCombo = 30;
        comboHellbreak = 0;
        UIManager.instance.txtHellbreak.SetActive(false);
    }

    void FixedUpdate() {
        if (duration.OnEnded("HitDur")) {
            ResetCounterComboHit();
        }

        if (duration.OnEnded("ComboHellbreak")) {
            comboHellbreak = 0;
            UIManager.instance.txtHellbreak.SetActive(false);
        }
    }

    /// <summary>
    /// Each Hellbreak extends the 2-second window. The label appears from the second one onward,
    /// for example "3x Hellbreak!", and FixedUpdate clears the count when the window ends.
    /// </summary>
    public void IncreaseComboHellbreak() {
        duration.AddDuration("ComboHellbreak", 2);

        comboHellbreak++;

        if (comboHellbreak >= 2) {
            UIManager.instance.txtHellbreak.SetActive(true);
            UIManager.instance.txtHellbreak.transform.DOScale(1.5f, 0);
            UIManager.instance.txtHellbreak.transform.DOScale(1f, 0.15f);
            UIManager.instance.txtHellbreak.GetComponent<Text>().text = comboHellbreak + "x Hellbreak!";
        }
    }

    /// <summary>
    /// Banks streak score as hits times (combo level + 1). Hero 2 earns on 80% of the hits,
    /// rounded: 7 hits at combo 2 gives round(5.6) = 6, times 3 = 18.
    /// </summary>
    public void ResetCounterComboHit() {
        if (GlobalCfg.instance.heroSelected != 2) {
            ScoreManager.instance.targetScore += ctrHit * (combo + 1);
            ScoreManager.instance.scoreCombo += ctrHit * (combo + 1);
        } else if (GlobalCfg.instance.heroSelected == 2) {
            if (GlobalCfg.instance.expoBuildRelease) {
                ScoreManager.instance.targetScore += Mathf.RoundToInt(ctrHit * 0.8f) * (combo + 1);
                ScoreManager.instance.scoreCombo += Mathf.RoundToInt(ctrHit * 0.8f) * (combo + 1);
            } else {
                ScoreManager.instance.targetScore += Mathf.RoundToInt(ctrHit * 0.8f) * (combo + 1);
                ScoreManager.instance.scoreCombo += Mathf.RoundToInt(ctrHit * 0.8f) * (combo + 1);
            }
        }

        // Shows the banked points sliding in from 200 pixels to the right and fading out after a
        // 3-second delay. Earlier tweens are completed first, so repeated resets don't stack.
        if (ScoreManager.instance.scoreCombo > 1) {
            float x = UIManager.instance.txtScoreCombo.transform.position.x;

            UIManager.instance.txtScoreCombo.enabled = true;
            UIManager.instance.txtScoreCombo.text = ScoreManager.instance.scoreCombo + " Pts";

            DOTween.Kill(UIManager.instance.txtScoreCombo, true);
            UIManager.instance.txtScoreCombo.DOFade(1.0f, 0);

            DOTween.Kill(UIManager.instance.rectTxtScoreCombo, true);
            UIManager.instance.rectTxtScoreCombo.DOMoveX(x + 200, 0);
            UIManager.instance.rectTxtScoreCombo.DOMoveX(x, 0.2f);

            UIManager.instance.txtScoreCombo.DOFade(0.0f, 1f).SetDelay(3); ;
        }

        ScoreManager.instance.scoreCombo = 0;

        maxCtrCombo = 3;
        maxDamageCombo = 30;
        ctrHit = 0;
        TxtHit.instance.SetText("");
        ctrCombo = 0;
        damageCombo = 0;
        combo = 0;

        // Returns both combo graphics to the Combo0 animation when the UI frame is shown.
        if (UIManager.instance.frameUI.activeSelf && WhiteCombo.instance.gameObject.activeSelf) {
            WhiteCombo.instance.myAnimator.Play("Combo" + combo);
            RedCombo.instance.myAnimator.Play("Combo" + combo);
        }

        ComboBar.instance.comboBarAnimation.SetActive(false);
        ComboBar.instance.transform.DOKill(false);
        ComboBar.instance.transform.DOScaleX(0, 0);
        UIManager.instance.comboBlood.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each hit refreshes the streak timer by 5 seconds plus any relic bonus and feeds the combo
    /// meter.
    /// </summary>
    public void IncreaseCounterComboHit(int tempDmg) {
        duration.AddDuration("HitDur", 5 + RelicManager.instance.addComboDuration);

        ctrHit++;
        ctrHitTotal++;

        if (CharStatsManager.instance.bnsPercentHpTLZeal > 0) {
            // Zeal restores a fraction of full HP on every everyHitTLZeal-th hit of the current
            // streak, for example every 10th hit.
            if (ctrHit % CharStatsManager.instance.everyHitTLZeal == 0 && ctrHitTotal != 0) {
                LevelManager.instance.GreenFlashing(1, 1);
                HPManager.instance.RestoreHp(CharStatsManager.instance.bnsPercentHpTLZeal * HPManager.instance.GetFullHp());
            }
        }

        if (ctrHit >= 2) {
            TxtHit.instance.SetText(ctrHit.ToString() + " Hits");
            TxtHit.instance.transform.DOScale(3f, 0);
            TxtHit.instance.transform.DOScale(1f, 0.15f);
        }

        // Damage fills the meter only below level 6, so the combo caps at 6. Crossing the
        // threshold carries the excess over and raises the threshold by 12: with threshold 30,
        // hits of 20 and 15 reach 35, leaving 5 with threshold 42 at level 1.
        if (combo < 6) {
            ctrCombo++;
            damageCombo += tempDmg;

            if (damageCombo > maxDamageCombo) {
                damageCombo -= maxDamageCombo;
                maxDamageCombo += 12;
                combo++;

                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo"), 0.15f);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("combo" + combo), 0.3f);
                WhiteCombo.instance.myAnimator.Play("Combo" + combo);
                WhiteCombo.instance.transform.localScale = new Vector2(3, 3);
                WhiteCombo.instance.transform.DOScale(1f, 0.15f).OnComplete(() => FinishScalingCombo());
                RedCombo.instance.myAnimator.Play("Combo" + combo);
                RedCombo.instance.transform.localScale = new Vector2(3, 3);
                RedCombo.instance.transform.DOScale(1f, 0.15f);
            }
        }

        // Shakes the white combo graphic only after its level-up scale tween has returned it to
        // scale 1.
        if(WhiteCombo.instance.transform.localScale.x == 1) {
            WhiteCombo.instance.transform.DOKill(true);
            WhiteCombo.instance.transform.DOShakePosition(0.2f, 15, 200);
        }

        // The bar jumps to the fill fraction and drains to zero over 5 seconds, the base streak
        // window. The marker moves left by the fraction times 100 and slides back in step.
        ComboBar.instance.transform.DOScaleX(1f * damageCombo / maxDamageCombo, 0);
        ComboBar.instance.transform.DOScaleX(0, 5);
        ComboBar.instance.comboBarAnimation.SetActive(true);
        ComboBar.instance.comboBarAnimation.transform.DOLocalMoveX(ComboBar.instance.transform.localPosition.x - 1f * damageCombo / maxDamageCombo * 100, 0);
        ComboBar.instance.comboBarAnimation.transform.DOLocalMoveX(ComboBar.instance.transform.localPosition.x, 5);
    }

    /// <summary>
    /// Runs when the white combo scale tween completes and shows the blood overlay at full opacity.
    /// </summary>
    public void FinishScalingCombo() {
        UIManager.instance.comboBlood.gameObject.SetActive(true);
        UIManager.instance.comboBlood.DOKill(false);
        UIManager.instance.comboBlood.DOFade(1f, 0);
    }

    public void FinishFadingBlood() {
        UIManager.instance.comboBlood.gameObject.SetActive(false);
    }
}
