/*
 * Runs a saw lift that the player starts by entering a trigger, and warns the player of it. The
 * trigger tweens one or two lift objects vertically with DOTween. Each physics step, FixedUpdate
 * compares the lift's height with the player's. It shows a top or bottom caution marker when the
 * lift is within a set distance band, and slides the marker to the lift's x. When an active marker
 * is hidden while the lift is within 7 units, it starts a 2-second "SawLift" duration and plays
 * three sounds. LoopCycleLift, called at the end of each tween leg, either flips goDown or sets
 * complete, which ends the warnings.
 */
using DG.Tweening;
using UnityEngine;

public class BoxSawLift : MonoBehaviour {
   public GameObject lift;

   public GameObject lift2;

   public float targetY;

   public bool active;

   public bool goDown;

   public bool byTargetY;

   public float speedLift;

   public bool isLinear;

   public bool complete;

   /// <summary>
   /// Lower bound of the top caution's distance band, whose upper bound is a fixed 20; the bottom
   /// caution ignores this and uses a fixed 7 to 10 band.
   /// </summary>
   public float dist = 7f;

   public bool yoyo = true;

   /// <summary>
   /// Hides both caution markers so neither is showing before the lift has moved.
   /// </summary>
   private void Start() {
      UIManager.instance.topCaution.SetActive(false);
      UIManager.instance.botCaution.SetActive(false);
   }

