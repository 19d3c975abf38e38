/*
 * Explodes a summoned hazard either on contact with the player or when its "explode" timer ends.
 * Both paths play SummonExplode, shake the camera and fade a 10% white flash over 0.5 s. A contact
 * hit lands only when the player is not already hit, flashing, in hellbreak or rolling claw.
 */
using UnityEngine;
using DG.Tweening;

public class MiniBoss21Summon : MonoBehaviour {
    public int damage;
    public DurationObj duration;

    void Awake() {
        duration = GetComponent<DurationObj>();
    }

    void FixedUpdate() {
        // Only the timed explosion plays the death sound and rumbles the gamepad. It does not turn
        // the collider off.
        if (duration.OnEnded("explode")) {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("enemyDead"), 0);
            GetComponent<Animator>().Play("SummonExplode");
            MainCamera.instance.CamShakePreset(false, "HitShake");
            InputGameManager.instance.VibrateGamepad(0.3f, 0.51f, 0, 0, 0);
            LevelManager.instance.whiteFlashGame.enabled = true;
            LevelManager.instance.whiteFlashGame.color = new Vector4(1, 1, 1, 0.1f);
            LevelManager.instance.whiteFlashGame.DOFade(0, 0.5f).SetAutoKill(true);
        }
    }

    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            if (CharManager.instance.platform.isGetHit == false && CharManager.instance.platform.isFlashing == false && CharManager.instance.hellbreak.isHellbreak == false) {
                if (CharManager.instance.platform.isRollingClaw == false) {
                    // Random.Range(-1, 2) with ints yields -1, 0 or 1, so damage 10 deals 9–11.
                    CharManager.instance.GetHit(Mathf.FloorToInt(damage + Random.Range(-1, 2)));
                    GetComponent<Animator>().Play("SummonExplode");
                    // Turning the box collider off ends the trigger contact, so this summon cannot
                    // hit the player again.
                    DisableCollision();
                    MainCamera.instance.CamShakePreset(false, "HitShake");
                    LevelManager.instance.whiteFlashGame.enabled = true;
                    LevelManager.instance.whiteFlashGame.color = new Vector4(1, 1, 1, 0.1f);
                    LevelManager.instance.whiteFlashGame.DOFade(0, 0.5f).SetAutoKill(true);
                }
            }
        }
    }

    void DisableCollision() {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    void EnableCollision() {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    void Disactive() {
        gameObject.SetActive(false);
    }
}
