/*
 * Runs a two-form boss fight and works closely with the shared Boss singleton, which holds the
 * fase number, the attack-order string and the hp thresholds. Most attack sequences end by calling
 * Boss.instance.CheckAttack to hand over to the next attack. In the first form the boss chases the
 * player, sweeps a tornado slash, dashes repeatedly toward the player, punches down laser
 * explosions and activates clones as fases advance. When its hp reaches zero in that form,
 * FixedUpdate stops the stored coroutines and GetHit plays a transformation cutscene, after which
 * flying demon attacks run. Steps are chained through DOTween OnComplete callbacks, coroutines and
 * Enemy.duration timers polled in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Boss3 : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; a second Boss3 that finds another instance already set destroys its own
    /// GameObject.
    /// </summary>
    public static Boss3 instance;

    /// <summary>
    /// Anchor points by index as this class uses them: 0 and 2 are upper tornado landing spots, 1
    /// is the cutscene landing spot, 3 and 5 are lower-floor limits, 4 is the punch spot, and 6 is
    /// the height that separates upper from lower.
    /// </summary>
    public List<Transform> arrPos = new List<Transform>();
    /// <summary>
    /// Demon-form flight targets: Shoot picks from indices 0 to 3, and Laser picks 4 or 5 when the
    /// player is low and 6 or 7 when the player is high.
    /// </summary>
    public List<Transform> arrPosFly = new List<Transform>();

    public Enemy myEnemy;
    public Animator myAnim;
    public Rigidbody2D myRigiBody;
    /// <summary>
    /// True only until the first ChasingAttack, which then makes an entry jump to arrPos[5] before
    /// the chase starts.
    /// </summary>
    public bool intro = true;

    /// <summary>
    /// Recomputed by the overlap box each Update, but several methods also force it to true or
    /// false so the flags in FixedUpdate fire or wait.
    /// </summary>
    public bool isOnFloor;
    public LayerMask lyrPlatform;

    public bool isSpawnBulletHalo;
    /// <summary>
    /// Set when a tornado jump lands; FixedUpdate fires the attackTornado trigger on the first
    /// grounded physics step and clears it.
    /// </summary>
    public bool readyAttackTornado;
    public bool readyAttackSlam;
    /// <summary>
    /// Set when a dash sequence ends; FixedUpdate waits for ground, then plays the tired idle and
    /// starts BossTired.
    /// </summary>
    public bool tired;
    /// <summary>
    /// While true, Update reports the boss as airborne whatever the overlap box finds, so
    /// landing-gated flags cannot fire mid-jump; FinishPosType0St0 and FinishPosType2St0 clear it.
    /// </summary>
    public bool jumpAttack;
    public bool chasing;
    /// <summary>
    /// Read by FixedUpdate once the boss is grounded; GetHit clears it in its first synchronous
    /// step, so only one GetHit starts per request.
    /// </summary>
    public bool getHit;

    public bool onCloning;
    /// <summary>
    /// While true, FixedUpdate turns the boss toward the player every physics step; Shoot and Laser
    /// set it and OnLaser and ChangeAttack clear it.
    /// </summary>
    public bool needFacing;

    /// <summary>
    /// Chosen by Laser from the picked flight point and read by OnLaser to pick the tilt direction
    /// of the sweep.
    /// </summary>
    public bool isLaserGoDown;

    public GameObject shadow;
    public GameObject tornadoSlash;
    public GameObject borImpact;
    public GameObject borHit;
    public GameObject punchImpact;

    /// <summary>
    /// Dashes per thrust sequence; Start replaces this initial value with 2 and ChangeFase raises
    /// it to 3, 4 or 5.
    /// </summary>
    public int totalNgebor = 3;
    /// <summary>
    /// Number of laser explosions per punch; ChangeFase raises it to 8, 9 or 10.
    /// </summary>
    public int totalLaserExplosion = 4;

    public int jumpPos = -1;
    /// <summary>
    /// Index into arrPos that MovingTornado slides to; Tornado sets it to the side opposite the
    /// landing point.
    /// </summary>
    public int targetPos = -1;

    public Transform posSlash;
    public Transform pointShoot;
    public GameObject slash;

    /// <summary>
    /// Either "Norm" or "Demon"; the death switch sets it to "Demon", and many branches test it by
    /// string comparison.
    /// </summary>
    public string form = "Norm";

    /// <summary>
    /// Counts dashes in the current thrust sequence; FinishPosType0St1 resets it to 0 and each
    /// Ngebor run adds one.
    /// </summary>
    public int ctrNgebor;
    /// <summary>
    /// Each coroutine's enumerator is kept so the death switch can pass it to StopCoroutine; a
    /// finished enumerator cannot be replayed, so the start sites in this class assign a freshly
    /// created one first.
    /// </summary>
    public IEnumerator finishClaw, bossTired, finishPosType0St0, finishPosType0St1, ngebor, finishNgebor, showExplosionLaser, split, finishPosType2St0,
    changeFase;

    public List<GameObject> arrLaserExplosion = new List<GameObject>();
    /// <summary>
    /// Candidate x positions for laser explosions; only the x of each is used, and each explosion
    /// keeps its own y.
    /// </summary>
    public List<Transform> posBosLaser = new List<Transform>();
    /// <summary>
    /// Scratch copy of posBosLaser that ShowExplosionLaser empties as it picks, so one punch uses
    /// no position twice.
    /// </summary>
    public List<Transform> posTempBosLaser = new List<Transform>();

    /// <summary>
    /// Split positions and starts the first four entries, so the list needs at least four clones.
    /// </summary>
    public List<GameObject> arrClone = new List<GameObject>();

    /// <summary>
    /// Remaining demon shots; Shoot decrements it before testing, so a value of 2 gives two shots
    /// before the next attack.
    /// </summary>
    public int ctrShoot;
    public int totalShoot = 2;

    public GameObject smallHalo;
    public GameObject bigHalo;
    public GameObject bulletHalo;
    public Transform posBigHalo;
    public GameObject laserObj;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps one boss reachable through Boss3.instance.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        myEnemy = GetComponent<Enemy>();

        myAnim = GetComponent<Animator>();
        myRigiBody = GetComponent<Rigidbody2D>();

        chasing = false;

        // Resets the shared fase state to the start of the fight.
        Boss.instance.bossFase = 0;
        Boss.instance.bossStateFase = 0;

        shadow.SetActive(false);

        // The initial attack order is copied into urutanFase; ChangeAttack later replaces it with
        // a random order.
        Boss.instance.initFase = "012";

        Boss.instance.urutanFase = Boss.instance.initFase;

        // Overrides the field's initial value, so the first-fase thrust sequence has two dashes.
        totalNgebor = 2;

        // Creating the enumerators here gives the StopCoroutine calls in the death switch a
        // non-null reference even if an attack has never started.
        finishClaw = FinishClaw();
        bossTired = BossTired();
        finishPosType0St0 = FinishPosType0St0();
        finishPosType0St1 = FinishPosType0St1();
        ngebor = Ngebor();
        finishNgebor = FinishNgebor();
        showExplosionLaser = ShowExplosionLaser();
        split = Split();
        finishPosType2St0 = FinishPosType2St0();
        changeFase = ChangeFase();
    }

    // Update is called once per frame
    void Update()
    {
        // A thin 0.9 by 0.08 box centred on the transform finds any collider on lyrPlatform, which
        // counts as standing on ground.
        isOnFloor = Physics2D.OverlapBox(transform.position, new Vector2(0.9f, 0.08f), 0, lyrPlatform);

        // Overrides the ground check during tornado and punch jumps so a brush past a platform
        // mid-arc does not count as landing.
        if (jumpAttack == true)
        {
            isOnFloor = false;
        }

        // The HP frame follows the boss, 2 units above it in the first form and 2.5 above in the
        // demon form.
        if (form == "Norm")
        {
            UIManager.instance.frameHpBoss.transform.position = new Vector2(transform.position.x, transform.position.y + 2f);
        }
        else
        {
            UIManager.instance.frameHpBoss.transform.position = new Vector2(transform.position.x, transform.position.y + 2.5f);
        }

        if (myEnemy.hp > 0)
        {
            // Ends of the DemonShoot timer set by Fire drive the Shoot loop: each timer end calls
            // Shoot, which either flies and fires again or hands back to the Boss.
            if (myEnemy.duration.OnEnded("DemonShoot"))
            {
                Shoot();
            }

            // Rearms itself every 5 seconds once started; a halo bullet is fired only while the
            // small halo is visible, so none come during the big-halo attack, which hides it.
            if (myEnemy.duration.OnEnded("BulletHalo"))
            {
                if (myEnemy.hp > 0)
                {
                    if (smallHalo.activeSelf)
                    {
                        bulletHalo.SetActive(true);
                        bulletHalo.GetComponent<BuletHalo>().Init();
                    }

                    myEnemy.duration.AddDuration("BulletHalo", 5f);
                }
            }
        }

        // Debug key that performs the death switch of FixedUpdate at once; setting getHit and
        // isOnFloor lets the next FixedUpdate start GetHit, which with hp at zero plays the
        // transformation cutscene.
        if (GlobalCfg.instance.debugConsoleEnable == true)
        {
            //debug
            if (InputGameManager.instance.action.debugGame9.WasPressed)
            {
                if (form == "Norm")
                {
                    myEnemy.hp = 0;

                    StopCoroutine(finishClaw);
                    StopCoroutine(bossTired);
                    StopCoroutine(finishPosType0St0);
                    StopCoroutine(finishPosType0St1);
                    StopCoroutine(ngebor);
                    StopCoroutine(finishNgebor);
                    StopCoroutine(showExplosionLaser);
                    StopCoroutine(split);
                    StopCoroutine(finishPosType2St0);
                    StopCoroutine(changeFase);

                    tornadoSlash.SetActive(false);

                    transform.DOKill();

                    form = "Demon";
                    Boss.instance.bossFase = 1;
                    onCloning = false;

                    myAnim.SetBool("isMoving", false);

                    myRigiBody.velocity = new Vector3(0, myRigiBody.velocity.y, 0);
                    if (isOnFloor == true)
                    {
                        myRigiBody.bodyType = RigidbodyType2D.Kinematic;
                    }

                    GetComponent<BoxCollider2D>().enabled = true;
                    GetComponent<SpriteRenderer>().enabled = true;

                    shadow.SetActive(false);

                    transform.DOKill();

                    getHit = true;
                    isOnFloor = true;
                    // Clears any tilt left from a laser sweep or dash, both directly and by a
                    // zero-length rotation tween.
                    transform.eulerAngles = new Vector3(0f, 0f, 0f);
                    transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0f), 0f);
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Runs once: the form change to "Demon" blocks later passes, and isActiveAndEnabled keeps
        // a disabled Enemy from triggering it.
        if (myEnemy.hp <= 0 && myEnemy.isActiveAndEnabled == true && form == "Norm")
        {
            myEnemy.hp = 0;

            // Stops every stored coroutine so no first-form sequence calls CheckAttack or moves
            // the boss after death.
            StopCoroutine(finishClaw);
            StopCoroutine(bossTired);
            StopCoroutine(finishPosType0St0);
            StopCoroutine(finishPosType0St1);
            StopCoroutine(ngebor);
            StopCoroutine(finishNgebor);
            StopCoroutine(showExplosionLaser);
            StopCoroutine(split);
            StopCoroutine(finishPosType2St0);
            StopCoroutine(changeFase);

            tornadoSlash.SetActive(false);

            // DOKill drops pending jumps and dashes along with their OnComplete callbacks, which
            // would otherwise restart first-form coroutines.
            transform.DOKill();

            form = "Demon";

            myRigiBody.velocity = new Vector3(0, myRigiBody.velocity.y, 0);

            Boss.instance.bossFase = 1;
            onCloning = false;

            myAnim.SetBool("isMoving", false);

            // A grounded boss becomes kinematic so gravity and pushes do not move it during the
            // cutscene.
            if (isOnFloor == true)
            {
                myRigiBody.bodyType = RigidbodyType2D.Kinematic;
            }

            GetComponent<BoxCollider2D>().enabled = true;
            GetComponent<SpriteRenderer>().enabled = true;

            shadow.SetActive(false);

            transform.DOKill();

            // Both flags true makes the getHit block at the end of this same FixedUpdate start
            // GetHit at once, and with hp at zero it takes the cutscene branch.
            getHit = true;
            isOnFloor = true;

            // The dash hitbox is turned off in case death came in the middle of a dash.
            borHit.GetComponent<BoxCollider2D>().enabled = false;
            borHit.SetActive(false);

            if (ChallengeCfg.instance.timerOn == true)
            {
                SoulManager.instance.SpawnTimeExtend(myEnemy.centerPoint.position, 3);
            }

            // Levels the boss over 0.05 seconds in case it died while tilted by a dash.
            transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0f), 0.05f);
        }

        // The animator's ground flag is only updated while falling under physics, so the rising
        // part of a jump is never shown as landed.
        if (myRigiBody.velocity.y <= 0 && myRigiBody.bodyType == RigidbodyType2D.Dynamic)
        {
            myAnim.SetBool("isOnFloor", isOnFloor);
        }

        if (myEnemy.hp > 0)
        {
            // Landing after a tornado jump fires the tornado animation once; clearing the flag
            // stops a retrigger.
            if (readyAttackTornado == true)
            {
                if (isOnFloor == true)
                {
                    myAnim.SetTrigger("attackTornado");
                    readyAttackTornado = false;
                }
            }

            // Landing only clears the slam flag; the punch itself is started by FinishPosType2St0.
            if (readyAttackSlam == true)
            {
                if (isOnFloor == true)
                {
                    readyAttackSlam = false;
                }
            }

            // Waits for ground before resting so the tired pose is not played mid-fall.
            if (tired == true)
            {
                if (isOnFloor == true)
                {
                    tired = false;

                    FacingChar();
                    myAnim.Play("Idle2Norm");
                    bossTired = BossTired();
                    StartCoroutine(bossTired);
                }
            }

            // First-form chase: jumps between floors to match the player's level, then runs until
            // close enough to claw.
            if (chasing == true)
            {
                if (form == "Norm")
                {
                    FacingChar();
                    
                    if (isOnFloor == true)
                    {
                        // Player above the split height, boss below it and not already rising: a
                        // physics jump of 21 units per second upward.
                        if (CharManager.instance.transform.position.y > arrPos[6].position.y && transform.position.y < arrPos[6].position.y && myRigiBody.velocity.y <= 0)
                        {
                            myRigiBody.bodyType = RigidbodyType2D.Dynamic;
                            myRigiBody.velocity = new Vector3(myRigiBody.velocity.x, 21f);

                            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));

                            isOnFloor = false;
                            myAnim.SetBool("isOnFloor", isOnFloor);
                        }
                        else if (CharManager.instance.transform.position.y < arrPos[6].position.y)
                        {
                            if (transform.position.y > arrPos[6].position.y && myRigiBody.bodyType == RigidbodyType2D.Dynamic)
                            {
                                myRigiBody.bodyType = RigidbodyType2D.Kinematic;

                                // DOJump with jump power 3, one jump, over 0.7 seconds; the same
                                // arc is used by most jumps in this class.
                                transform.DOJump(new Vector2(transform.position.x, arrPos[3].position.y), 3, 1, 0.7f).OnComplete(() =>
                                {
                                    FinishJumpDown();
                                }).SetEase(Ease.Linear);

                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));

                                isOnFloor = false;
                                myAnim.SetBool("isOnFloor", isOnFloor);
                            }
                        }

                        // More than 2.5 units apart horizontally the boss runs at 6.5 units per
                        // second toward the player; for example, a gap of 4 keeps it running and a
                        // gap of 2 starts the claw.
                        if (Mathf.Abs(CharManager.instance.transform.position.x - transform.position.x) > 2.5f)
                        {
                            if (CharManager.instance.transform.position.x > transform.position.x)
                            {
                                myRigiBody.velocity = new Vector3(6.5f, myRigiBody.velocity.y);
                            }
                            else
                            {
                                myRigiBody.velocity = new Vector3(-6.5f, myRigiBody.velocity.y);
                            }
                        }
                        else
                        {
                            // The claw starts only when the boss is under physics and not rising,
                            // so a claw never begins in the middle of a jump.
                            if (myRigiBody.bodyType == RigidbodyType2D.Dynamic && myRigiBody.velocity.y <= 0)
                            {
                                myRigiBody.bodyType = RigidbodyType2D.Dynamic;
                                myRigiBody.velocity = new Vector3(0, 0);

                                chasing = false;
                                myAnim.SetBool("isMoving", false);
                                myAnim.SetTrigger("attackClaw");

                                // FinishClaw waits 1.5 seconds for the claw to play out, then asks
                                // the Boss for the next attack.
                                finishClaw = FinishClaw();
                                StartCoroutine(finishClaw);

                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_roar"));
                            }
                        }
                    }
                }
            }
        }

        // Waits for ground so the punch jump or the cutscene starts from a standing boss.
        if (getHit == true)
        {
            if (isOnFloor == true)
            {
                StartCoroutine(GetHit());
            }
        }

        // Keeps facing the player while flying to a shooting or laser point.
        if (needFacing == true)
        {
            FacingChar();
        }
    }

    /// <summary>
    /// Plays one of three numbered attack voices, then slides the slash effect 1.5 units in 0.2
    /// seconds in the facing direction.
    /// </summary>
    public void ShowSlash()
    {
        // The int overload of Random.Range(1, 4) returns 1, 2 or 3, so FloorToInt leaves it
        // unchanged.
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_atk" + Mathf.FloorToInt(Random.Range(1, 4))));

        slash.transform.position = posSlash.position;
        slash.SetActive(true);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawSide" ));

        // Kills a slide still running from an earlier slash so two tweens do not fight over the
        // position.
        slash.transform.DOKill();

        if (transform.localScale.x >= 0)
        {
            slash.transform.DOMoveX(slash.transform.position.x + 1.5f, 0.2f);
        }
        else
        {
            slash.transform.DOMoveX(slash.transform.position.x - 1.5f, 0.2f);
        }
    }

    /// <summary>
    /// Returns the body to physics at the end of a tweened jump, which ran kinematic so gravity
    /// would not pull against the tween.
    /// </summary>
    public void FinishJumpDown()
    {
        myRigiBody.bodyType = RigidbodyType2D.Dynamic;
    }

    public IEnumerator FinishClaw()
    {
        yield return new WaitForSeconds(1.5f);

        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// The rest after a dash sequence is 4.5 seconds before the normal idle returns and the Boss
    /// picks the next attack.
    /// </summary>
    public IEnumerator BossTired()
    {
        yield return new WaitForSeconds(4.5f);
        myAnim.Play("IdleNorm");

        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// Turns the boss toward the player by the sign of localScale.x and keeps its magnitude; y and
    /// z scale are forced to 1, and nothing changes while the Enemy is being hit or paused.
    /// </summary>
    public void FacingChar()
    {
        if (myEnemy.isGetHit == false && myEnemy.objectPaused == false)
        {
            if (transform.position.x < CharManager.instance.transform.position.x)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), 1f, 1f);
            }
            else
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Starts the chase handled in FixedUpdate; on the first call the boss also makes an entry jump
    /// to arrPos[5] as a kinematic tween.
    /// </summary>
    public void ChasingAttack()
    {
        myRigiBody.bodyType = RigidbodyType2D.Dynamic;

        if (intro == true)
        {
            intro = false;
            myRigiBody.bodyType = RigidbodyType2D.Kinematic;

            transform.DOJump(arrPos[5].position, 3, 1, 0.7f).OnComplete(() =>
            {
                FinishJumpDown();
            }).SetEase(Ease.Linear);

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));

            isOnFloor = false;
            myAnim.SetBool("isOnFloor", isOnFloor);
        }
        
        chasing = true;

        myAnim.SetBool("isMoving", true);
    }

    /// <summary>
    /// Jumps to a tornado start point, with the opposite side stored in targetPos for
    /// MovingTornado's sweep, and marks the jump as an attack jump.
    /// </summary>
    public void Tornado()
    {
        FacingChar();

        // Player above the split height: the boss lands on the far side of arrPos[1] from the
        // player and sweeps back across.
        if (CharManager.instance.transform.position.y > arrPos[6].position.y)
        {
            if (CharManager.instance.transform.position.x > arrPos[1].position.x)
            {
                finishPosType0St0 = FinishPosType0St0();

                transform.DOJump(arrPos[0].position, 3, 1, 0.7f).OnComplete(() =>
                {
                    StartCoroutine(finishPosType0St0);
                }).SetEase(Ease.Linear);

                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
                targetPos = 2;
            }
            else
            {
                finishPosType0St0 = FinishPosType0St0();

                transform.DOJump(arrPos[2].position, 3, 1, 0.7f).OnComplete(() =>
                {
                    StartCoroutine(finishPosType0St0);
                }).SetEase(Ease.Linear);

                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
                targetPos = 0;
            }
        }
        else
        {
            // Player on the lower floor: the boss lands 4 units away from the player on its own
            // side, clamped to the floor limits.
            if (transform.position.x < CharManager.instance.transform.position.x)
            {
                // Example: with arrPos[3].x at -10 and the player at -8, the value -12 is not
                // greater than -10, so the boss lands at -10 rather than off the floor.
                if (CharManager.instance.transform.position.x - 4 > arrPos[3].position.x)
                {
                    finishPosType0St0 = FinishPosType0St0();

                    transform.DOJump(new Vector2(CharManager.instance.transform.position.x - 4, arrPos[3].position.y), 3, 1, 0.7f).OnComplete(() =>
                    {
                        StartCoroutine(finishPosType0St0);
                    }).SetEase(Ease.Linear);

                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
                }
                else
                {
                    finishPosType0St0 = FinishPosType0St0();

                    transform.DOJump(new Vector2(arrPos[3].position.x, arrPos[3].position.y), 3, 1, 0.7f).OnComplete(() =>
                    {
                        StartCoroutine(finishPosType0St0);
                    }).SetEase(Ease.Linear);

                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
                }

                targetPos = 5;
            }
            else
            {
                // Mirror of the left case: the landing x is player x plus 4, clamped to at most
                // arrPos[5].x.
                if (CharManager.instance.transform.position.x + 4 < arrPos[5].position.x)
                {
                    finishPosType0St0 = FinishPosType0St0();

                    transform.DOJump(new Vector2(CharManager.instance.transform.position.x + 4, arrPos[5].position.y), 3, 1, 0.7f).OnComplete(() =>
                    {
                        StartCoroutine(finishPosType0St0);
                    }).SetEase(Ease.Linear);

                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
                }
                else
                {
                    finishPosType0St0 = FinishPosType0St0();

                    transform.DOJump(new Vector2(arrPos[5].position.x, arrPos[5].position.y), 3, 1, 0.7f).OnComplete(() =>
                    {
                        StartCoroutine(finishPosType0St0);
                    }).SetEase(Ease.Linear);

                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));
                }

                targetPos = 3;
            }
        }

        myAnim.SetBool("isMoving", true);

        // Holds isOnFloor false until the landing coroutine clears this, so the tornado trigger
        // waits for the jump to finish.
        jumpAttack = true;
    }

    /// <summary>
    /// Runs when a tornado jump lands: clears jumpAttack so ground detection resumes, then after
    /// 0.2 seconds sets the flag that FixedUpdate turns into the tornado animation.
    /// </summary>
    public IEnumerator FinishPosType0St0()
    {
        FacingChar();
        jumpAttack = false;

        myAnim.SetBool("isMoving", false);
        yield return new WaitForSeconds(0.2f);
        FacingChar();

        readyAttackTornado = true;
    }

    /// <summary>
    /// Speed-based tween, so 7 is units per second; for example, a 14-unit sweep to
    /// arrPos[targetPos] takes 2 seconds and then runs FinishPosType0St1.
    /// </summary>
    public void MovingTornado()
    {
        FacingChar();
        MainCamera.instance.CamShakePreset(false, "Boss1Charging");

        finishPosType0St1 = FinishPosType0St1();

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_atk_claw"));

        transform.DOMoveX(arrPos[targetPos].position.x, 7f).SetSpeedBased(true).OnComplete(() =>
        {
            StartCoroutine(finishPosType0St1);
        }).SetEase(Ease.Linear);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawFinish"));

        // The damaging slash object is shown only while the boss is alive.
        if (myEnemy.hp > 0)
        {
            tornadoSlash.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the tornado, waits 0.3 seconds, resets the dash counter for the coming thrust sequence
    /// and leaves the boss kinematic before the Boss chooses again.
    /// </summary>
    public IEnumerator FinishPosType0St1()
    {
        tornadoSlash.SetActive(false);

        FacingChar();

        myAnim.SetTrigger("stopTornado");
        yield return new WaitForSeconds(0.3f);

        ctrNgebor = 0;

        myRigiBody.bodyType = RigidbodyType2D.Kinematic;
        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// One dash of a thrust sequence: a shadow flies toward the player, and after 0.5 seconds the
    /// boss dashes to where it is; FinishNgebor starts the next run, and once ctrNgebor passes
    /// totalNgebor the sequence ends in the tired state.
    /// </summary>
    public IEnumerator Ngebor()
    {
        ctrNgebor++;

        if (ctrNgebor <= totalNgebor)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("arokClawSide"));
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_atk" + Mathf.FloorToInt(Random.Range(1, 4))));

            myAnim.SetBool("isMoving", false);

            FacingChar();

            myAnim.SetTrigger("attackThrust");

            shadow.SetActive(true);
            shadow.transform.position = transform.position;

            // Atan2 gives the angle toward the player in radians, converted to degrees for the z
            // rotation; for example, a player straight to the left gives 180 degrees.
            shadow.transform.eulerAngles = new Vector3(1, 1, Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y, CharManager.instance.transform.position.x - transform.position.x) * 180 / Mathf.PI);
            // The shadow moves at 28 units per second along its rotated right axis, the same speed
            // the boss uses for its dash.
            shadow.GetComponent<Rigidbody2D>().velocity = shadow.transform.right * 28f;

            // With the player to the left the shadow is rotated past 90 degrees, so flipping y
            // keeps its sprite upright.
            if (shadow.transform.position.x < CharManager.instance.transform.position.x)
            {
                shadow.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                shadow.transform.localScale = new Vector3(1, -1, 1);
            }

            yield return new WaitForSeconds(0.5f);

            borHit.GetComponent<BoxCollider2D>().enabled = true;
            borHit.SetActive(true);

            // Hellbreak and rolling claw are blocked on this Enemy for the whole dash and allowed
            // again only when the sequence ends.
            myEnemy.canHellbreak = false;
            myEnemy.canRollingClaw = false;
            myAnim.SetBool("ngebor", true);

            finishNgebor = FinishNgebor();
            // DOMove reads shadow.transform.position once here, so the boss dashes to where the
            // shadow is at this moment, at 28 units per second.
            transform.DOMove(shadow.transform.position, 28f).SetSpeedBased(true).SetEase(Ease.Linear).OnComplete(() =>
            {
                StartCoroutine(finishNgebor);
            });

            // Copies the shadow's angle and flip so the dashing boss points the same way.
            transform.eulerAngles = shadow.transform.eulerAngles;
            transform.localScale = shadow.transform.localScale;

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss2_laser"));
        }
        else
        {
            // Sequence over: the hitbox is hidden, physics comes back so the boss can fall, and
            // tired makes FixedUpdate start the rest once it lands.
            borHit.GetComponent<BoxCollider2D>().enabled = false;
            borHit.SetActive(false);

            myRigiBody.bodyType = RigidbodyType2D.Dynamic;
            tired = true;
            myAnim.SetBool("isMoving", true);

            myEnemy.canHellbreak = true;
            myEnemy.canRollingClaw = true;
        }
    }
    /// <summary>
    /// Runs when a dash arrives: places the impact at the shadow's hand point, rotated in steps of
    /// 90 degrees (an angleColision of 1 gives 90), shakes the camera and rumbles the pad.
    /// </summary>
    public IEnumerator FinishNgebor()
    {
        borImpact.SetActive(true);
        borImpact.transform.position = shadow.GetComponent<Boss3Shadow>().handPoint.position;
        borImpact.transform.eulerAngles = new Vector3(0, 0, shadow.GetComponent<Boss3Shadow>().angleColision * 90);

        MainCamera.instance.CamShakePreset(false, "DeadShake");

        InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0, 0, 0);

        shadow.SetActive(false);

        borHit.GetComponent<BoxCollider2D>().enabled = false;
        borHit.SetActive(false);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("groundXplosion"));

        MainCamera.instance.CamShakePreset(false, "HitShake");

        // After 0.15 seconds the boss is levelled and turned to the player, and 0.05 seconds later
        // the next dash starts, so dashes come about 0.2 seconds apart plus the shadow's
        // 0.5-second lead.
        yield return new WaitForSeconds(0.15f);

        transform.eulerAngles = new Vector3(0, 0, 0);
        FacingChar();

        myAnim.SetBool("ngebor", false);
        yield return new WaitForSeconds(0.05f);

        ngebor = Ngebor();
        StartCoroutine(ngebor);
    }

    /// <summary>
    /// Punch landing effects: starts the staggered laser explosions and shows the ground impact
    /// together with shake, sound and rumble.
    /// </summary>
    public void ShowPunchEffect()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_charge"));

        showExplosionLaser = ShowExplosionLaser();
        StartCoroutine(showExplosionLaser);

        punchImpact.SetActive(true);

        MainCamera.instance.CamShakePreset(false, "DeadShake");

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("groundXplosion"));

        MainCamera.instance.CamShakePreset(false, "HitShake");

        InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0, 0, 0);
    }

    /// <summary>
    /// Places totalLaserExplosion explosions one after another, each at a different x; the loop
    /// needs at least that many entries in both arrLaserExplosion and posBosLaser.
    /// </summary>
    public IEnumerator ShowExplosionLaser()
    {
        posTempBosLaser.Clear();

        for (int a = 0; a < posBosLaser.Count; a++)
        {
            posTempBosLaser.Add(posBosLaser[a]);
        }

        for (int a = 0; a < totalLaserExplosion; a++)
        {
            if (a != 0)
            {
                // The wait grows with the index, so with 4 explosions they appear at 0, 0.05, 0.15
                // and 0.30 seconds.
                yield return new WaitForSeconds(a * 0.05f);
            }

            int rnd2 = UnityEngine.Random.Range(0, posTempBosLaser.Count);

            arrLaserExplosion[a].SetActive(true);

            // Explosions 0 and 6 are placed under the player; index 6 is only reached when
            // ChangeFase has raised the count to 8 or more.
            if (a == 0 || a == 6)
            {
                arrLaserExplosion[a].transform.position = new Vector2(CharManager.instance.transform.position.x, arrLaserExplosion[a].transform.position.y);
            }
            else
            {
                arrLaserExplosion[a].transform.position = new Vector2(posTempBosLaser[rnd2].position.x, arrLaserExplosion[a].transform.position.y);
            }

            // The picked position is removed even when the explosion went under the player, so
            // each later pick has one fewer candidate.
            posTempBosLaser.RemoveAt(rnd2);
        }

        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Jumps kinematically to the punch spot arrPos[4]; on landing FinishPosType2St0 starts the
    /// punch.
    /// </summary>
    public void PunchLaser()
    {
        myAnim.Play("IdleNorm");

        myAnim.SetBool("isMoving", true);
        myRigiBody.bodyType = RigidbodyType2D.Kinematic;

        finishPosType2St0 = FinishPosType2St0();

        transform.DOJump(new Vector2(arrPos[4].position.x, arrPos[4].position.y), 3, 1, 0.7f).OnComplete(() =>
        {
            StartCoroutine(finishPosType2St0);
        }).SetEase(Ease.Linear);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));

        isOnFloor = false;
        myAnim.SetBool("isOnFloor", isOnFloor);

        // Cleared again by FixedUpdate when the boss is grounded.
        readyAttackSlam = true;
    }

    /// <summary>
    /// Demon-form slam after hovering above the player: punch pose, a 0.2-second drop to the lower
    /// floor's height, then laser explosions, with 3.6 seconds of waits in all before the next
    /// attack.
    /// </summary>
    public IEnumerator FinishTargetPlayerDemon()
    {
        myEnemy.canHellbreak = false;
        myEnemy.canRollingClaw = false;

        yield return new WaitForSeconds(0.2f);

        myAnim.Play("PunchDemon");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_atk_claw"));
        yield return new WaitForSeconds(0.2f);

        // Only the y changes, so the boss falls straight down to arrPos[3]'s height.
        transform.DOMove(new Vector2(transform.position.x, arrPos[3].position.y), 0.2f).SetEase(Ease.Linear);
        
        yield return new WaitForSeconds(0.2f);

        showExplosionLaser = ShowExplosionLaser();

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("groundXplosion"));

        StartCoroutine(showExplosionLaser);
        punchImpact.SetActive(true);
        MainCamera.instance.CamShakePreset(false, "DeadShake");
        InputGameManager.instance.VibrateGamepad(0.4f, 0.81f, 0, 0, 0);

        myEnemy.canHellbreak = true;
        myEnemy.canRollingClaw = true;

        yield return new WaitForSeconds(1);
        myAnim.Play("IdleFlyDemon");

        yield return new WaitForSeconds(2f);

        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// Returns the animator to idle and hides the sprite while the collider stays as it is.
    /// </summary>
    public void InvislbeDash()
    {
        instance.myAnim.Play("IdleNorm");
        GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Hands the fight to four clones: the boss is frozen as a static body without a collider, the
    /// HP frame is hidden, and each clone is reset, placed on its own anchor point and started.
    /// </summary>
    public IEnumerator Split()
    {
        myRigiBody.bodyType = RigidbodyType2D.Static;
        GetComponent<BoxCollider2D>().enabled = false;
        myAnim.SetBool("isMoving", false);

        yield return new WaitForSeconds(0.1f);

        myAnim.Play("DashStart", -1, 0);

        UIManager.instance.frameHpBoss.SetActive(false);

        // The clones take the two upper tornado points and the two lower-floor limits.
        arrClone[0].transform.position = arrPos[0].transform.position;
        arrClone[1].transform.position = arrPos[2].transform.position;
        arrClone[2].transform.position = arrPos[3].transform.position;
        arrClone[3].transform.position = arrPos[5].transform.position;

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ghostTeleportIn"));

        for (int a = 0; a < 4; a++)
        {
            // Clears state a clone may keep from an earlier split, since the same four objects are
            // reused each fase.
            arrClone[a].GetComponent<Enemy>().objectPaused = false;
            arrClone[a].GetComponent<Animator>().speed = 1;
            arrClone[a].GetComponent<Enemy>().deadByHit = false;
            arrClone[a].GetComponent<Boss3Clone>().delayInit = true;
            arrClone[a].GetComponent<Boss3Clone>().tornadoSlash.SetActive(false);

            arrClone[a].SetActive(true);

            // The coroutine is started on the clone's own component, so it belongs to the clone
            // and stops if that clone is disabled.
            arrClone[a].GetComponent<Boss3Clone>().StartCoroutine(arrClone[a].GetComponent<Boss3Clone>().Init());
        }

        onCloning = true;
    }

    /// <summary>
    /// Punch landing: physics comes back, the punch trigger fires, and after 4.5 seconds of punch
    /// and 0.2 seconds of idle the Boss picks the next attack.
    /// </summary>
    public IEnumerator FinishPosType2St0()
    {
        myRigiBody.bodyType = RigidbodyType2D.Dynamic;

        myAnim.SetBool("isMoving", false);

        jumpAttack = false;

        myAnim.SetTrigger("punch");

        myEnemy.canHellbreak = true;
        myEnemy.canRollingClaw = true;

        yield return new WaitForSeconds(4.5f);

        myAnim.Play("IdleNorm");
        yield return new WaitForSeconds(0.2f);

        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// First form: fases 1 to 3 each start a split and raise the explosion and dash counts, and any
    /// other fase does nothing; demon form: the boss flies to 1.5 units above arrPos[0] at the
    /// player's x, then slams.
    /// </summary>
    public IEnumerator ChangeFase()
    {
        // A zero-second wait still yields, so the rest runs on a later frame and not inside the
        // caller.
        yield return new WaitForSeconds(0);

        if (form == "Norm")
        {
            if (Boss.instance.bossFase == 1)
            {
                split = Split();
                StartCoroutine(split);

                totalLaserExplosion = 8;
                totalNgebor = 3;
            }
            else if (Boss.instance.bossFase == 2)
            {
                split = Split();
                StartCoroutine(split);

                totalLaserExplosion = 9;
                totalNgebor = 4;
            }
            else if (Boss.instance.bossFase == 3)
            {
                split = Split();
                StartCoroutine(split);

                totalLaserExplosion = 10;
                totalNgebor = 5;
            }
        }
        else
        {
            transform.DOMove(new Vector2(CharManager.instance.transform.position.x, arrPos[0].position.y + 1.5f), 7f).SetSpeedBased(true).OnComplete(() =>
            {
                StartCoroutine(FinishTargetPlayerDemon());
            }).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Clears getHit at once, before the first yield, so FixedUpdate does not start a second copy;
    /// alive, it starts the punch jump, and dead, it plays the transformation cutscene.
    /// </summary>
    public IEnumerator GetHit()
    {
        myEnemy.canHellbreak = false;
        myEnemy.canRollingClaw = false;

        myEnemy.isCannotAttack = true;

        getHit = false;

        if (myEnemy.hp > 0)
        {
            PunchLaser();
        }
        else
        {
            myAnim.Play("Idle2Norm");

            CamObject.instance.transform.DOKill();

            // Freezes the player and camera for the cutscene; AlreadyChangedToDemon gives all of
            // this back.
            MainCamera.instance.camFollowChar = false;
            MainCamera.instance.camZoomChar = false;
            CharManager.instance.attackEnable = false;
            CharManager.instance.invincible = true;
            InGameManager.instance.controlEnable = false;
            InGameManager.instance.blackScene1.SetActive(true);
            InGameManager.instance.blackScene2.SetActive(true);

            InGameManager.instance.blackScene1.transform.DOKill();
            InGameManager.instance.blackScene2.transform.DOKill();

            // Grows the two black bars to a y scale of 110 over 1 second, and
            // AlreadyChangedToDemon shrinks them back to 1.
            InGameManager.instance.blackScene1.transform.DOScaleY(110, 1f);
            InGameManager.instance.blackScene2.transform.DOScaleY(110, 1f);

            yield return new WaitForSeconds(1f);

            myAnim.Play("FallNorm");
            myAnim.SetBool("isOnFloor", false);

            transform.DOKill();

            myRigiBody.bodyType = RigidbodyType2D.Kinematic;

            // A slightly slower jump, 0.8 seconds, to the cutscene spot arrPos[1], with the camera
            // moved to 5 units above it in 1 second.
            transform.DOJump(arrPos[1].position, 3, 1, 0.8f).OnComplete(() =>
            {
                ChangeToDemon();
            }).SetEase(Ease.Linear);

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("jumpUp"));

            MainCamera.instance.PosTransition(new Vector2(arrPos[1].position.x, arrPos[1].transform.position.y + 5), 1f);
        }
    }

    /// <summary>
    /// Starts the change animation and stops the player, turning the player toward the boss: a
    /// player left of the boss gets x scale 1, otherwise -1.
    /// </summary>
    public void ChangeToDemon()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_roar"));

        myRigiBody.bodyType = RigidbodyType2D.Kinematic;

        myAnim.Play("Change");

        CharManager.instance.myRigidbody.velocity = new Vector2(0, 0);

        if (CharManager.instance.transform.position.x < transform.position.x)
        {
            CharManager.instance.transform.localScale = new Vector2(1, 1);
        }
        else
        {
            CharManager.instance.transform.localScale = new Vector2(-1, 1);
        }

        transform.DOKill();
    }

    /// <summary>
    /// Sets up demon-form hp: resets hp to fullHp, scales hp and the three fase thresholds by the
    /// same factor, shows the full HP bar and plays a shockwave.
    /// </summary>
    public void ShowShockwave()
    {
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_charge"));

        smallHalo.SetActive(true);
        CharManager.instance.myRigidbody.velocity = new Vector2(0, CharManager.instance.myRigidbody.velocity.y);

        // With hero 1 selected, fullHp drops to 80 percent before the reset.
        if (GlobalCfg.instance.heroSelected == 1)
        {
            myEnemy.fullHp = myEnemy.fullHp * 0.8f;
        }

        if (GlobalCfg.instance.isChallenge == true)
        {
            myEnemy.hp = myEnemy.fullHp;
        }
        else
        {
            myEnemy.hp = myEnemy.fullHp;
        }

        if (GlobalCfg.instance.isChallenge == true && ChallengeCfg.instance.challengeTitle == "Godslayer")
        {
            // Threshold divided by hp and times hp times the factor equals threshold times the
            // factor; for example, difficulty 2 gives 1.3, and a threshold of 3000 with hp 10000
            // becomes 3900.
            float hpBossAddDiff = 1 + (ChallengeCfg.instance.difficultySelected * 0.15f);

            Boss.instance.batasHpFase1 = Mathf.RoundToInt(Boss.instance.batasHpFase1 / myEnemy.hp * (myEnemy.hp * hpBossAddDiff));
            Boss.instance.batasHpFase2 = Mathf.RoundToInt(Boss.instance.batasHpFase2 / myEnemy.hp * (myEnemy.hp * hpBossAddDiff));
            Boss.instance.batasHpFase3 = Mathf.RoundToInt(Boss.instance.batasHpFase3 / myEnemy.hp * (myEnemy.hp * hpBossAddDiff));

            myEnemy.hp = myEnemy.hp * hpBossAddDiff;

            // A positive relic percent scales thresholds and hp again; for example, 0.9 turns 3900
            // into 3510.
            if(RelicManager.instance.hpBossDecreasePercent > 0)
            {
                Boss.instance.batasHpFase1 = Mathf.RoundToInt(Boss.instance.batasHpFase1 * RelicManager.instance.hpBossDecreasePercent);
                Boss.instance.batasHpFase2 = Mathf.RoundToInt(Boss.instance.batasHpFase2 * RelicManager.instance.hpBossDecreasePercent);
                Boss.instance.batasHpFase3 = Mathf.RoundToInt(Boss.instance.batasHpFase3 * RelicManager.instance.hpBossDecreasePercent);

                myEnemy.hp = myEnemy.hp * RelicManager.instance.hpBossDecreasePercent;
            }

            // fullHp takes the scaled hp so the bar starts full and later percentages use the new
            // maximum.
            myEnemy.fullHp = myEnemy.hp;
        }
        else
        {
            // Outside that challenge the factor is 1 plus GameCfg's addBossHp, applied the same
            // way.
            float hpBossAddSeason = 1 + GameCfg.instance.addBossHp;

            Boss.instance.batasHpFase1 = Mathf.RoundToInt(Boss.instance.batasHpFase1 / myEnemy.hp * (myEnemy.hp * hpBossAddSeason));
            Boss.instance.batasHpFase2 = Mathf.RoundToInt(Boss.instance.batasHpFase2 / myEnemy.hp * (myEnemy.hp * hpBossAddSeason));
            Boss.instance.batasHpFase3 = Mathf.RoundToInt(Boss.instance.batasHpFase3 / myEnemy.hp * (myEnemy.hp * hpBossAddSeason));

            myEnemy.hp = myEnemy.hp * hpBossAddSeason;

            if (RelicManager.instance.hpBossDecreasePercent > 0)
            {
                Boss.instance.batasHpFase1 = Mathf.RoundToInt(Boss.instance.batasHpFase1 * RelicManager.instance.hpBossDecreasePercent);
                Boss.instance.batasHpFase2 = Mathf.RoundToInt(Boss.instance.batasHpFase2 * RelicManager.instance.hpBossDecreasePercent);
                Boss.instance.batasHpFase3 = Mathf.RoundToInt(Boss.instance.batasHpFase3 * RelicManager.instance.hpBossDecreasePercent);

                myEnemy.hp = myEnemy.hp * RelicManager.instance.hpBossDecreasePercent;
            }

            myEnemy.fullHp = myEnemy.hp;
        }

        myEnemy.revive = 0;

        UIManager.instance.frameHpBoss.SetActive(true);

        // With hp equal to fullHp this shows 100%, and the bar's x scale is 1.
        UIManager.instance.txtHpBoss.text = Mathf.CeilToInt(myEnemy.hp / myEnemy.fullHp * 100) + "%";
        UIManager.instance.barHpBoss.transform.localScale = new Vector3(myEnemy.hp / myEnemy.fullHp, 1, 1);

        myEnemy.duration.AddDuration("HideBar", 3);

        //shockwave  
        LevelManager.instance.WhiteFlash(0.5f, 0.2f);

        // Snaps the shockwave opaque and tiny at 1.5 units above the boss, then grows it to scale
        // 3 while it fades out over 1 second.
        LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().DOFade(1f, 0);
        LevelManager.instance.shockwave.transform.position = new Vector2(transform.position.x, transform.position.y + 1.5f);
        LevelManager.instance.shockwave.transform.DOScale(0.01f, 0);
        LevelManager.instance.shockwave.transform.DOScale(3f, 1);
        LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().DOFade(0f, 1f);
        
        MainCamera.instance.CamShakePreset(false, "UpgradingTalent2");
        InputGameManager.instance.VibrateGamepad(0.7f, 0.91f, 0f, 0, 0);

        myRigiBody.bodyType = RigidbodyType2D.Kinematic;
    }

    /// <summary>
    /// Ends the cutscene: shrinks the bars, gives control back to the player and camera, re-enables
    /// the Enemy's attack flags, then starts the first demon attack after 0.5 seconds and starts
    /// the halo bullet timer.
    /// </summary>
    public void AlreadyChangedToDemon()
    {
        InGameManager.instance.blackScene1.transform.DOScaleY(1f, 2f);
        InGameManager.instance.blackScene2.transform.DOScaleY(1f, 2f);

        MainCamera.instance.camFollowChar = true;
        MainCamera.instance.camZoomChar = true;

        MainCamera.instance.KillPosTransition();
        MainCamera.instance.KillZoomTransition();

        InGameManager.instance.controlEnable = true;
        CharManager.instance.attackEnable = true;
        CharManager.instance.invincible = false;

        myEnemy.canHellbreak = true;
        myEnemy.canRollingClaw = true;
        myEnemy.deadByHit = false;
        myEnemy.isCannotAttack = false;

        // Clears the first-form attack order.
        Boss.instance.urutanFase = "";

        StartCoroutine(InitDemonAttack());
        myRigiBody.bodyType = RigidbodyType2D.Kinematic;

        isSpawnBulletHalo = true;
        myEnemy.duration.AddDuration("BulletHalo", 5f);
    }

    public IEnumerator InitDemonAttack()
    {
        yield return new WaitForSeconds(0.5f);
        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// Each call uses one shot: while ctrShoot stays at 0 or above the boss flies to a random point
    /// and fires, and Fire's DemonShoot timer leads back here through Update; for example, 2 gives
    /// 1, 0, then -1, which hands back to the Boss.
    /// </summary>
    public void Shoot()
    {
        needFacing = true;

        ctrShoot--;

        if (ctrShoot >= 0)
        {
            int rnd = Random.Range(0, 4);

            // Target is one of the first four flight points with up to 1.5 units of random offset
            // on each axis, reached at 7 units per second.
            transform.DOMove(new Vector2(arrPosFly[rnd].transform.position.x + 0.01f + Random.Range(-1.5f, 1.5f), arrPosFly[rnd].transform.position.y + 0.01f + Random.Range(-1.5f, 1.5f)), 7).SetSpeedBased(true).OnComplete(() =>
            {
                StartCoroutine(Fire());
            }).SetEase(Ease.Linear);
        }
        else
        {
            Boss.instance.CheckAttack();
        }
    }

    /// <summary>
    /// After 0.5 seconds plays the shooting animation and sets the 2-second DemonShoot timer whose
    /// end calls Shoot again.
    /// </summary>
    public IEnumerator Fire()
    {
        yield return new WaitForSeconds(0.5f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_atk" + Mathf.FloorToInt(Random.Range(1, 4))));

        if (myEnemy.hp > 0)
        {
            myAnim.Play("ShootDemon");

            myEnemy.duration.AddDuration("DemonShoot", 2);
        }
    }

    /// <summary>
    /// Fires three bullets fanned 15 degrees apart around the facing direction, each jittered by a
    /// whole number of degrees from -8 to 7.
    /// </summary>
    public void SpawnDemonBullet()
    {
        if (myEnemy.hp > 0)
        {
            MainCamera.instance.CamShakePreset(false, "MiniExplode");

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            for (int a = -1; a <= 1; a++)
            {
                float rot;

                if (transform.localScale.x > 0)
                {
                    rot = 0;
                }
                else
                {
                    rot = 180;
                }

                // Example: facing left, a = 1 and a jitter of 3 give 180 + 15 + 3 = 198 degrees,
                // which the next line turns into about 3.46 radians for the spawn call.
                rot = rot + (a * 15 + Random.Range(-8, 8));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(pointShoot.position.x, pointShoot.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }
    }
    
    /// <summary>
    /// Picks one of two flight points on the player's level and the sweep direction that goes with
    /// it, flies there at 7 units per second, then runs OnLaser.
    /// </summary>
    public void Laser()
    {
        needFacing = true;

        int posLaser;

        if (CharManager.instance.transform.position.y > arrPos[6].position.y)
        {
            // The int overload of Random.Range(6, 8) returns 6 or 7; likewise (4, 6) below returns
            // 4 or 5.
            posLaser = Random.Range(6, 8);

            transform.DOMove(new Vector2(arrPosFly[posLaser].transform.position.x, arrPosFly[posLaser].transform.position.y), 7).SetSpeedBased(true).OnComplete(() =>
            {
                StartCoroutine(OnLaser());
            }).SetEase(Ease.Linear);

            if (posLaser == 6)
            {
                isLaserGoDown = false;
            }
            else
            {
                isLaserGoDown = true;
            }
        }
        else
        {
            posLaser = Random.Range(4, 6);

            transform.DOMove(new Vector2(arrPosFly[posLaser].transform.position.x, arrPosFly[posLaser].transform.position.y), 7).SetSpeedBased(true).OnComplete(() =>
            {
                StartCoroutine(OnLaser());
            }).SetEase(Ease.Linear);

            if (posLaser == 4)
            {
                isLaserGoDown = true;
            }
            else
            {
                isLaserGoDown = false;
            }
        }
    }

    /// <summary>
    /// Laser sweep lasting 3.5 seconds in waits: a 5-degree wind-up over 1.4 seconds, the laser on
    /// while rotating to 30 degrees the other way, then levelling and idling before the Boss picks
    /// again.
    /// </summary>
    public IEnumerator OnLaser()
    {
        needFacing = false;

        yield return new WaitForSeconds(0.2f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_charge"));

            MainCamera.instance.CamShakePreset(false, "Boss1Charging");

            GetComponent<Enemy>().GetComponent<Animator>().Play("ReadyDemon");

            if (isLaserGoDown == true)
            {
                // The wind-up tilts opposite to the sweep, so a downward sweep goes from +5 to -30
                // degrees.
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 5f), 1.4f);
            }
            else
            {
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -5f), 1.4f);
            }
        }
        
        yield return new WaitForSeconds(1f);

        if (myEnemy.hp > 0)
        {
            MainCamera.instance.CamShakePreset(false, "UpgradingTalent");

            laserObj.SetActive(true);

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_charge"));

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_laser"));

            InputGameManager.instance.VibrateGamepad(1.4f, 0.81f, 0, 0, 0);

            if (isLaserGoDown == true)
            {
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, -30f), 1.4f);
            }
            else
            {
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 30f), 1.4f);
            }
        }

        yield return new WaitForSeconds(1.5f);

        if (myEnemy.hp > 0)
        {
            transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0), 1f);
            GetComponent<Enemy>().GetComponent<Animator>().Play("IdleFlyDemon");
        }

        yield return new WaitForSeconds(0.8f);

        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// Flies to 1.5 units below the big halo point at 7 units per second, then runs the halo
    /// volley.
    /// </summary>
    public void HaloAttack()
    {
        transform.DOMove(new Vector2(posBigHalo.transform.position.x, posBigHalo.transform.position.y - 1.5f), 7).SetSpeedBased(true).OnComplete(() =>
        {
            StartCoroutine(OnTweenBigHalo());
        });
    }

    /// <summary>
    /// Swaps the small halo for the big one and grows it, then fires seven rings of eight bullets
    /// 0.3 seconds apart, and finally shrinks it back into the small halo.
    /// </summary>
    public IEnumerator OnTweenBigHalo()
    {
        if (myEnemy.hp > 0)
        {
            GetComponent<Enemy>().GetComponent<Animator>().Play("Ready2Demon");

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("dasael_roar"));

            bigHalo.SetActive(true);
            smallHalo.SetActive(false);

            bigHalo.transform.DOMove(posBigHalo.transform.position, 1);

            bigHalo.transform.DOScale(new Vector2(0.8f, 0.8f), 1);

            MainCamera.instance.CamShakePreset(false, "Boss1Charging");
        }

        yield return new WaitForSeconds(1f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f, 0, 0, 0);

            for (int a = 0; a < 8; a++)
            {
                // Ring angles are 45 degrees apart with a jitter from -5 to 4, and later rings
                // shift by 15 or 30 degrees so successive rings fill the gaps.
                float rot = (a * 45 + Random.Range(-5, 5));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(bigHalo.transform.position.x, bigHalo.transform.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f, 0, 0, 0);

            for (int a = 0; a < 8; a++)
            {
                float rot = (a * 45 + 15 + Random.Range(-5, 5));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(bigHalo.transform.position.x, bigHalo.transform.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f, 0, 0, 0);

            for (int a = 0; a < 8; a++)
            {
                float rot = (a * 45 + 30 + Random.Range(-5, 5));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(bigHalo.transform.position.x, bigHalo.transform.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f, 0, 0, 0);

            for (int a = 0; a < 8; a++)
            {
                float rot = (a * 45 + Random.Range(-5, 5));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(bigHalo.transform.position.x, bigHalo.transform.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f, 0, 0, 0);

            for (int a = 0; a < 8; a++)
            {
                float rot = (a * 45 + 15 + Random.Range(-5, 5));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(bigHalo.transform.position.x, bigHalo.transform.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f, 0, 0, 0);

            for (int a = 0; a < 8; a++)
            {
                float rot = (a * 45 + 30 + Random.Range(-5, 5));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(bigHalo.transform.position.x, bigHalo.transform.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (myEnemy.hp > 0)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));

            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f, 0, 0, 0);

            for (int a = 0; a < 8; a++)
            {
                float rot = (a * 45 + Random.Range(-5, 5));

                rot = rot / 180.0f * Mathf.PI;

                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(bigHalo.transform.position.x, bigHalo.transform.position.y, pointShoot.position.z), rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = 12f;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
        }

        yield return new WaitForSeconds(1f);

        if (myEnemy.hp > 0)
        {
            GetComponent<Enemy>().GetComponent<Animator>().Play("IdleFlyDemon");

            // Pauses the small halo's tweens so the big halo returns to a still target; DOPlay
            // resumes them once the small halo is shown again.
            smallHalo.transform.DOPause();

            bigHalo.transform.DOMove(smallHalo.transform.position, 1);

            bigHalo.transform.DOScale(new Vector2(0.31f, 0.31f), 1);

        }

        yield return new WaitForSeconds(1f);

        if (myEnemy.hp > 0)
        {
            bigHalo.SetActive(false);
            smallHalo.SetActive(true);

            smallHalo.transform.DOPlay();
        }

        yield return new WaitForSeconds(0.5f);

        Boss.instance.CheckAttack();
    }

    /// <summary>
    /// Picks a random attack order string for the Boss; the int overload of Random.Range(0, 2)
    /// returns 0 or 1, so one of the two orders is always chosen, with separate pairs for each
    /// form.
    /// </summary>
    public void ChangeAttack()
    {
        if (form == "Norm")
        {
            int posAtk = Random.Range(0, 2);

            if (posAtk == 0)
            {
                Boss.instance.urutanFase = "012";
            }
            else if (posAtk == 1)
            {
                Boss.instance.urutanFase = "102";
            }
        }
        else
        {
            needFacing = false;
            int posAtk = Random.Range(0, 2);

            if (posAtk == 0)
            {
                Boss.instance.urutanFase = "678";
            }
            else if (posAtk == 1)
            {
                Boss.instance.urutanFase = "768";
            }
        }
    }
}