   private void FixedUpdate() {
      Vector2 v = new Vector2(lift.transform.position.x, lift.transform.position.y);
      if (lift.activeSelf && !complete) {
         // The lift being above the player selects the top caution; the early return below keeps
         // the bottom-caution logic from also running in the same step.
         if (lift.transform.position.y > CharManager.instance.transform.position.y) {
            // Example: lift at y=30, player at y=15, dist=7 gives a gap of 15, which is inside [7,
            // 20], so the top caution shows if the lift is heading down.
            if (Mathf.Abs(lift.transform.position.y - CharManager.instance.transform.position.y) <= 20f && Mathf.Abs(lift.transform.position.y - CharManager.instance.transform.position.y) >= dist && goDown) {
               if (!(UIManager.instance.topCaution == null) && !UIManager.instance.topCaution.activeSelf) {
                  UIManager.instance.topCaution.SetActive(true);
               }
            } else if (!(UIManager.instance.topCaution == null) && UIManager.instance.topCaution.activeSelf) {
               // The sounds play only when the lift is heading down and within 7 units. The
               // IsRunning check stops them replaying every step during the 2-second duration.
               if (goDown && Mathf.Abs(lift.transform.position.y - CharManager.instance.transform.position.y) <= 7f && !InGameManager.instance.duration.IsRunning("SawLift")) {
                  InGameManager.instance.duration.AddDuration("SawLift", 2f);
                  SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("liftout"), 0f);
                  SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("chain1"), 0f);
                  SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("SawLift"), 0f);
               }
               UIManager.instance.topCaution.SetActive(false);
            }
            if (UIManager.instance.topCaution != null) {
               // Only x follows the lift; the marker keeps its own y.
               UIManager.instance.topCaution.transform.position = new Vector2(v.x, UIManager.instance.topCaution.GetComponent<RectTransform>().position.y);
            }
            if ((UIManager.instance.botCaution != null) && UIManager.instance.botCaution.activeSelf) {
               UIManager.instance.botCaution.SetActive(false);
            }
            return;
         }
         // Mirror of the top case for a lift below the player that is moving up, with a fixed 7 to
         // 10 window.
         if (Mathf.Abs(CharManager.instance.transform.position.y - lift.transform.position.y) <= 10f && Mathf.Abs(CharManager.instance.transform.position.y - lift.transform.position.y) >= 7f && !goDown) {
            if (!(UIManager.instance.botCaution == null) && !UIManager.instance.botCaution.activeSelf) {
               UIManager.instance.botCaution.SetActive(true);
            }
         } else if (!(UIManager.instance.botCaution == null) && UIManager.instance.botCaution.activeSelf) {
            if (!goDown && Mathf.Abs(lift.transform.position.y - CharManager.instance.transform.position.y) <= 7f && !InGameManager.instance.duration.IsRunning("SawLift")) {
               InGameManager.instance.duration.AddDuration("SawLift", 2f);
               SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("liftout"), 0f);
               SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("chain1"), 0f);
               SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("SawLift"), 0f);
            }
            UIManager.instance.botCaution.SetActive(false);
         }
         if (UIManager.instance.botCaution != null) {
            UIManager.instance.botCaution.transform.position = new Vector2(v.x, UIManager.instance.botCaution.GetComponent<RectTransform>().position.y);
         }
         if (UIManager.instance.topCaution != null && UIManager.instance.topCaution.activeSelf) {
            UIManager.instance.topCaution.SetActive(false);
         }
      }
   }

   /// <summary>
   /// In yoyo mode each completed leg reverses goDown, so the caution direction tracks the lift.
   /// Otherwise the first completed leg sets complete, and FixedUpdate stops updating the cautions.
   /// </summary>
   public void LoopCycleLift() {
      if (yoyo) {
         goDown = !goDown;
      } else {
         complete = true;
      }
   }

   private void OnTriggerEnter2D(Collider2D other) {
      // active makes only the first player entry start the tweens.
      if (other.tag == "Player" && !active) {
         if (GameObject.Find("FinishSawLift") != null) {
            // When a FinishSawLift object exists, its y plus 7 replaces the inspector's targetY.
            targetY = GameObject.Find("FinishSawLift").transform.position.y + 7f;
         }
         if (isLinear) {
            lift.SetActive(true);
            if (yoyo) {
               // SetSpeedBased makes speedLift a speed rather than a duration. A loop count of -1
               // with Yoyo repeats forever, and OnStepComplete fires at every leg.
               lift.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.Linear)
                  .SetDelay(1f)
                  .SetLoops(-1, LoopType.Yoyo)
                  .OnStepComplete(delegate {
                     LoopCycleLift();
                  });
            } else {
               lift.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.Linear)
                  .SetDelay(1f)
                  .OnStepComplete(delegate {
                     LoopCycleLift();
                  });
            }
            if (lift2 != null) {
               if (yoyo) {
                  // This yoyo tween has no callback, so only the first lift's legs flip goDown.
                  lift2.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.Linear)
                     .SetDelay(1f)
                     .SetLoops(-1, LoopType.Yoyo);
               } else {
                  lift2.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.Linear)
                     .SetDelay(1f)
                     .OnStepComplete(delegate {
                        // In non-yoyo mode both lifts may call LoopCycleLift; each call only sets
                        // complete.
                        LoopCycleLift();
                     });
               }
               lift2.SetActive(true);
            }
         } else {
            // Same as the linear branch except for the InOutSine easing, which slows the lift near
            // each end.
            lift.SetActive(true);
            if (yoyo) {
               lift.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.InOutSine)
                  .SetDelay(1f)
                  .SetLoops(-1, LoopType.Yoyo)
                  .OnStepComplete(delegate {
                     LoopCycleLift();
                  });
            } else {
               lift.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.InOutSine)
                  .SetDelay(1f)
                  .OnStepComplete(delegate {
                     LoopCycleLift();
                  });
            }
            if (lift2 != null) {
               if (yoyo) {
                  lift2.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.InOutSine)
                     .SetDelay(1f)
                     .SetLoops(-1, LoopType.Yoyo);
               } else {
                  lift2.transform.DOLocalMoveY(targetY, speedLift).SetSpeedBased().SetEase(Ease.InOutSine)
                     .SetDelay(1f)
                     .OnStepComplete(delegate {
                        LoopCycleLift();
                     });
               }
               lift2.SetActive(true);
            }
         }
         // Set after the tweens are started, so later trigger entries do nothing.
         active = true;
      }
   }
}
