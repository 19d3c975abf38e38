/*
 * Drives the player's portal travel between the level's main portal at index 0 of LevelManager's
 * portal list and the portals at higher indexes, with CharManager.inSecretRoom telling which side
 * the player is on. Update shows the hold prompt near a usable portal. On the action input it
 * locks control, starts the black bars and camera zoom, and runs one of two cached coroutines that
 * light six glyphs one by one and tween the player into the portal. FinishTeleIn, which Update
 * also calls on skip, places the player at the destination, flips inSecretRoom, swaps shop music,
 * snaps camera and companion, and kills nearby enemies through NearEnemyDead. FinishTeleOut then
 * restores control, physics and zoom and applies the portal's HP effects, using the shared
 * singletons and the index fields here that record the entered and destination portals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using UnityEngine;
using Random = UnityEngine.Random;

public class CharPortal : MonoBehaviour
{
    /// <summary>
    /// Each action press at a prompt raises this, and the transition resets it to 0 right away. An
    /// Attack release while it is above 0 also resets it and fades the glyphs of currentPortal.
    /// </summary>
    public int ctrPortal;
    /// <summary>
    /// Index in arrPortalObject of the destination. FinishTeleIn teleports here when leaving the
    /// world side, and ScenePortalIn2 moves the body toward it. It stays 0 if no portal at index 1
    /// or above has isIn set, which sends the player back to portal 0.
    /// </summary>
    public int targetPortal;
    /// <summary>
    /// Portal whose glyphs ScenePortalIn2 lights; it is set together with targetPortal to the
    /// entered secret-room portal just before that coroutine starts.
    /// </summary>
    public int targetPortal2;
    /// <summary>
    /// Portal the latest press was made at: 0 on the world side, the entered index in the secret
    /// room. It decides which glyphs fade when Attack is released.
    /// </summary>
    public int currentPortal;

    /// <summary>
    /// The coroutine instances are created once in Start and kept, so the same references can be
    /// passed to both StartCoroutine and StopCoroutine in Update.
    /// </summary>
    public IEnumerator courPortalIn;
    public IEnumerator courPortalIn2;

    private void Start()
    {
        courPortalIn = ScenePortalIn();
        courPortalIn2 = ScenePortalIn2();
    }


    private void Update()
    {
        // Index 0 is read below without further checks, so nothing in this method runs until the
        // level has registered at least one portal.
        if (LevelManager.instance.arrPortalObject.Count > 0)
        {
            if (CharManager.instance.inSecretRoom == false)
            {
                // The prompt appears within 3 world units of portal 0. For example, a player at
                // (0,0) and a portal at (2,2) are about 2.83 apart, so the prompt shows.
                if (Vector2.Distance(transform.position, LevelManager.instance.arrPortalObject[0].transform.position) <
                    3f)
                {
                    if (LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().isActive)
                    {
                        UIManager.instance.frameHoldPortal.SetActive(true);
                        UIManager.instance.txtPortal.SetActive(true);
                        
                        // Only the exact device type "Keyboard" shows the keyboard hint; any other
                        // value falls to the gamepad hint.
                        if (InputGameManager.instance.deviceType == "Keyboard")
                        {
                            UIManager.instance.portalKeyboard.SetActive(true);
                            UIManager.instance.portalGamepad.SetActive(false);
                        }
                        else
                        {
                            UIManager.instance.portalKeyboard.SetActive(false);
                            UIManager.instance.portalGamepad.SetActive(true);
                        }
                        
                        // The prompt sits 3.4 units above the portal's pivot.
                        UIManager.instance.frameHoldPortal.transform.position = new Vector2(
                            LevelManager.instance.arrPortalObject[0].transform.position.x,
                            LevelManager.instance.arrPortalObject[0].transform.position.y + 3.4f);

                        // Entry needs the action input while the player is grounded, outside
                        // hellbreak (both flag and icon) and unpaused. Marking the portal inactive
                        // below stops this prompt branch after the first trigger.
                        if (InputGameManager.instance.action.Action && CharManager.instance.platform.isOnFloor &&
                            CharManager.instance.hellbreak.isHellbreak == false &&
                            UIManager.instance.hellbreakIcon.activeSelf == false && InGameManager.instance.isPaused == false)
                        {
                            ctrPortal += 1;
                            currentPortal = 0;

                            if (ctrPortal >= 1)
                            {
                                // The transition freezes control and damage and shows the skip
                                // frame. It sets sceneName to "Portal", which the skip check below
                                // requires, and grows both black bars to Y scale 110 over 1 s. It
                                // also makes the body kinematic so gravity does not act on it
                                // during the later DOMove.
                                LevelManager.instance.WhiteFlash(0.5f, 1f);
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                UIManager.instance.frameHoldPortal.SetActive(false);
                                CharManager.instance.invincible = true;
                                InGameManager.instance.controlEnable = false;
                                UIManager.instance.framePressSkip.SetActive(true);
                                InGameManager.instance.sceneName = "Portal";
                                InGameManager.instance.blackScene1.transform.DOScaleY(110f, 1f);
                                InGameManager.instance.blackScene2.transform.DOScaleY(110f, 1f);
                                CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Kinematic;
                                LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().isActive = false;
                                MainCamera.instance.camZoomChar = false;
                                MainCamera.instance.ZoomTransitionScene(0.4f, 2f);
                                InputGameManager.instance.VibrateGamepad(1f, 0.3f, 0f, 0f, 0f);
                                ctrPortal = 0;

                                // The destination search starts at 1 to skip portal 0. When
                                // several portals have isIn set, the highest index wins, because
                                // later matches overwrite targetPortal.
                                for (int i = 1; i < LevelManager.instance.arrPortalObject.Count; i++)
                                {
                                    if (LevelManager.instance.arrPortalObject[i].GetComponent<PortalWorld>().isIn)
                                    {
                                        targetPortal = i;
                                    }
                                }

                                StartCoroutine(courPortalIn);
                            }
                        }
                        
                        
                    }
                }
                else
                {
                    UIManager.instance.frameHoldPortal.SetActive(false);
                }
            }
            else
            {
                // In the secret room portal 0 is not checked. Eligible portals have index 1 or
                // above, are active and are not flagged isIn.
                for (int i = 1; i < LevelManager.instance.arrPortalObject.Count; i++)
                {
                    if (LevelManager.instance.arrPortalObject[i].GetComponent<PortalWorld>().isIn == false &&
                        LevelManager.instance.arrPortalObject[i].GetComponent<PortalWorld>().isActive)
                    {
                        

                        // Each eligible portal that is out of range hides the prompt. With several
                        // eligible portals, the one checked last decides whether the frame stays
                        // visible this frame.
                        if (Vector2.Distance(transform.position,
                                LevelManager.instance.arrPortalObject[i].transform.position) < 3f)
                        {
                            
                            UIManager.instance.frameHoldPortal.SetActive(true);
                            // Unlike the world side, the text label is hidden here and the
                            // keyboard and gamepad hints are left as they were.
                            UIManager.instance.txtPortal.SetActive(false);
                            UIManager.instance.frameHoldPortal.transform.position = new Vector2(
                                LevelManager.instance.arrPortalObject[i].transform.position.x,
                                LevelManager.instance.arrPortalObject[i].transform.position.y + 3.4f);

                            if (InputGameManager.instance.action.Action && CharManager.instance.platform.isOnFloor &&
                                CharManager.instance.hellbreak.isHellbreak == false &&
                                UIManager.instance.hellbreakIcon.activeSelf == false)
                            {
                                ctrPortal += 1;
                                currentPortal = i;

                                if (ctrPortal >= 1)
                                {
                                    LevelManager.instance.WhiteFlash(0.5f, 1f);
                                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                                    UIManager.instance.frameHoldPortal.SetActive(false);
                                    CharManager.instance.invincible = true;
                                    InGameManager.instance.controlEnable = false;
                                    UIManager.instance.framePressSkip.SetActive(true);
                                    InGameManager.instance.sceneName = "Portal";
                                    InGameManager.instance.blackScene1.transform.DOScaleY(110f, 1f);
                                    InGameManager.instance.blackScene2.transform.DOScaleY(110f, 1f);
                                    CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Kinematic;
                                    // Deactivating the entered portal keeps it from matching the
                                    // eligibility test again during the transition.
                                    LevelManager.instance.arrPortalObject[i].GetComponent<PortalWorld>().isActive = false;
                                    MainCamera.instance.camZoomChar = false;
                                    MainCamera.instance.ZoomTransitionScene(0.4f, 2f);
                                    InputGameManager.instance.VibrateGamepad(1f, 0.3f, 0f, 0f, 0f);
                                    ctrPortal = 0;

                                    // Both indexes are the portal being entered, so ScenePortalIn2
                                    // lights its glyphs and moves the body onto it.
                                    targetPortal = i;
                                    targetPortal2 = i;
                                    StartCoroutine(courPortalIn2);
                                }
                            }
                        }
                        else
                        {
                            UIManager.instance.frameHoldPortal.SetActive(false);
                        }
                    }
                }
            }

            // && binds tighter than ||, so Skip works on any device, while Submit only counts when
            // deviceType is "Keyboard".
            if(InputGameManager.instance.action.Skip || InputGameManager.instance.action.Submit && InputGameManager.instance.deviceType == "Keyboard")
            {
                // Skipping is only honoured during a portal transition. It adds a 2 s PauseDelay
                // duration, stops sounds, kills the body's move tween and stops the running
                // sequence coroutine, then runs FinishTeleIn immediately.
                if (UIManager.instance.framePressSkip.activeSelf && InGameManager.instance.sceneName == "Portal")
                {
                    InGameManager.instance.duration.AddDuration("PauseDelay", 2f);
                    SoundManagerScript.instance.StopSFX();
                    CharManager.instance.myRigidbody.DOKill();
                    // inSecretRoom has not flipped yet at this point, because FinishTeleIn flips
                    // it, so it still tells which coroutine was started.
                    if (CharManager.instance.inSecretRoom == false)
                    {
                        StopCoroutine(courPortalIn);
                    }
                    else
                    {
                        StopCoroutine(courPortalIn2);
                    }

                    FinishTeleIn();
                }
            }

            // Releasing Attack while a press is counted cancels it: the spark of currentPortal
            // turns off and its six glyphs fade to transparent over 1 s.
            if (ctrPortal > 0 && InputGameManager.instance.action.Attack.WasReleased)
            {
                ctrPortal = 0;
                LevelManager.instance.arrPortalObject[currentPortal].GetComponent<PortalWorld>().portalSpark.SetActive(false);
                LevelManager.instance.arrPortalObject[currentPortal].GetComponent<PortalWorld>().arrGlyph[0].GetComponent<SpriteRenderer>().DOFade(0f, 1f);
                LevelManager.instance.arrPortalObject[currentPortal].GetComponent<PortalWorld>().arrGlyph[1].GetComponent<SpriteRenderer>().DOFade(0f, 1f);
                LevelManager.instance.arrPortalObject[currentPortal].GetComponent<PortalWorld>().arrGlyph[2].GetComponent<SpriteRenderer>().DOFade(0f, 1f);
                LevelManager.instance.arrPortalObject[currentPortal].GetComponent<PortalWorld>().arrGlyph[3].GetComponent<SpriteRenderer>().DOFade(0f, 1f);
                LevelManager.instance.arrPortalObject[currentPortal].GetComponent<PortalWorld>().arrGlyph[4].GetComponent<SpriteRenderer>().DOFade(0f, 1f);
                LevelManager.instance.arrPortalObject[currentPortal].GetComponent<PortalWorld>().arrGlyph[5].GetComponent<SpriteRenderer>().DOFade(0f, 1f);
            }

        }
    }

    /// <summary>
    /// World-side entry sequence for portal 0. It stops the body, kills running tweens on glyphs 0
    /// to 2, then every 0.15 s fades one of six glyphs in over 0.1 s with a sound, turning the
    /// spark on with the second glyph. After seven waits (about 1.05 s) it shakes the camera, plays
    /// the tele-in animation and tweens the body to 0.9 units above the portal over 0.8 s.
    /// </summary>
    IEnumerator ScenePortalIn()
    {
        CharManager.instance.myRigidbody.velocity = new Vector2(0, 0);
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[0].GetComponent<SpriteRenderer>().DOKill();
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[1].GetComponent<SpriteRenderer>().DOKill();
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[2].GetComponent<SpriteRenderer>().DOKill();

        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[0].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[1].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().portalSpark.SetActive(true);
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[2].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[3].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[4].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));

        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().arrGlyph[5].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));

        yield return new WaitForSeconds(0.15f);
        MainCamera.instance.CamShakePreset(true, "PortalIn");
        CharManager.instance.animator.Play("Char1TeleIn");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar"));
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("teleport"));
        InputGameManager.instance.VibrateGamepad(1f, 0.7f, 2f, 0f, 0.5f);
        CharManager.instance.myRigidbody.DOMove(new Vector2(LevelManager.instance.arrPortalObject[0].transform.position.x, LevelManager.instance.arrPortalObject[0].transform.position.y + 0.9f), 0.8f);
    }

    /// <summary>
    /// Same timing as ScenePortalIn but for a secret-room portal. Glyphs and spark come from
    /// targetPortal2, while the final move heads to targetPortal; Update sets both to the same
    /// index before starting it.
    /// </summary>
    IEnumerator ScenePortalIn2()
    {
        CharManager.instance.myRigidbody.velocity = new Vector2(0, 0);
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>()
            .arrGlyph[0].GetComponent<SpriteRenderer>().DOKill();
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>()
            .arrGlyph[1].GetComponent<SpriteRenderer>().DOKill();
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>()
            .arrGlyph[2].GetComponent<SpriteRenderer>().DOKill();

        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>().arrGlyph[0].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>().arrGlyph[1].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>().portalSpark.SetActive(true);
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>().arrGlyph[2].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>().arrGlyph[3].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));
            
        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>().arrGlyph[4].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));

        yield return new WaitForSeconds(0.15f);
        LevelManager.instance.arrPortalObject[targetPortal2].GetComponent<PortalWorld>().arrGlyph[5].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_open2"));

        yield return new WaitForSeconds(0.15f);
        MainCamera.instance.CamShakePreset(true, "PortalIn");
        CharManager.instance.animator.Play("Char1TeleIn");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar"));
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("teleport"));
        InputGameManager.instance.VibrateGamepad(1f, 0.7f, 2f, 0f, 0.5f);
        CharManager.instance.myRigidbody.DOMove(new Vector2(LevelManager.instance.arrPortalObject[targetPortal].transform.position.x, LevelManager.instance.arrPortalObject[targetPortal].transform.position.y + 0.9f), 0.8f);
    }

    /// <summary>
    /// Completes a portal entry. Killing the body's move tween first keeps the entry DOMove from
    /// overwriting the position set below.
    /// </summary>
    public void FinishTeleIn()
    {
        MainCamera.instance.CamShakePreset(false, "DeadShake");
        CharManager.instance.myRigidbody.DOKill();
        CharManager.instance.animator.Play("Char1TeleOut");
        LevelManager.instance.WhiteFlash(1f, 1f);
        
        // On the world side the player lands 1 unit above targetPortal. A portal flagged
        // isDisactiveAfterIn has its active visual turned off. Otherwise its isIn flag is cleared,
        // so the world-side search no longer picks it and the secret-room branch of Update treats
        // it as an exit.
        if (CharManager.instance.inSecretRoom == false)
        {
            CharManager.instance.transform.position = new Vector2(LevelManager.instance.arrPortalObject[targetPortal].transform.position.x,
                LevelManager.instance.arrPortalObject[targetPortal].transform.position.y + 1f);

            if (LevelManager.instance.arrPortalObject[targetPortal].GetComponent<PortalWorld>().isDisactiveAfterIn)
            {
                LevelManager.instance.arrPortalObject[targetPortal].GetComponent<PortalWorld>().portalActive.SetActive(false);
            }
            else
            {
                LevelManager.instance.arrPortalObject[targetPortal].GetComponent<PortalWorld>().isIn = false;
            }

            // Flipping the flag after the move switches Update to the secret-room branch on the
            // next frame.
            CharManager.instance.inSecretRoom = true;
            
            // Music swaps only when the current stage equals the shop stage.
            if (GameManager.instance.stage == GameManager.instance.shopStage) //change world bgm to shop bgm
            {
                FMODMusicScript.instance.StopMusic();
                FMODMusicScript.instance.PlayMusic("event:/BGM/Shop");
                FMODMusicScript.instance.ChangeParameter("vol", 1f, 2f, 0f);
            }
        }
        else
        {
            // With exactly four portals, the player returns to portal 1 when more than 1 unit away
            // from it vertically, otherwise to portal 0. For example, player y 12 and portal 1 y 2
            // differ by 10, so the player lands at portal 1's x and y 3. Both portals' active
            // visuals are then switched off.
            if (LevelManager.instance.arrPortalObject.Count == 4)
            {
                LevelManager.instance.arrPortalObject[1].SetActive(true);
                if (Mathf.Abs(CharManager.instance.transform.position.y -
                              LevelManager.instance.arrPortalObject[1].transform.position.y) > 1f)
                {
                    CharManager.instance.transform.position = new Vector2(
                        LevelManager.instance.arrPortalObject[1].transform.position.x,
                        LevelManager.instance.arrPortalObject[1].transform.position.y + 1f);
                }
                else
                {
                    CharManager.instance.transform.position = new Vector2(
                        LevelManager.instance.arrPortalObject[0].transform.position.x,
                        LevelManager.instance.arrPortalObject[0].transform.position.y + 1f);
                }

                LevelManager.instance.arrPortalObject[1].GetComponent<PortalWorld>().portalActive.SetActive(false);
                LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().portalActive.SetActive(false);
            }
            else
            {

                // Any other portal count sends the player to 1 unit above portal 0 and turns that
                // portal's active visual off.
                CharManager.instance.transform.position = new Vector2(LevelManager.instance.arrPortalObject[0].transform.position.x,
                    LevelManager.instance.arrPortalObject[0].transform.position.y + 1f);
                LevelManager.instance.arrPortalObject[0].GetComponent<PortalWorld>().portalActive.SetActive(false);
            }
            
            CharManager.instance.inSecretRoom = false;
            
            if (GameManager.instance.stage == GameManager.instance.shopStage) //change shop bgm to world bgm
            {
                FMODMusicScript.instance.StopMusic();
                // The world number is appended to the event path, so world 2 plays
                // "event:/BGM/World 2".
                FMODMusicScript.instance.PlayMusic("event:/BGM/World " + GameManager.instance.world);
                FMODMusicScript.instance.ChangeParameter("vol", 1f, 2f, 0f);
            }
        }

        // The camera target and ProCamera2D are both moved straight to 2 units above the player,
        // so the view jumps with the teleport instead of panning across the level.
        CamObject.instance.transform.position = new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 2f);
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 2f));

        // With the companion relic active, the companion is placed at a random offset of -1.5 to
        // 1.5 in x and 1 to 2 in y from the player. It also loses its target and attack state,
        // returns to Idle and gets an attacking duration.
        if (RelicManager.instance.compActive)
        {
            Companion.instance.target = null;
            Companion.instance.targetPosX = UnityEngine.Random.Range(-1.5f, 1.5f);
            Companion.instance.targetPosY = UnityEngine.Random.Range(1f, 2f);
            Companion.instance.transform.position = new Vector2(CharManager.instance.transform.position.x + Companion.instance.targetPosX, CharManager.instance.transform.position.y + Companion.instance.targetPosY);
            Companion.instance.isAttacking = false;
            Companion.instance.isChasingEnemy = false;
            Companion.instance.myAnimator.Play("Idle");
            Companion.instance.duration.AddDuration("attacking", Companion.instance.attackingDuration);
        }

        // For the shockwave, alpha is set to 1 and scale to 0.01 instantly, and it is placed 1.5
        // units above the player. It then grows to scale 3 while fading out, both over 1 s.
        MainCamera.instance.ZoomTransitionScene(1f, 0.2f);
        LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().DOFade(1f, 0f);
        LevelManager.instance.shockwave.transform.position = new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 1.5f);
        LevelManager.instance.shockwave.transform.DOScale(0.01f, 0);
        LevelManager.instance.shockwave.transform.DOScale(3f, 1f);
        LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().DOFade(0f, 1f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar2"));
        InputGameManager.instance.VibrateGamepad(1f, 1f, 0f, 0f, 0f);
        UIManager.instance.framePressSkip.SetActive(false);
        InGameManager.instance.sceneName = "";
        // Enemy time is paused here and only released by FinishTeleOut; enemies within 4 units of
        // the arrival point are then killed.
        TimeScaleManager.instance.pauseEnemyTime = true;
        NearEnemyDead(CharManager.instance.transform);
        GlobalCfg.instance.resetDust = true;
    }
    
    /// <summary>
    /// Ends the portal sequence after arrival. Camera zoom on the player returns, the black bars
    /// shrink to Y scale 1 over 2 s, control, damage and dynamic physics come back, and the Fall
    /// animation plays.
    /// </summary>
    public void FinishTeleOut()
    {
        MainCamera.instance.camZoomChar = true;
        InGameManager.instance.blackScene1.transform.DOScaleY(1f, 2f);
        InGameManager.instance.blackScene2.transform.DOScaleY(1f, 2f);
        UIManager.instance.framePressSkip.SetActive(false);
        InGameManager.instance.sceneName = "";
        InGameManager.instance.controlEnable = true;
        CharManager.instance.invincible = false;
        CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Dynamic;
        CharManager.instance.animator.Play("Fall");

        // While the speed power-up is active, enemy time stays paused here.
        if (PowerUpManager.instance.speedActive == false)
        {
            TimeScaleManager.instance.pauseEnemyTime = false;
        }
        
        // Restarts the flashing state for 1.5 s.
        CharManager.instance.duration.StopDuration("ToggleFlashing");
        CharManager.instance.platform.isFlashing = true;
        CharManager.instance.duration.AddDuration("Flashing", 1.5f);

        // Example: with 200 full HP, the riftwalk stat restores 20 HP, and a portalCostLife of
        // 0.05 then subtracts 10. The cost is skipped during the intro scene.
        if (CharStatsManager.instance.haveTLRiftwalk)
        {
            HPManager.instance.RestoreHp(HPManager.instance.GetFullHp() * 0.1f);
        }

        if (RelicManager.instance.portalCostLife > 0 && !InGameManager.instance.isIntroScene)
        {
            HPManager.instance.SubtractHp(HPManager.instance.GetFullHp() * RelicManager.instance.portalCostLife);
        }

        // The flag is cleared after the cost check, so only the intro transition itself is
        // exempted.
        InGameManager.instance.isIntroScene = false;
        
        
    }

    /// <summary>
    /// Every living enemy within 4 units of posInit loses 99999 HP; an enemy at exactly the same
    /// position is excluded.
    /// </summary>
    public void NearEnemyDead(Transform posInit)
    {
        int arrC = 0;
        List<Enemy> arrEnemyRemoved = new List<Enemy>();
        // Enemies are only collected in this loop and Dead runs in the next one, so Dead never
        // executes while arrEnemy is being enumerated.
        foreach (var enemy in LevelManager.instance.arrEnemy)
        {
            if (enemy.hp > 0)
            {
                if (Vector2.Distance(posInit.position, enemy.transform.position) <= 4f &&
                    posInit.position != enemy.transform.position)
                {
                    if (GlobalCfg.instance.heroSelected == 1)
                    {
                        enemy.hp -= 99999;
                    }
                    else
                    {
                        enemy.hp -= 99999;
                    }
                    arrC += 1;

                    // Only enemies whose HP actually drops to 0 or below are killed; an enemy with
                    // more than 99999 HP survives.
                    if (enemy.hp <= 0)
                    {
                        arrEnemyRemoved.Add(enemy);
                    }
                }
            }
        }
        
        for(int i = 0; i < arrEnemyRemoved.Count; i++)
        {            
           // unDestroyable is cleared before Dead(1) is called on each collected enemy.
           arrEnemyRemoved[i].GetComponent<Enemy>().unDestroyable = false;
           arrEnemyRemoved[i].GetComponent<Enemy>().Dead(1);
        }
    }
}
