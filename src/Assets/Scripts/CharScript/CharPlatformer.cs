/*
 * Drives a 2D platformer character each frame from InputGameManager actions: horizontal movement
 * and facing, jumps that fire on the press, double and wall jumps, wall sliding, a timed dash, hit
 * knockback, blinking after a hit, and shield timers. State lives in the public bool flags, which
 * the methods read and write in the order Update calls them. Named timers on
 * CharManager.instance.duration, such as "delayFromWall", "jumpSustain", "LeftDashing", "GetHit"
 * and "Flashing", carry state across frames. PlatformerCheck finds ground contact and falling with
 * physics overlap tests, and SetAnimator copies the final flags into Animator parameters at the
 * end of each step.
 */
using UnityEngine;
using DG.Tweening;
using InControl;
using ACT.SpeedHackDetector;

/// <summary>
/// Expects an Animator and a Rigidbody2D on the same GameObject, since Awake fetches both with
/// GetComponent and later code writes velocity and constraints on the body directly.
/// </summary>
public class CharPlatformer : MonoBehaviour
{
    /// <summary>
    /// When false, airborne jump presses never trigger the claw double jump; only ground jumps and
    /// wall jumps remain.
    /// </summary>
    public bool canDoubleJump;
    /// <summary>
    /// Set when the double jump is spent; cleared on landing, on entering a wall slide and on a
    /// wall jump, each of which re-arms one air jump.
    /// </summary>
    public bool alreadyDoubleJump;

    public Rigidbody2D rigibody;

    public Transform floorCheck;
    public Transform wallCheck;
    public Transform rollingClawCheck;
    /// <summary>
    /// Collider of rollingClawCheck, cached in Awake; the double jump switches it off and on again,
    /// and falling switches it off.
    /// </summary>
    public BoxCollider2D rollixClawBox;
    /// <summary>
    /// Its BoxCollider2D is enabled by jumping and falling. Unless the manualHellbreak option is
    /// on, Awake and landing disable it, so in that mode this file enables it only while airborne.
    /// </summary>
    public Transform hellbreakCheck;


    public float floorCheckRad;

    /// <summary>
    /// The ground check tests lyrPlatform first, then lyrJumpThrough. While rising only lyrPlatform
    /// counts, so a jump passes up through jump-through platforms without landing on them. Wall
    /// probes use lyrPlatform only.
    /// </summary>
    public LayerMask lyrPlatform;
    public LayerMask lyrJumpThrough;

    public bool isMelee;
    public bool isOnFloor;
    public bool isJumping;
    public bool isFalling;
    public bool isClawJump;
    public bool isAttacking;
    public bool isWallSlide;
    public bool isLeftWallSlide;
    public bool isRightWallSlide;
    /// <summary>
    /// Lets DelayWallCheck start the 0.4 s "delayFromWall" timer only once per slide;
    /// ControlMovement clears it when the character is free to turn again.
    /// </summary>
    public bool changeDirFromWall;
    public bool isRollingClaw;
    public bool isGetHit;
    public bool isFlashing;
    public bool isHitStop;
    /// <summary>
    /// Result of the small wallCheck overlap circle, refreshed only while a direction is steered in
    /// ControlMovement; otherwise it keeps its last value.
    /// </summary>
    public bool isNearWall;
    public bool isBackIdle;
    public bool isInvincible;
    public bool isDashing;
    public bool isGetBlowing;
    public bool isAttackMove;


    /// <summary>
    /// Jump button state: 0 = not held, 1 = pressed this frame and not yet handled, 2 = handled and
    /// still held. A jump fires only on the step from 0 to 1, so holding the button does not repeat
    /// jumps.
    /// </summary>
    public int jumpPressed = 0;
    /// <summary>
    /// Keyboard direction: 0 = none, 1 = left, 2 = right. The most recent press wins, and releasing
    /// it falls back to the other key if that one is still held.
    /// </summary>
    public int key = 0;

    public Animator animator;

    public GameObject myRunningDust;
    public GameObject myJumpingDust;
    public GameObject myLandingDust;
    public GameObject myClawJumpDust;

    Renderer myRunningDustRender;
    Renderer myJumpingDustRender;
    Renderer myLandingDustRender;
    Renderer myClawJumpDustRender;

    Animator myRunningDustAnim;
    Animator myJumpingDustAnim;
    Animator myLandingDustAnim;
    Animator myClawJumpDustAnim;

    public GameObject myWallSlideDust1;
    public GameObject myWallSlideDust2;

    /// <summary>
    /// Effect shown when a dash ends. Awake moves it under the character's parent so it is not
    /// carried along with the character's transform.
    /// </summary>
    public GameObject endDash;

    void Awake()
    {
        animator = GetComponent<Animator>();
        rigibody = GetComponent<Rigidbody2D>();

        alreadyDoubleJump = false;

        // Unless the manualHellbreak option is set, the hellbreak check starts disabled and is
        // switched on only by jumping or falling.
        if (SaveDataGame.instance.optionData.manualHellbreak == false)
        {
            hellbreakCheck.GetComponent<BoxCollider2D>().enabled = false;
        }

        
        // GameObject.Find returns only active objects, so these dust objects must exist and be
        // active when Awake runs. Their Renderer and Animator are cached for the Show methods
        // below.
        myRunningDust = GameObject.Find("DustRunning");
        myJumpingDust = GameObject.Find("DustJumping");
        myLandingDust = GameObject.Find("DustLanding");
        myClawJumpDust = GameObject.Find("DustClawJump");

        myRunningDustRender = myRunningDust.GetComponent<Renderer>();
        myJumpingDustRender = myJumpingDust.GetComponent<Renderer>();
        myLandingDustRender = myLandingDust.GetComponent<Renderer>();
        myClawJumpDustRender = myClawJumpDust.GetComponent<Renderer>();

        myRunningDustAnim = myRunningDust.GetComponent<Animator>();
        myJumpingDustAnim = myJumpingDust.GetComponent<Animator>();
        myLandingDustAnim = myLandingDust.GetComponent<Animator>();
        myClawJumpDustAnim = myClawJumpDust.GetComponent<Animator>();

        rollixClawBox = rollingClawCheck.GetComponent<BoxCollider2D>();

        myWallSlideDust1 = GameObject.Find("DustWallSlide1");
        myWallSlideDust2 = GameObject.Find("DustWallSlide2");

        endDash.transform.parent = transform.parent;
        // Plays the "DustWallSlide" state on the first wall dust from normalized time 0.5 on any
        // layer (-1), so it starts halfway through its cycle.
        myWallSlideDust1.GetComponent<Animator>().Play("DustWallSlide", -1, 0.5f);
    }


    /// <summary>
    /// Call order matters. Movement and jump read isOnFloor, isFalling and isJumping as
    /// PlatformerCheck left them in the previous frame. SetAnimator runs after all state changes,
    /// so the Animator sees this frame's final flags.
    /// </summary>
    void Update()
    {
        ControlMovement();

        ControlJump();

        DelayWallCheck();

        CheckDash();

        PlatformerCheck();

        WallSlide();

        SetAnimator();

        CheckFlashing();

        CheckGetHit();

        CheckTalent();
    }

    /// <summary>
    /// Clears any shield HP. When durChaosguard is positive, it grants a shield at once with the
    /// same steps CheckTalent uses: a 999 s "durationShield" timer, the shield VFX and one shield
    /// HP.
    /// </summary>
    void Start()
    {
        HPManager.instance.shieldHp = 0;

        if (CharStatsManager.instance.durChaosguard > 0)
        {
            CharManager.instance.duration.AddDuration("durationShield", 999f);
            CharManager.instance.shieldVFX.SetActive(true);
            CharManager.instance.shieldVFX.GetComponent<Animator>().Play("PUEffectShield");
            HPManager.instance.shieldHp = 1;
        }
    }

    /// <summary>
    /// Two timer events drive the shield. When "ShieldChaosguard" ends, a new shield is granted.
    /// When "durationShield" ends, shield HP is zeroed, the break animation and sound play, and the
    /// Shield item power-up is removed.
    /// </summary>
    void CheckTalent()
    {
        if (CharManager.instance.duration.OnEnded("ShieldChaosguard"))
        {
            CharManager.instance.duration.AddDuration("durationShield", 999f);
            CharManager.instance.shieldVFX.SetActive(true);
            CharManager.instance.shieldVFX.GetComponent<Animator>().Play("PUEffectShield");
            HPManager.instance.shieldHp = 1;
        }

        if (CharManager.instance.duration.OnEnded("durationShield"))
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ShieldOver"));
            HPManager.instance.shieldHp = 0f;
            CharManager.instance.shieldVFX.GetComponent<Animator>().Play("PUEffectShieldExplode");
            PowerUpManager.instance.RemovePowerUp("Shield", "Item");
        }
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// A dash starts only on the frame Dash is pressed, with the dash relic active, control
    /// enabled, the game unpaused, no dash running, and the character neither hit, in hellbreak nor
    /// rolling claw. The two 0.5 s timers it starts are checked below on every frame, whether or
    /// not a new dash begins.
    /// </summary>
    public void CheckDash()
    {


        if (RelicManager.instance.dashActive && InGameManager.instance.controlEnable
            && InGameManager.instance.isPaused == false && isDashing == false && InputGameManager.instance.action.Dash.WasPressed
            && CharManager.instance.platform.isGetHit == false && CharManager.instance.hellbreak.isHellbreak == false
            && CharManager.instance.platform.isRollingClaw == false)
        {
            // The direction held at the press sets facing first, because the tween below takes its
            // sign from localScale.x.
            if (InputGameManager.instance.action.Left)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (InputGameManager.instance.action.Right)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }

            isAttacking = false;
            // Both timers start with the same 0.5 s. Each end handler below clears the dash state,
            // and the "RightDashing" handler also places endDash behind the character.
            CharManager.instance.duration.AddDuration("RightDashing", 0.5f);
            CharManager.instance.duration.AddDuration("LeftDashing", 0.5f);
            CharManager.instance.animator.Play("Dash");
            isDashing = true;

            // DisableWallSlide resets constraints to FreezeRotation only, so it must run before
            // the Y freeze below, or the dash would lose its vertical lock.
            DisableWallSlide();
            CharManager.instance.invincible = true;
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("Dash"));
            if (RelicManager.instance.dashDamageActive)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("DashDamage"));
                CharManager.instance.lightningDash.SetActive(true);
                // DOKill stops tweens already running on the body, so a new dash does not compete
                // with an earlier one.
                rigibody.DOKill();

                if (transform.localScale.x > 0)
                {
                    // The move waits 0.3 s and then lasts 0.2 s, ending when the 0.5 s dash timers
                    // end. Example: facing right at x = 10 with dash damage, the body is tweened
                    // linearly to x = 14.8 between 0.3 s and 0.5 s.
                    rigibody.DOMoveX(rigibody.transform.position.x + 4.8f, 0.2f).SetEase(Ease.Linear).SetDelay(0.3f);
                }
                else
                {
                    rigibody.DOMoveX(rigibody.transform.position.x - 4.8f, 0.2f).SetEase(Ease.Linear).SetDelay(0.3f);
                }
            }
            else
            {
                rigibody.DOKill();

                if (transform.localScale.x > 0)
                {
                    rigibody.DOMoveX(rigibody.transform.position.x + 3.8f, 0.2f).SetEase(Ease.Linear).SetDelay(0.3f);
                }
                else
                {
                    rigibody.DOMoveX(rigibody.transform.position.x - 3.8f, 0.2f).SetEase(Ease.Linear).SetDelay(0.3f);
                }
            }
            // Freezing Y keeps the dash level; the end handlers restore FreezeRotation only.
            rigibody.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }

        if (CharManager.instance.duration.OnEnded("LeftDashing"))
        {
            isDashing = false;
            CharManager.instance.invincible = false;
            endDash.SetActive(true);
            rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        if (CharManager.instance.duration.OnEnded("RightDashing"))
        {
            isDashing = false;

            if (CharManager.instance.transform.localScale.x > 0)
            {
                // endDash goes 1.18 units behind the character, opposite its facing, and is
                // mirrored to match. Facing right at x = 5 puts it at x = 3.82 with scale (1, 1).
                endDash.transform.position = new Vector2(CharManager.instance.transform.position.x - 1.18f, CharManager.instance.transform.position.y);
                endDash.transform.localScale = new Vector2(1.0f, 1.0f);
            }
            else
            {
                endDash.transform.position = new Vector2(CharManager.instance.transform.position.x + 1.18f, CharManager.instance.transform.position.y);
                endDash.transform.localScale = new Vector2(-1.0f, 1.0f);
            }

            endDash.SetActive(true);
            CharManager.instance.invincible = false;
            rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

    }

    /// <summary>
    /// Starts the 0.4 s "delayFromWall" grace timer once per slide. This happens when the player
    /// holds toward the side being slid on, or holds no direction while sliding. While it runs,
    /// ControlMovement does not turn the character, does not drop the slide while the wall is still
    /// detected, and writes no airborne horizontal velocity.
    /// </summary>
    public void DelayWallCheck()
    {
        if (InGameManager.instance.controlEnable
            && isDashing == false && InGameManager.instance.isPaused == false)
        {

            if (InputGameManager.instance.action.Left)
            {
                if (isLeftWallSlide && CharManager.instance.duration.IsRunning("delayFromWall") == false
                    && changeDirFromWall == false)
                {
                    CharManager.instance.duration.AddDuration("delayFromWall", 0.4f);
                    changeDirFromWall = true;
                }
            }
            else if (InputGameManager.instance.action.Right)
            {
                if (isRightWallSlide && CharManager.instance.duration.IsRunning("delayFromWall") == false
                    && changeDirFromWall == false)
                {
                    CharManager.instance.duration.AddDuration("delayFromWall", 0.4f);
                    changeDirFromWall = true;
                }
            }
            else
            {
                if (isWallSlide && CharManager.instance.duration.IsRunning("delayFromWall") == false
                    && changeDirFromWall == false)
                {
                    CharManager.instance.duration.AddDuration("delayFromWall", 0.4f);
                    changeDirFromWall = true;
                }
            }

        }
    }

    /// <summary>
    /// Turns input into facing, wall-slide entry or exit, and horizontal velocity. Every velocity
    /// write here keeps the current y component and replaces only x.
    /// </summary>
    public void ControlMovement()
    {
        if (InputGameManager.instance.action.Left.WasPressed)
        {
            key = 1;
        }

        if (InputGameManager.instance.action.Right.WasPressed)
        {
            key = 2;
        }

        if (InputGameManager.instance.action.Left.WasReleased)
        {
            if (key == 1)
            {
                key = 0;
            }
        }

        if (InputGameManager.instance.action.Right.WasReleased)
        {
            if (key == 2)
            {
                key = 0;
            }
        }

        // Worked case: hold Left (key 1), press Right (key 2), release Right (key 0). This block
        // then sees Left still held and restores key 1 in the same frame.
        if (key == 0)
        {
            if (InputGameManager.instance.action.Left && !InputGameManager.instance.action.Right)
            {
                key = 1;
            }

            if (InputGameManager.instance.action.Right && !InputGameManager.instance.action.Left)
            {
                key = 2;
            }
        }

        // No steering while dashing, paused, under "attackFlyDelay", rolling claw, in hellbreak or
        // in knockback; in those cases this method leaves velocity untouched.
        if (InGameManager.instance.controlEnable && isDashing == false
            && InGameManager.instance.isPaused == false
            && CharManager.instance.duration.IsRunning("attackFlyDelay") == false && isRollingClaw == false
            && CharManager.instance.hellbreak.isHellbreak == false && isGetHit == false)
        {
            //lock control melee attack except jump
            if (CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Attack3-3") == false)
            {
                // && binds tighter than ||, so this reads as (key 1 on keyboard) or (Left held on
                // gamepad). The keyboard uses the last-pressed rule above; the gamepad uses the
                // raw Left state.
                if (key == 1 && InputGameManager.instance.deviceType == "Keyboard" ||
                                  InputGameManager.instance.action.Left && InputGameManager.instance.deviceType == "Gamepad")
                {
                    if (CharManager.instance.duration.IsRunning("delayFromWall") == false)
                    {
                        // Melee weapons cannot turn during a grounded attack; other weapon types
                        // can always turn.
                        if ((isMelee == true && (isAttacking == false || isOnFloor == false)) || isMelee == false)
                        {
                            // Facing is locked during the "Char1ClawJump42" animation state,
                            // though changeDirFromWall is still cleared.
                            if (CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1ClawJump42") == false)
                            {
                                transform.localScale = new Vector3(-1, 1, 1);

                                if (CharManager.instance.duration.IsRunning("delayFromWall") == false
                                    && isNearWall == false)
                                {
                                    DisableWallSlide();
                                }
                            }

                            changeDirFromWall = false;
                        }
                    }

                    // Probes for a solid platform within 0.05 units of wallCheck.
                    isNearWall = Physics2D.OverlapCircle(wallCheck.position, 0.05f, lyrPlatform);


                    // A left slide begins only while falling in the air and not attacking, being
                    // blown, jumping or already sliding right. Entering it re-arms the double
                    // jump.
                    if (isNearWall == true && isFalling == true && isOnFloor == false && isRightWallSlide == false
                        && isAttacking == false && isGetBlowing == false && isJumping == false)
                    {
                        if (isLeftWallSlide == false)
                        {
                            // With noWallSlide the slide state is still set but no dust appears;
                            // WallSlide then freezes Y instead of sliding.
                            if (CharStatsManager.instance.noWallSlide == false)
                            {
                                DustWallSlide1.instance.myRenderer.enabled = true;
                                DustWallSlide2.instance.myRenderer.enabled = true;

                                // The lower dust sits 0.9 units below wallCheck and the upper one
                                // level with it; both are mirrored toward the left wall.
                                myWallSlideDust1.transform.position = new Vector3(wallCheck.position.x, wallCheck.position.y - 0.9f);
                                myWallSlideDust2.transform.position = new Vector3(wallCheck.position.x, wallCheck.position.y);

                                myWallSlideDust1.transform.localScale = new Vector3(-1, 1, 1);
                                myWallSlideDust2.transform.localScale = new Vector3(-1, 1, 1);
                            }

                            isLeftWallSlide = true;
                            isWallSlide = true;

                            alreadyDoubleJump = false;
                        }

                    }
                    else
                    {
                        // Outside the slide conditions, the slide is dropped unless the grace
                        // timer is running and the wall is still there.
                        if (CharManager.instance.duration.IsRunning("delayFromWall") == false || isNearWall == false)
                        {
                            DisableWallSlide();

                        }

                        // Horizontal speed applies when not attacking, when airborne, or during an
                        // attack move. A grounded ordinary attack pins x velocity to zero instead.
                        if (isAttacking == false || isOnFloor == false || isAttackMove == true)
                        {
                            // In the air while the grace timer runs, no x velocity is written, so
                            // the character keeps its previous horizontal speed. Touching the
                            // floor cancels the timer.
                            if (CharManager.instance.duration.IsRunning("delayFromWall") == false || isOnFloor == true)
                            {
                                CharManager.instance.duration.StopDuration("delayFromWall");

                                // The Static check skips velocity writes on a body that the
                                // physics engine does not move.
                                if (rigibody.bodyType != RigidbodyType2D.Static)
                                {
                                    rigibody.velocity = new Vector3(-SpeedManager.instance.speedChar, rigibody.velocity.y);
                                }
                            }
                        }
                        else
                        {
                            rigibody.velocity = new Vector3(0, rigibody.velocity.y);
                        }
                    }
                }
                else if (key == 2 && InputGameManager.instance.deviceType == "Keyboard" ||
                                         InputGameManager.instance.action.Right && InputGameManager.instance.deviceType == "Gamepad")
                {
                    if (CharManager.instance.duration.IsRunning("delayFromWall") == false)
                    {
                        if ((isMelee == true && (isAttacking == false || isOnFloor == false)) || isMelee == false)
                        {
                            if (CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1ClawJump42") == false)
                            {
                                transform.localScale = new Vector3(1, 1, 1);

                                if (CharManager.instance.duration.IsRunning("delayFromWall") == false
                                    && isNearWall == false)
                                {
                                    DisableWallSlide();
                                }
                            }

                            changeDirFromWall = false;
                        }
                    }

                    // Mirrors the left branch with a 0.1 unit probe, right-facing dust and
                    // positive speed.
                    isNearWall = Physics2D.OverlapCircle(wallCheck.position, 0.1f, lyrPlatform);


                    if (isNearWall == true && isFalling == true && isOnFloor == false && isLeftWallSlide == false
                        && isAttacking == false && isGetBlowing == false && isJumping == false)
                    {
                        if (isRightWallSlide == false)
                        {
                            if (CharStatsManager.instance.noWallSlide == false)
                            {
                                DustWallSlide1.instance.myRenderer.enabled = true;
                                DustWallSlide2.instance.myRenderer.enabled = true;

                                myWallSlideDust1.transform.position = new Vector3(wallCheck.position.x, wallCheck.position.y - 0.9f);
                                myWallSlideDust2.transform.position = new Vector3(wallCheck.position.x, wallCheck.position.y);

                                myWallSlideDust1.transform.localScale = new Vector3(1, 1, 1);
                                myWallSlideDust2.transform.localScale = new Vector3(1, 1, 1);
                            }

                            isRightWallSlide = true;
                            isWallSlide = true;

                            alreadyDoubleJump = false;
                        }
                    }
                    else
                    {
                        if (CharManager.instance.duration.IsRunning("delayFromWall") == false || isNearWall == false)
                        {
                            DisableWallSlide();
                        }

                        if (isAttacking == false || isOnFloor == false || isAttackMove == true)
                        {
                            if (CharManager.instance.duration.IsRunning("delayFromWall") == false || isOnFloor == true)
                            {
                                CharManager.instance.duration.StopDuration("delayFromWall");

                                rigibody.velocity = new Vector3(SpeedManager.instance.speedChar, rigibody.velocity.y);
                            }
                        }
                        else
                        {
                            rigibody.velocity = new Vector3(0, rigibody.velocity.y);
                        }
                    }
                }
                else
                {
                    // With no direction held, x velocity is zeroed and the slide is dropped unless
                    // the grace timer is running.
                    if (CharManager.instance.duration.IsRunning("delayFromWall") == false)
                    {
                        DisableWallSlide();
                    }

                    if (rigibody.bodyType != RigidbodyType2D.Static)
                    {
                        rigibody.velocity = new Vector3(0, rigibody.velocity.y);
                    }
                }
            }
        }
    }

    /// <summary>
    /// On the press frame, handles three jump kinds in priority order: ground jump, then claw
    /// double jump in the air, then wall jump. A second block keeps lifting the body while Jump is
    /// held and a sustain timer runs, which makes jump height depend on how long the button is
    /// held.
    /// </summary>
    public void ControlJump()
    {
        if (InGameManager.instance.controlEnable && isDashing == false && InGameManager.instance.isPaused == false)
        {

            if (InputGameManager.instance.action.Jump == true && jumpPressed == 0)
            {
                jumpPressed = 1;
            }

            if (!InputGameManager.instance.action.Jump)
            {
                jumpPressed = 0;
            }

            if (jumpPressed == 1)
            {
                jumpPressed = 2;

                // The jump is refused during rolling claw, hellbreak, knockback or
                // "attackFlyDelay". The press is still consumed (jumpPressed is already 2), so it
                // will not fire later while the button stays held.
                if (isRollingClaw == false && CharManager.instance.hellbreak.isHellbreak == false
                    && isGetHit == false && CharManager.instance.duration.IsRunning("attackFlyDelay") == false)
                {

                    // A ground jump sets no velocity itself; the hold block below supplies upward
                    // speed while "delaySustain" (0.1 s) or "jumpSustain" (0.13 s) runs. isOnFloor
                    // here comes from the previous frame's PlatformerCheck.
                    if (isOnFloor == true)
                    {
                        isFalling = false;
                        isJumping = true;

                        rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;

                        ShowJumpingDust();

                        CharManager.instance.duration.AddDuration("jumpSustain", 0.13f);
                        CharManager.instance.duration.AddDuration("delaySustain", 0.1f);
                    }
                    else
                    {
                        if (canDoubleJump == true && alreadyDoubleJump == false && isWallSlide == false && isAttacking == false)
                        {
                            // The state name is built from the weapon type: weaponType 0 plays
                            // "ClawJump1" and weaponType 2 plays "ClawJump3".
                            animator.Play("ClawJump" + Mathf.RoundToInt(WeaponManager.instance.weaponType + 1), -1, 0);

                            isFalling = false;
                            isJumping = true;

                            rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;

                            isAttacking = false;

                            // The claw jump lifts at 85% of baseDoubleJumpChar, below the full
                            // baseDoubleJumpChar of a wall jump.
                            rigibody.velocity = new Vector2(rigibody.velocity.x, SpeedManager.instance.baseDoubleJumpChar * 0.85f);

                            alreadyDoubleJump = true;
                            isClawJump = true;

                            // Switching the collider off and on in one frame clears its contacts,
                            // so objects it already overlaps register as new contacts.
                            rollixClawBox.enabled = false;
                            rollixClawBox.enabled = true;
                        }
                        else
                        {
                            if (isWallSlide == true && isAttacking == false)
                            {
                                ShowJumpingDust();

                                // Setting "delayFromWall" to 0 ends the grace timer, so movement
                                // control returns at once after a wall jump.
                                CharManager.instance.duration.SetTimeDuration("delayFromWall", 0);

                                alreadyDoubleJump = false;
                                isAttacking = false;

                                isFalling = false;
                                isJumping = true;

                                rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;


                                // The wall jump keeps the current x velocity and replaces only y.
                                rigibody.velocity = new Vector2(rigibody.velocity.x, SpeedManager.instance.baseDoubleJumpChar);
                            }
                        }

                    }

                }

            }

            // The hold is also blocked while being blown, unlike the press check above. Both
            // sustain timers apply the same speed, so the effective hold window is whichever lasts
            // longer, normally the 0.13 s "jumpSustain".
            if (InputGameManager.instance.action.Jump == true && isRollingClaw == false
                && CharManager.instance.hellbreak.isHellbreak == false
                && isGetHit == false && CharManager.instance.duration.IsRunning("attackFlyDelay") == false
                && isGetBlowing == false)
            {

                // In world 1 boss stages the held jump uses 90% of jumpChar instead of 95%. With
                // jumpChar 10, upward speed is 9 there and 9.5 elsewhere.
                if (GameManager.instance.isBossStage && GameManager.instance.world == 1)
                {

                    if (CharManager.instance.duration.IsRunning("delaySustain") == true)
                    {
                        rigibody.velocity = new Vector2(rigibody.velocity.x, SpeedManager.instance.jumpChar * 0.9f);
                    }
                    else
                    {
                        if (CharManager.instance.duration.IsRunning("jumpSustain") == true)
                        {
                            rigibody.velocity = new Vector2(rigibody.velocity.x, SpeedManager.instance.jumpChar * 0.9f);
                        }
                    }
                }
                else
                {
                    if (CharManager.instance.duration.IsRunning("delaySustain") == true)
                    {
                        rigibody.velocity = new Vector2(rigibody.velocity.x, SpeedManager.instance.jumpChar * 0.95f);
                    }
                    else
                    {
                        if (CharManager.instance.duration.IsRunning("jumpSustain") == true)
                        {
                            rigibody.velocity = new Vector2(rigibody.velocity.x, SpeedManager.instance.jumpChar * 0.95f);
                        }
                    }
                }


            }

        }
    }

    /// <summary>
    /// Plays a step sound and shows running dust 0.2 units ahead of the character on its facing
    /// side, restarting the dust animation from the start.
    /// </summary>
    public void ShowRunningDust()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("step"));

        if (transform.localScale.x > 0)
        {
            myRunningDust.transform.position = new Vector3(transform.position.x + 0.2f, transform.position.y, 0);
        }
        else
        {
            myRunningDust.transform.position = new Vector3(transform.position.x - 0.2f, transform.position.y, 0);
        }

        myRunningDustRender.enabled = true;
        myRunningDustAnim.Play(Animator.StringToHash("DustRunning"), -1, 0);
    }

    /// <summary>
    /// Zooms the camera to the jump level, plays the jump sound and places the dust 0.05 units
    /// below the character. It also enables the hellbreak collider for the airborne phase.
    /// </summary>
    public void ShowJumpingDust()
    {
        MainCamera.instance.ZoomTransition(FeelCfg.instance.zoomLvlJump, FeelCfg.instance.speedZoomJump);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
        myJumpingDust.transform.position = new Vector3(transform.position.x, transform.position.y - 0.05f, 0);
        myJumpingDustRender.enabled = true;
        myJumpingDustAnim.Play(Animator.StringToHash("DustJumping"), -1, 0);
        hellbreakCheck.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Resets the camera zoom to idle; dust and sound are skipped while attacking. The hellbreak
    /// collider is switched off again unless manualHellbreak is on.
    /// </summary>
    public void ShowLandingDust()
    {
        MainCamera.instance.ZoomTransition(FeelCfg.instance.zoomLvlIdle, FeelCfg.instance.speedZoomIdle);
        if (isAttacking == false)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpLanded"));
            myLandingDust.transform.position = new Vector3(transform.position.x, transform.position.y - 0.05f, 0);
            myLandingDustRender.enabled = true;
            myLandingDustAnim.Play(Animator.StringToHash("DustLanding"), -1, 0);
        }
        if (SaveDataGame.instance.optionData.manualHellbreak == false)
        {
            hellbreakCheck.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    public void ShowClawJumpDust()
    {
        MainCamera.instance.ZoomTransition(FeelCfg.instance.zoomLvlJump, FeelCfg.instance.speedZoomJump);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
        myClawJumpDust.transform.position = new Vector3(transform.position.x, transform.position.y - 0.05f, 0);
        myClawJumpDustRender.enabled = true;
        myClawJumpDustAnim.Play(Animator.StringToHash("DustClawJump"), -1, 0);
    }

    /// <summary>
    /// Ground test uses a 0.9 by 0.02 box at floorCheck. While isJumping and still rising, the
    /// character is never treated as grounded, so the first frames of a jump are not mistaken for a
    /// landing. Once vertical speed reaches zero or below, isJumping clears.
    /// </summary>
    public void PlatformerCheck()
    {
        // Keeps the previous value to detect the landing frame (false to true).
        bool onFloorChecker = isOnFloor;

        if (isJumping == false)
        {
            isOnFloor = Physics2D.OverlapBox(floorCheck.position, new Vector2(0.9f, 0.02f), 0, lyrPlatform);
            if (isOnFloor == false)
            {
                isOnFloor = Physics2D.OverlapBox(floorCheck.position, new Vector2(0.9f, 0.02f), 0, lyrJumpThrough);
            }
        }
        else
        {
            isOnFloor = Physics2D.OverlapBox(floorCheck.position, new Vector2(0.9f, 0.02f), 0, lyrPlatform);

            if (rigibody.velocity.y <= 0)
            {
                isJumping = false;
            }
            else
            {
                isOnFloor = false;
            }
        }

        if (onFloorChecker == false && isOnFloor == true && isJumping == false)
        {
            ShowLandingDust();
        }

        // Landing ends knockback early: the "GetHit" timer stops and flashing begins for
        // CharStatsManager's durationFlashing. Unlike CheckGetHit's timeout path, no "Invincible"
        // timer is added here.
        if (isOnFloor == true)
        {
            if (isJumping == false && isGetHit == true)
            {
                isGetHit = false;
                isFlashing = true;
                CharManager.instance.duration.StopDuration("GetHit");
                CharManager.instance.duration.AddDuration("Flashing", CharStatsManager.instance.durationFlashing);
                CharManager.instance.duration.AddDuration("ToggleFlashing", 0.1f);
            }

            alreadyDoubleJump = false;
            isJumping = false;
            isFalling = false;

            isClawJump = false;
        }
        else
        {
            // The -0.00001 threshold counts only real downward motion as falling, so a body at
            // zero vertical speed is not marked falling. Falling ends any jump or claw jump,
            // disables the claw box and enables the hellbreak collider.
            if (isRollingClaw == false && CharManager.instance.hellbreak.isHellbreak == false && isOnFloor == false
                && rigibody.velocity.y < -0.00001f)
            {
                isFalling = true;
                isJumping = false;

                isClawJump = false;

                rollixClawBox.enabled = false;
                hellbreakCheck.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    /// <summary>
    /// While sliding and not jumping, the dust follows wallCheck and y velocity is set to
    /// baseWallSpeed every frame. With noWallSlide the Y position is frozen instead, which
    /// DisableWallSlide later releases.
    /// </summary>
    public void WallSlide()
    {
        if (isWallSlide == true && isJumping == false)
        {
            myWallSlideDust1.transform.position = new Vector3(wallCheck.position.x, wallCheck.position.y - 0.9f);
            myWallSlideDust2.transform.position = new Vector3(wallCheck.position.x, wallCheck.position.y);
            if (CharStatsManager.instance.noWallSlide == false)
            {
                rigibody.velocity = new Vector3(rigibody.velocity.x, SpeedManager.instance.baseWallSpeed);
            }
            else
            {
                rigibody.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            }
        }
    }

    /// <summary>
    /// Blinks the character while "Flashing" runs, flipping its renderer each time "ToggleFlashing"
    /// reports ended and then restarting that timer. When "Flashing" ends, the renderer is forced
    /// back on so a blink cannot leave it hidden.
    /// </summary>
    public void CheckFlashing()
    {
        if (CharManager.instance.duration.IsRunning("Flashing") == true && isFlashing == true
            && CharManager.instance.duration.OnEnded("ToggleFlashing") == true)
        {
            if (CharManager.instance.myRender.enabled == true)
            {
                CharManager.instance.myRender.enabled = false;
            }
            else
            {
                CharManager.instance.myRender.enabled = true;
            }

            CharManager.instance.duration.RestartDuration("ToggleFlashing");

        }

        if (CharManager.instance.duration.OnEnded("Flashing") == true)
        {
            CharManager.instance.myRender.enabled = true;
            isFlashing = false;
        }
    }

    /// <summary>
    /// During the "GetHit" timer the character is pushed backward at speedChar, opposite its
    /// facing. When the timer ends, it gets 3 s of flashing and a 3 s "Invincible" timer.
    /// </summary>
    public void CheckGetHit()
    {
        if (isGetHit == true)
        {
            if (CharManager.instance.duration.IsRunning("GetHit") == true)
            {
                if (transform.localScale.x > 0)
                {
                    rigibody.velocity = new Vector3(-SpeedManager.instance.speedChar, rigibody.velocity.y);
                }
                else
                {
                    rigibody.velocity = new Vector3(SpeedManager.instance.speedChar, rigibody.velocity.y);
                }
            }

            if (CharManager.instance.duration.OnEnded("GetHit") == true)
            {
                isGetHit = false;
                isFlashing = true;
                CharManager.instance.duration.StopDuration("GetHit");
                CharManager.instance.duration.AddDuration("Flashing", 3f);
                CharManager.instance.duration.AddDuration("ToggleFlashing", 0.1f);
                CharManager.instance.duration.AddDuration("Invincible", 3f);
            }
        }
    }

    /// <summary>
    /// Leaves every wall-slide state and releases any Y freeze, including the dash's, by setting
    /// constraints back to FreezeRotation only. It also hides both wall dust sprites, stops the
    /// grace timer and updates the Animator at once instead of waiting for SetAnimator.
    /// </summary>
    public void DisableWallSlide()
    {
        rigibody.constraints = RigidbodyConstraints2D.FreezeRotation;

        isWallSlide = false;
        isRightWallSlide = false;
        isLeftWallSlide = false;

        DustWallSlide1.instance.myRenderer.enabled = false;
        DustWallSlide2.instance.myRenderer.enabled = false;

        CharManager.instance.duration.StopDuration("delayFromWall");

        animator.SetBool("isWallSlide", isWallSlide);
    }

    /// <summary>
    /// speed is the absolute horizontal velocity, so moving left or right gives the same value.
    /// </summary>
    public void SetAnimator()
    {
        animator.SetFloat("speed", Mathf.Abs(rigibody.velocity.x));
        animator.SetBool("isOnFloor", isOnFloor);
        animator.SetBool("isJumping", isJumping);
        animator.SetBool("isFalling", isFalling);
        animator.SetBool("isClawJump", isClawJump);
        animator.SetBool("isAttacking", isAttacking);

        animator.SetBool("isWallSlide", isWallSlide);
        animator.SetBool("isRollingClaw", isRollingClaw);
        animator.SetBool("isHellbreak", CharManager.instance.hellbreak.isHellbreak);

        animator.SetBool("isGetHit", isGetHit);
        animator.SetBool("isBackIdle", isBackIdle);
        animator.SetBool("isDashing", isDashing);

        animator.SetInteger("weaponType", WeaponManager.instance.weaponType);
    }
}
