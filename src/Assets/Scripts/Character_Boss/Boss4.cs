/*
 * Runs a multi-phase boss fight. Each FixedUpdate copies the head's hp into this body's Enemy,
 * places the hp frames, runs the portal-spawn timers and starts a new attack when the AttackFase
 * timer ends. It then advances the phase in CheckFase, and once hp reaches zero it stops every
 * attack coroutine and freezes the boss. Attacks are drawn without repeats from the digit string
 * Boss.instance.urutanFase, which InitFase refills for the current phase. Phases 2 and 4 pause the
 * body's attacks and portal spawning and bring in two snake heads, each with its own attack timer;
 * phases 3 and 5 resume both. Phase number, attack order, portals and the power-up flag live on
 * Boss.instance and are shared with other code.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Boss4 : MonoBehaviour
{
    /// <summary>
    /// Single live instance. Awake keeps the first one and destroys any later duplicate; the snake
    /// tween callbacks reach back through it.
    /// </summary>
    public static Boss4 instance;

    public GameObject bossHead;
    /// <summary>
    /// Holds the boss's real hp. FixedUpdate copies it into myEnemy every step, so damage has to
    /// land on this Enemy to count.
    /// </summary>
    public Enemy bossHeadEnemy;
    /// <summary>
    /// Snake bodies are tweened to the matching posSnake entries when a snake phase starts. The
    /// callbacks play their "appear_to_idle" state when each tween ends.
    /// </summary>
    public List<Animator> arrSnake = new List<Animator>();
    /// <summary>
    /// Only indices 0 and 1 are used. Both must reach hp 0 to leave phase 2 or 4, and they anchor
    /// hp frames 2 and 3.
    /// </summary>
    public List<Snake> arrHeadSnake = new List<Snake>();
    public Enemy myEnemy;
    public GameObject charge1;
    public GameObject charge2;
    public GameObject charge3;
    public GameObject chargeLaser;
    public GameObject fire1;
    public GameObject Laser;
    public List<Transform> posSnake = new List<Transform>();
    /// <summary>
    /// Digit taken from urutanFase: 0 bullet hell, 1 swords, 2 meteors, 3 laser, 4 wings.
    /// </summary>
    public int attackType;
    /// <summary>
    /// Together with pointBotRight this spans the box where swords and dropped feathers are placed.
    /// Left x and top y come from here; right x and bottom y come from pointBotRight.
    /// </summary>
    public Transform pointTopLeft;
    public Transform pointBotRight;
    public List<Animator> arrSword = new List<Animator>();
    /// <summary>
    /// Handles to the running attack coroutines, so the death branch can stop them. The phase
    /// changes stop attackShoot4, the laser.
    /// </summary>
    public IEnumerator attackShoot1;
    public IEnumerator attackShoot2;
    public IEnumerator attackShoot3;
    public IEnumerator attackShoot4;
    public IEnumerator attackShoot5;
    public Transform topCenter;
    public Transform topLeft;
    public Transform topRight;
    public Transform botcenter;
    public GameObject impactLaser;
    /// <summary>
    /// Set true when a snake phase begins and false when phases 3 and 5 begin.
    /// </summary>
    public bool attackLaserOnly;
    public List<Animator> arrFeather = new List<Animator>();
    public List<Transform> arrPosFeather = new List<Transform>();
    public List<GameObject> arrMeteor = new List<GameObject>();
    public Animator wingLeft;
    public Animator wingRight;
    /// <summary>
    /// Latches after the first death pass, so the death cleanup in FixedUpdate runs only once.
    /// </summary>
    public bool dead;
    public List<GameObject> arrWingAccs = new List<GameObject>();
    public GameObject platform1;
    public GameObject platform2;
    /// <summary>
    /// Coroutine of the most recent portal spawn. It is stopped when the spawn wave timer ends.
    /// </summary>
    Coroutine spawning;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    
    void Start()
    {
        // The body's starting hp is copied to the head, so both start equal. After that the copy
        // runs the other way, from head to body.
        myEnemy = GetComponent<Enemy>();
        bossHeadEnemy.hp = myEnemy.hp;
        // The phase 1 order string holds attack types 0, 1 and 3: bullet hell, swords and laser.
        Boss.instance.urutanFase = "013";
        Boss.instance.bossFase = 1;
    }

    void FixedUpdate()
    {
        if(bossHeadEnemy != null && myEnemy != null)
        {
            // The head is authoritative: body hp always mirrors it while both references exist.
            myEnemy.hp = bossHeadEnemy.hp;
        }
        // Keeps the main hp frame 0.64 right of and 1.4 above the head. The snake frames sit 2.4
        // above each snake's centerPoint.
        UIManager.instance.frameHpBoss.transform.position = new Vector2(bossHead.transform.position.x+0.64f, bossHead.transform.position.y + 1.4f);
        
        UIManager.instance.frameHpBoss2.transform.position = new Vector2(arrHeadSnake[0].myEnemy.centerPoint.transform.position.x + 0.64f, arrHeadSnake[0].myEnemy.centerPoint.transform.position.y + 2.4f);
        // The third frame may not exist, so it is null-checked. The second frame is not.
        if (UIManager.instance.frameHpBoss3 != null)
        {
            UIManager.instance.frameHpBoss3.transform.position = new Vector2(arrHeadSnake[1].myEnemy.centerPoint.transform.position.x + 0.64f, arrHeadSnake[1].myEnemy.centerPoint.transform.position.y + 2.4f);
        }

        // Order per step: spawn timers, then the attack pick, then the phase check, then the death
        // check. Because CheckFase runs before the death test, a phase 5 kill is handled in the
        // same step.
        CheckSpawnEnemy();
        if (myEnemy.duration.OnEnded("AttackFase"))
        {
            PickAttackType();
        }

        CheckFase();
        // Death cleanup. It stops all five attack coroutines and kills the boss's own tweens, such
        // as a laser repositioning move. It then freezes the Enemy and the wing animators, and
        // hides all six swords and five meteors, the largest counts any phase uses.
        if (myEnemy.hp <= 0 && !dead)
        {
            if (attackShoot1 != null)
            {
                StopCoroutine(attackShoot1);
            }
            if (attackShoot2 != null)
            {
                StopCoroutine(attackShoot2);
            }
            if (attackShoot3 != null)
            {
                StopCoroutine(attackShoot3);
            }
            if (attackShoot4 != null)
            {
                StopCoroutine(attackShoot4);
            }
            if (attackShoot5 != null)
            {
                StopCoroutine(attackShoot5);
            }
            transform.DOKill();

            myEnemy.CheckBossMiniBossDead();
            dead = true;
            Boss.instance.bossDeadShine.SetActive(true);
            myEnemy.PauseEnemy();
            wingLeft.speed = 0;
            wingRight.speed = 0;
            for (int i = 0; i < 6; i++)
            {
                arrSword[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < 5; i++)
            {
                arrMeteor[i].SetActive(false);
            }
        }
    }

    void InitFase()
    {
        // Refills the attack order for the current phase. Phase 5 gets all five types including
        // wings, phase 3 adds the meteor (2), and every other phase gets "013".
        if (Boss.instance.bossFase == 5)
        {
            Boss.instance.urutanFase = "01234";
        }
        else if (Boss.instance.bossFase == 3)
        {
            Boss.instance.urutanFase = "0123";
        }
        else
        {
            Boss.instance.urutanFase = "013";
        }
    }

    void CheckFase()
    {
        // Nothing changes phase while isPlayScene is set. Each branch tests the current phase, so
        // at most one transition happens per call.
        if (!InGameManager.instance.isPlayScene)
        {
            // Phase 1 to 2 happens when head hp drops to batasHpFase1. The running laser is
            // stopped and its charge hidden, so no beam continues through the transition.
            if (Boss.instance.bossFase == 1 && bossHeadEnemy.hp <= Boss.instance.batasHpFase1 && myEnemy.hp > 0)
            {
                if (attackShoot4 != null)
                {
                    StopCoroutine(attackShoot4);
                }
                chargeLaser.SetActive(false);
                transform.DOKill();

                Boss.instance.bossFase = 2;
                // The snakes slide in over 2.8 s, the second one 0.2 s later.
                arrSnake[0].transform.DOMove(instance.posSnake[0].position, 2.8f).OnComplete(() => FinishSnake1());
                arrSnake[1].transform.DOMove(instance.posSnake[1].position, 2.8f).SetDelay(0.2f).OnComplete(() => FinishSnake2());
                // Integer Random.Range excludes the upper bound, so each snake's first attack
                // comes after 5, 6 or 7.
                arrHeadSnake[0].myEnemy.duration.AddDuration("AttackFase", Random.Range(5, 8));
                arrHeadSnake[1].myEnemy.duration.AddDuration("AttackFase", Random.Range(5, 8));
                arrHeadSnake[0].evade = 0;
                arrHeadSnake[1].evade = 0;
                // With the body's AttackFase stopped, PickAttackType is not called again until a
                // later phase re-adds it. The portal timers are stopped as well.
                myEnemy.duration.StopDuration("AttackFase");
                attackLaserOnly = true;
                transform.DOMove(new Vector2(topCenter.position.x, topCenter.position.y), 1f);
                instance.myEnemy.duration.StopDuration("SpawnWaveEnemy");
                instance.myEnemy.duration.StopDuration("SpawningEnemy");
            }
            else if (Boss.instance.bossFase == 2 && arrHeadSnake[0].myEnemy.hp <= 0 && arrHeadSnake[1].myEnemy.hp <= 0 && myEnemy.hp > 0)
            {
                transform.DOMove(new Vector2(botcenter.position.x, botcenter.position.y), 1f);
                Boss.instance.bossFase = 3;
                attackLaserOnly = false;
                // Restarts portal spawning. SpawnWaveEnemy (180) is the window, and SpawningEnemy
                // (0.1) makes the first portal come almost at once; later portals use 6.
                // AttackFase 2 resumes the body's attacks.
                instance.myEnemy.duration.AddDuration("SpawnWaveEnemy", 180);
                instance.myEnemy.duration.AddDuration("SpawningEnemy", 0.1f);
                instance.myEnemy.duration.AddDuration("AttackFase", 2f);
            }
            else if (Boss.instance.bossFase == 3 && bossHeadEnemy.hp <= Boss.instance.batasHpFase2 && myEnemy.hp > 0)
            {
                if (attackShoot4 != null)
                {
                    StopCoroutine(attackShoot4);
                }
                chargeLaser.SetActive(false);
                transform.DOKill();
                Boss.instance.bossFase = 4;
                // Slow motion for the white flash. WingSpawn waits 0.05 in scaled time, which at
                // scale 0.1 is about 0.5 real seconds, and then restores scale 1.
                Time.timeScale = 0.1f;
                LevelManager.instance.WhiteFlash(0.8f, 0.1f);

                // Revives the snakes for phase 4: their attack lists are cleared, hp is reset to
                // fullHp and evade is zeroed. WingSpawn then clears their dead flags and redraws
                // their bars.
                arrHeadSnake[0].listAttackPhase = "";
                arrHeadSnake[1].listAttackPhase = "";
                arrHeadSnake[0].myEnemy.hp = arrHeadSnake[0].myEnemy.fullHp;
                arrHeadSnake[1].myEnemy.hp = arrHeadSnake[1].myEnemy.fullHp;
                arrHeadSnake[0].evade = 0;
                arrHeadSnake[1].evade = 0;

                StartCoroutine(WingSpawn());
            }
            else if (Boss.instance.bossFase == 4 && arrHeadSnake[0].myEnemy.hp <= 0 && arrHeadSnake[1].myEnemy.hp <= 0 && myEnemy.hp > 0)
            {
                Boss.instance.powerUpShowed = false;
                transform.DOMove(new Vector2(botcenter.position.x, botcenter.position.y), 1f);
                Boss.instance.bossFase = 5;
                attackLaserOnly = false;
                instance.myEnemy.duration.AddDuration("SpawnWaveEnemy", 180);
                instance.myEnemy.duration.AddDuration("SpawningEnemy", 0.1f);
                instance.myEnemy.duration.AddDuration("AttackFase", 2f);
                StartCoroutine(PlatformDown());
            }
            else if(Boss.instance.bossFase == 5 && bossHeadEnemy.hp <= 0 && myEnemy.hp>0)
            {
                myEnemy.hp = bossHeadEnemy.hp;
                myEnemy.duration.StopDuration("AttackFase");
            }
        }
    }

    IEnumerator PlatformDown()
    {
        // Waits 2 s after phase 5 begins, then sinks both platforms 12 units below where they are,
        // over 3 s.
        yield return new WaitForSeconds(2);
        platform1.transform.DOMoveY(platform1.transform.position.y - 12, 3);
        platform2.transform.DOMoveY(platform2.transform.position.y - 12, 3);
    }

    /// <summary>
    /// Phase 4 entrance. The call in CheckFase passes no argument, so withoutSnake is false and the
    /// snake steps run.
    /// </summary>
    IEnumerator WingSpawn(bool withoutSnake = false)
    {
        yield return new WaitForSeconds(0.05f);
        // Undoes the 0.1 time scale set in CheckFase.
        Time.timeScale = 1f;

        // The boss dives to botcenter and, after 1 s, rises to topCenter unless withoutSnake is
        // set.
        transform.DOMove(new Vector2(botcenter.position.x, botcenter.position.y), 1f);
        yield return new WaitForSeconds(1f);
        if (!withoutSnake)
        {
            transform.DOMove(new Vector2(topCenter.position.x, topCenter.position.y), 1f);
        }

        arrHeadSnake[0].myAnimator.Play("appear");
        arrHeadSnake[1].myAnimator.Play("appear");

        if (!withoutSnake)
        {
            // Kills any earlier snake tweens before re-tweening, so two moves never fight over the
            // same transform.
            arrSnake[0].transform.DOKill();
            arrSnake[1].transform.DOKill();
            arrSnake[0].transform.DOMove(instance.posSnake[0].position, 2.8f).OnComplete(() => FinishSnake1());
            arrSnake[1].transform.DOMove(instance.posSnake[1].position, 2.8f).SetDelay(0.2f).OnComplete(() => FinishSnake2());
            arrHeadSnake[0].myEnemy.duration.AddDuration("AttackFase", Random.Range(5, 8));
            arrHeadSnake[1].myEnemy.duration.AddDuration("AttackFase", Random.Range(5, 8));

            // Clears the death flags left from phase 2. The bars are then drawn at full: hp was
            // just set to fullHp, so the x scale is hp/fullHp, which is 1.
            arrHeadSnake[0].myEnemy.deadByHit = false;
            arrHeadSnake[1].myEnemy.deadByHit = false;

            arrHeadSnake[0].dead = false;
            arrHeadSnake[1].dead = false;

            arrHeadSnake[0].myEnemy.txtHp.text = "100%";
            arrHeadSnake[0].myEnemy.barHp.transform.localScale = new Vector3(arrHeadSnake[0].myEnemy.hp / arrHeadSnake[0].myEnemy.fullHp, 1, 1);
            arrHeadSnake[1].myEnemy.txtHp.text = "100%";
            arrHeadSnake[1].myEnemy.barHp.transform.localScale = new Vector3(arrHeadSnake[1].myEnemy.hp / arrHeadSnake[1].myEnemy.fullHp, 1, 1);
        }
        // Same lockout as entering phase 2: the body's attacks and portal spawning pause while the
        // snakes fight.
        myEnemy.duration.StopDuration("AttackFase");
        attackLaserOnly = true;
        instance.myEnemy.duration.StopDuration("SpawnWaveEnemy");
        instance.myEnemy.duration.StopDuration("SpawningEnemy");

        wingLeft.Play("wing_spawn");
        wingRight.Play("wing_spawn");
        // Shows the six wing accessories; arrWingAccs must hold at least six.
        for (int i = 0; i < 6; i++)
        {
            arrWingAccs[i].SetActive(true);
        }

        // Keeps the shockwave's color but sets its alpha to 0, then moves it to the laser charge
        // point.
        LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().color = new Color(LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().color.r, LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().color.g, LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().color.b, 0);
        LevelManager.instance.shockwave.transform.position = chargeLaser.transform.position;
        MainCamera.instance.CamShakePreset(false, "DeadShake");
        InputGameManager.instance.VibrateGamepad(0.35f, 0.81f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_wings"));
        // The open-wings sound follows 1.5 s after the wing sound.
        yield return new WaitForSeconds(1.5f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_openWings"));
    }

    /// <summary>
    /// Tween callback for the first snake. It uses the singleton rather than this, so it affects
    /// the live instance.
    /// </summary>
    void FinishSnake1()
    {
        Boss4.instance.arrSnake[0].Play("appear_to_idle");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_spawn"), 0.5f);
    }

    void FinishSnake2()
    {
        Boss4.instance.arrSnake[1].Play("appear_to_idle");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_spawn"), 0.5f);
    }

    /// <summary>
    /// Draws the next attack without repeats. For example, urutanFase "013" with add1 = 1 gives
    /// attackType 1, leaving "03". Only an empty string is refilled, so digits left over from an
    /// earlier phase are used up before InitFase supplies the new phase's set.
    /// </summary>
    void PickAttackType()
    {
        if (Boss.instance.urutanFase.Length <= 0)
        {
            InitFase();
        }
        // Integer Random.Range gives 0 up to Length - 1, a valid index into the string.
        var add1 = Random.Range(0, Boss.instance.urutanFase.Length);

        attackType = int.Parse(Boss.instance.urutanFase.Substring(add1, 1));
        Boss.instance.urutanFase = Boss.instance.urutanFase.Remove(add1, 1);

        if (attackType == 0)
        {
            // Each branch stores the coroutine in its handle so it can be stopped later. It also
            // sets AttackFase to the wait before the next pick, which depends on phase; for
            // example, swords in phase 3 wait 5.5. Phases other than 1, 3 and 5 add no wait for
            // types 0 to 3.
            attackShoot1 = AttackBulletHell();
            StartCoroutine(attackShoot1);

            if (Boss.instance.bossFase == 1)
            {
                myEnemy.duration.AddDuration("AttackFase", 3.5f);
            }
            else if (Boss.instance.bossFase == 3)
            {
                myEnemy.duration.AddDuration("AttackFase", 4.5f);
            }
            else if (Boss.instance.bossFase == 5)
            {
                myEnemy.duration.AddDuration("AttackFase", 6f);
            }
        }
        else if (attackType == 1)
        {
            attackShoot2 = AttackSword();
            StartCoroutine(attackShoot2);
            if (Boss.instance.bossFase == 1)
            {
                myEnemy.duration.AddDuration("AttackFase", 5f);
            }
            else if (Boss.instance.bossFase == 3)
            {
                myEnemy.duration.AddDuration("AttackFase", 5.5f);
            }
            else if (Boss.instance.bossFase == 5)
            {
                myEnemy.duration.AddDuration("AttackFase", 4f);
            }
        }
        else if (attackType == 2)
        {
            attackShoot3 = AttackMeteor();
            StartCoroutine(attackShoot3);
            if (Boss.instance.bossFase == 1)
            {
                myEnemy.duration.AddDuration("AttackFase", 5f);
            }
            else if (Boss.instance.bossFase == 3)
            {
                myEnemy.duration.AddDuration("AttackFase", 6f);
            }
            else if (Boss.instance.bossFase == 5)
            {
                myEnemy.duration.AddDuration("AttackFase", 7f);
            }
        }
        else if (attackType == 3)
        {
            attackShoot4 = AttackLaser();
            StartCoroutine(attackShoot4);
            if (Boss.instance.bossFase == 1)
            {
                myEnemy.duration.AddDuration("AttackFase", 8f);
            }
            else if (Boss.instance.bossFase == 3)
            {
                myEnemy.duration.AddDuration("AttackFase", 8.5f);
            }
            else if (Boss.instance.bossFase == 5)
            {
                myEnemy.duration.AddDuration("AttackFase", 7f);
            }
        }
        else if (attackType == 4)
        {
            attackShoot5 = AttackWing();
            StartCoroutine(attackShoot5);
            // The wing attack waits 7 in every phase.
            myEnemy.duration.AddDuration("AttackFase", 7f);
        }
    }

    /// <summary>
    /// Bullet fan from fire1 after a 0.5 s charge. The pattern depends on phase: one swept fan in
    /// phases 1 and 2, two instant fans in phases 3 and 4, and two double sweeps in phase 5.
    /// </summary>
    public IEnumerator AttackBulletHell()
    {   
        charge1.SetActive(true);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_portal"));
        MainCamera.instance.CamShakePreset(false, "Boss1Charging");
        yield return new WaitForSeconds(0.5f);
        if (Boss.instance.bossFase <= 2)
        {
            // Nineteen shots (i = 0..18), 0.05 s apart, with angles 180 + 10i plus integer jitter
            // of -4..3 degrees, covering 180 to 360. For example, i = 9 gives about 270, which is
            // 4.71 radians after the conversion below.
            for (int i = 0; i <= 18; i++)
            {
                yield return new WaitForSeconds(0.05f);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
                // Turning fire1 off and on again re-enables it for every shot.
                fire1.SetActive(false);
                fire1.SetActive(true);
                float tempDeg = 180 + i * 10 + Random.Range(-4, 4); //nembak miring
                float degreed = tempDeg / 180 * Mathf.PI;
                var obj = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector2(fire1.transform.position.x, fire1.transform.position.y), degreed, 2, 1.5f, true);
                obj.GetComponent<Animator>().Play("BulletEnemy2");
                // Each bullet deals 15 and, if it has a duration component, is given a 7
                // DestroyBullet timer.
                obj.GetComponent<BulletBehavior>().damage = 15;
                if (obj.GetComponent<BulletBehavior>().duration != null)
                {
                    obj.GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 7);
                }
            }
        }
        else if (Boss.instance.bossFase <= 4)
        {
            // Two fans of 19 fired in one frame each, 1 s apart. The second fan is shifted 5
            // degrees (i * 5), so its bullets fall between the first fan's.
            for (int i = 0; i < 2; i++)
            {
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
                for (int j = 0; j <= 18; j++)
                {
                    fire1.SetActive(false);
                    fire1.SetActive(true);
                    float tempDeg = 180 + i * 5 + j * 10; //nembak miring
                    float degreed = tempDeg / 180 * Mathf.PI;
                    var obj = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector2(fire1.transform.position.x, fire1.transform.position.y), degreed, 2, 1.5f, true);
                    obj.GetComponent<Animator>().Play("BulletEnemy2");
                    obj.GetComponent<BulletBehavior>().damage = 15;
                    if (obj.GetComponent<BulletBehavior>().duration != null)
                    {
                        obj.GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 7);
                    }
                }
                if (i == 0)
                {
                    yield return new WaitForSeconds(1f);
                }
            }
        }
        // Phase 5 reaches here only because both earlier tests fail. Each step fires a pair: j
        // sweeps up from 180 while 18 - j sweeps down from 360, so the two streams cross at about
        // 270. The two passes are 2 s apart.
        if (Boss.instance.bossFase == 5)
        {
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j <= 18; j++)
                {
                    yield return new WaitForSeconds(0.05f);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
                    fire1.SetActive(false);
                    fire1.SetActive(true);
                    float tempDeg = 180 + j * 10 + Random.Range(-4, 4); //nembak miring
                    float degreed = tempDeg / 180 * Mathf.PI;
                    var obj = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector2(fire1.transform.position.x, fire1.transform.position.y), degreed, 2, 1.5f, true);
                    obj.GetComponent<Animator>().Play("BulletEnemy2");
                    obj.GetComponent<BulletBehavior>().damage = 15;
                    if (obj.GetComponent<BulletBehavior>().duration != null)
                    {
                        obj.GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 7);
                    }
                    float tempDeg2 = 180 + (18 - j) * 10 + Random.Range(-4, 4); //nembak miring
                    float degreed2 = tempDeg2 / 180 * Mathf.PI;
                    var obj2 = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector2(fire1.transform.position.x, fire1.transform.position.y), degreed2, 2, 1.5f, true);
                    obj2.GetComponent<Animator>().Play("BulletEnemy2");
                    obj2.GetComponent<BulletBehavior>().damage = 15;
                    if (obj2.GetComponent<BulletBehavior>().duration != null)
                    {
                        obj2.GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 7);
                    }
                }
                if (i == 0)
                {
                    yield return new WaitForSeconds(2f);
                }
            }
        }
        charge1.SetActive(false);
    }

    /// <summary>
    /// Summons swords from fire1, spreads them across the box, turns them toward the player, then
    /// launches them one at a time, or in pairs in phase 5.
    /// </summary>
    public IEnumerator AttackSword()
    {
        charge2.SetActive(true);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_portal"));
        MainCamera.instance.CamShakePreset(false, "Boss1Charging");
        yield return new WaitForSeconds(0.5f);
        charge2.SetActive(false);

        // Phases 1 and 2 use 3 swords, 3 and 4 use 4, and 5 uses 6; arrSword must hold at least
        // that many.
        int totSword = 4;
        if (Boss.instance.bossFase <= 2)
        {
            totSword = 3;
        }
        else if (Boss.instance.bossFase <= 4)
        {
            totSword = 4;
        }
        else if (Boss.instance.bossFase == 5)
        {
            totSword = 6;
        }
        // Splits the box width into equal columns and centers sword i in column i. For example, a
        // width of 12 with 3 swords gives columns 4 wide and x at left + 2, 6 and 10.
        var widthSeparator2 = (pointBotRight.position.x - pointTopLeft.position.x) / totSword;
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_swordFly"));
        for (int i = 0; i < totSword; i++)
        {
            // While being placed, a sword has its collider off and speed 0, so it cannot hit or
            // move on its own. rotateSpeed 8 spins it until it starts facing the player.
            arrSword[i].GetComponent<BoxCollider2D>().enabled = false;
            arrSword[i].GetComponent<BulletBehavior>().impactShowing = false;
            arrSword[i].GetComponent<BulletBehavior>().isFacingPlayer = false;
            arrSword[i].GetComponent<BulletBehavior>().speed = 0;
            arrSword[i].GetComponent<BulletBehavior>().rotateSpeed = 8;
            arrSword[i].transform.eulerAngles = new Vector3(0, 0, 0);
            arrSword[i].gameObject.transform.position = fire1.transform.position;
            arrSword[i].gameObject.transform.localScale = new Vector2(0.3f, 0.3f);
            arrSword[i].gameObject.transform.DOMove(new Vector2((pointTopLeft.position.x + widthSeparator2 * i + widthSeparator2 / 2), Random.Range(pointBotRight.position.y, pointTopLeft.position.y)), 1f);
            arrSword[i].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < totSword; i++)
        {
            // After the 1 s spread the swords grow to 0.8 and track the player, locking their aim
            // 0.8 s later.
            arrSword[i].gameObject.transform.DOScale(0.8f, 0.8f);
            arrSword[i].GetComponent<BulletBehavior>().isFacingPlayer = true;
            arrSword[i].GetComponent<BulletBehavior>().rotateSpeed = 0;
        }
        yield return new WaitForSeconds(0.8f);

        if (Boss.instance.bossFase <= 4)
        {
            // Each sword shakes, stops turning and, 0.3 s later, gets its collider, speed 1 and a
            // 5 DestroyBullet timer. The vibration on each launch skips the first sword, and a
            // final one follows 0.5 s after the last.
            for (int i = 0; i < totSword; i++)
            {
                arrSword[i].gameObject.transform.DOShakePosition(0.3f, 0.5f, 500, 180f, false, true);
                arrSword[i].GetComponent<BulletBehavior>().isFacingPlayer = false;
                yield return new WaitForSeconds(0.3f);
                arrSword[i].GetComponent<BoxCollider2D>().enabled = true;
                arrSword[i].GetComponent<BulletBehavior>().speed = 1f;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_swordSummon"));
                if (arrSword[i].GetComponent<BulletBehavior>().duration != null)
                {
                    arrSword[i].GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 5);
                }
                if (i != 0)
                {
                    InputGameManager.instance.VibrateGamepad(0.25f, 0.61f);
                }
            }
            yield return new WaitForSeconds(0.5f);
            InputGameManager.instance.VibrateGamepad(0.25f, 0.61f);
        }
        else if (Boss.instance.bossFase == 5)
        {
            // Launches in pairs from the outside in: (0, 5), then (1, 4), then (2, 3). This relies
            // on exactly six swords in phase 5.
            for (int i = 0; i < 3; i++)
            {
                arrSword[i].gameObject.transform.DOShakePosition(1f, 0.5f, 500, 180f, false, true);
                arrSword[i].GetComponent<BulletBehavior>().isFacingPlayer = false;
                arrSword[5 - i].gameObject.transform.DOShakePosition(1f, 0.5f, 500, 180f, false, true);
                arrSword[5 - i].GetComponent<BulletBehavior>().isFacingPlayer = false;
                yield return new WaitForSeconds(0.3f);
                arrSword[i].GetComponent<BoxCollider2D>().enabled = true;
                arrSword[i].GetComponent<BulletBehavior>().speed = 1f;
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_swordSummon"));
                if (arrSword[i].GetComponent<BulletBehavior>().duration != null)
                {
                    arrSword[i].GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 5);
                }
                arrSword[5 - i].GetComponent<BoxCollider2D>().enabled = true;
                arrSword[5 - i].GetComponent<BulletBehavior>().speed = 1f;
                if (arrSword[5 - i].GetComponent<BulletBehavior>().duration != null)
                {
                    arrSword[5 - i].GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 5);
                }
                InputGameManager.instance.VibrateGamepad(0.25f, 0.61f);
            }
        }
    }

    /// <summary>
    /// Grows meteors at fire1 one after another and throws each upward, 0.75 s apart, after a 1 s
    /// charge.
    /// </summary>
    public IEnumerator AttackMeteor()
    {
        charge3.SetActive(true);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial_portal"));
        MainCamera.instance.CamShakePreset(false, "Boss1Charging");
        yield return new WaitForSeconds(1);
        // Phases 1 and 3 set 3 and 4 meteors and phase 5 sets 5. Any other phase keeps the default
        // of 3.
        int totMeteor = 3;
        if (Boss.instance.bossFase == 1)
        {
            totMeteor = 3;
        }
        else if (Boss.instance.bossFase == 3)
        {
            totMeteor = 4;
        }
        else if (Boss.instance.bossFase == 5)
        {
            totMeteor = 5;
        }
        for (int i = 0; i < totMeteor; i++)
        {
            arrMeteor[i].SetActive(true);
            // Static body and parenting to fire1's parent keep the meteor in place while it scales
            // from 0 to 0.75 over 0.5 s.
            arrMeteor[i].gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            arrMeteor[i].gameObject.transform.position = fire1.transform.position;
            arrMeteor[i].gameObject.transform.parent = fire1.transform.parent;
            arrMeteor[i].gameObject.transform.localScale = new Vector2(0, 0);
            arrMeteor[i].gameObject.transform.DOScale(0.75f, 0.5f);
            
            yield return new WaitForSeconds(0.75f);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
            InputGameManager.instance.VibrateGamepad(0.3f, 0.71f);
            // On release the meteor is moved under CharManager's transformParent and becomes
            // Dynamic. Its velocity is zeroed, then set to 15 upward with random sideways drift:
            // ±1.9 in phases up to 4 and ±1 in phase 5.
            arrMeteor[i].gameObject.transform.parent = CharManager.instance.transformParent;
            arrMeteor[i].gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            arrMeteor[i].gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            if (Boss.instance.bossFase <= 4)
            {
                arrMeteor[i].GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.9f, 1.9f), 15);
            }
            if (Boss.instance.bossFase >= 5)
            {
                arrMeteor[i].GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1f, 1f), 15);
            }
            arrMeteor[i].GetComponent<ToxicBall>().damage = 25;
        }
        charge3.SetActive(false);
    }

    /// <summary>
    /// Fires a series of top-down lasers. In phase 5 the laser sweeps across the arena; otherwise
    /// it aims near the player and, from phase 3 on, slides sideways while firing.
    /// </summary>
    public IEnumerator AttackLaser()
    {
        // Phases 1 and 2 fire 3 shots, 3 and 4 fire 4, and 5 fires 3.
        int totLaser = 3;
        if (Boss.instance.bossFase <= 2)
        {
            totLaser = 3;
        }
        else if (Boss.instance.bossFase <= 4)
        {
            totLaser = 4;
        }
        else if (Boss.instance.bossFase == 5)
        {
            totLaser = 3;
        }

        for (int m = 0; m < totLaser; m++)
        {
            // Phase 5 uses fixed stations 3 units inside topLeft and topRight at top height. Each
            // shot starts on one side and drags beam and impact to the other over 1 s: left to
            // right, then right to left, then left to right.
            if (Boss.instance.bossFase >= 5)
            {
                if (m == 0)
                {
                    transform.DOMove(new Vector2(topLeft.position.x + 3, topRight.position.y), 1f);
                    yield return new WaitForSeconds(0.8f);
                }
                else if (m == 1)
                {
                    transform.DOMove(new Vector2(topRight.position.x - 3, topRight.position.y), 1f);
                    yield return new WaitForSeconds(0.4f);
                }
                else if (m == 2)
                {
                    transform.DOMove(new Vector2(topLeft.position.x + 3, topRight.position.y), 1f);
                    yield return new WaitForSeconds(0.4f);
                }
                chargeLaser.SetActive(true);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_charge"));
                MainCamera.instance.CamShakePreset(false, "Boss1Charging");
                // Each shot has a 0.3 s charge, then the beam and a white flash. The impact
                // appears 0.1 s later at the laser's x while keeping its own y, the floor line.
                yield return new WaitForSeconds(0.3f);
                Laser.SetActive(true);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_laser"));
                LevelManager.instance.WhiteFlash(0.05f, 1.5f);

                yield return new WaitForSeconds(0.1f);
                impactLaser.transform.position = new Vector2(Laser.transform.position.x, impactLaser.transform.position.y);
                impactLaser.SetActive(true);


                if (m == 0)
                {
                    transform.DOMove(new Vector2(topRight.position.x - 3, topRight.position.y), 1f);
                    impactLaser.transform.DOMove(new Vector2(topRight.position.x - 3, impactLaser.transform.position.y), 1f);
                }
                else if (m == 1)
                {
                    transform.DOMove(new Vector2(topLeft.position.x + 3, topRight.position.y), 1f);
                    impactLaser.transform.DOMove(new Vector2(topLeft.position.x + 3, impactLaser.transform.position.y), 1f);
                }
                else if (m == 2)
                {
                    transform.DOMove(new Vector2(topRight.position.x - 3, topRight.position.y), 1f);
                    impactLaser.transform.DOMove(new Vector2(topRight.position.x - 3, impactLaser.transform.position.y), 1f);
                }

                MainCamera.instance.CamShakePreset(false, "Explosion");
                yield return new WaitForSeconds(0.2f);
                // The impact is switched off and on three times, 0.2 s apart, to re-enable it
                // during the beam. It is then hidden along with the charge, about 0.8 s after it
                // appeared.
                impactLaser.SetActive(false);
                impactLaser.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                impactLaser.SetActive(false);
                impactLaser.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                impactLaser.SetActive(false);
                impactLaser.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                impactLaser.SetActive(false);
                chargeLaser.SetActive(false);
            }
            else
            {
                // Aims at the player's x clamped to [topLeft.x, topRight.x], then adds a random
                // ±1. For example, a player 2 units right of topRight puts the boss somewhere
                // between topRight.x - 1 and topRight.x + 1.
                var targetX = 0f;
                if (m == 0)
                {
                    if (CharManager.instance.transform.position.x < topLeft.position.x)
                    {
                        targetX = topLeft.position.x;
                    }
                    else if (CharManager.instance.transform.position.x > topRight.position.x)
                    {
                        targetX = topRight.position.x;
                    }
                    else
                    {
                        targetX = CharManager.instance.transform.position.x;
                    }
                    // The first shot gets a 1 s approach with a 0.8 s wait. Later shots use 0.5 s
                    // and 0.4 s, so the follow-ups come faster.
                    transform.DOMove(new Vector2(Random.Range(targetX - 1, targetX + 1), topRight.position.y), 1f);
                    yield return new WaitForSeconds(0.8f);
                }
                else
                {
                    if (CharManager.instance.transform.position.x < topLeft.position.x)
                    {
                        targetX = topLeft.position.x;
                    }
                    else if (CharManager.instance.transform.position.x > topRight.position.x)
                    {
                        targetX = topRight.position.x;
                    }
                    else
                    {
                        targetX = CharManager.instance.transform.position.x;
                    }
                    transform.DOMove(new Vector2(Random.Range(targetX - 1, targetX + 1), topRight.position.y), 0.5f);
                    yield return new WaitForSeconds(0.4f);
                }
                chargeLaser.SetActive(true);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_charge"));
                MainCamera.instance.CamShakePreset(false, "Boss1Charging");
                yield return new WaitForSeconds(0.3f);
                Laser.SetActive(true);
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_laser"));
                LevelManager.instance.WhiteFlash(0.05f, 1.5f);

                yield return new WaitForSeconds(0.1f);
                impactLaser.transform.position = new Vector2(Laser.transform.position.x, impactLaser.transform.position.y);
                impactLaser.SetActive(true);
                // Phases 3 and 4 drag the beam 3.4 units toward the player while it fires, clamped
                // to the edges. For example, a boss at x = 2 with the player at 0 slides to -1.4
                // over 0.6 s. A boss level with the player slides left.
                if (Boss.instance.bossFase >= 3)
                {
                    targetX = 0;
                    if (transform.position.x >= CharManager.instance.transform.position.x)
                    {
                        targetX = transform.position.x - 3.4f;
                        if (targetX < topLeft.position.x)
                        {
                            targetX = topLeft.position.x;
                        }
                        transform.DOMove(new Vector2(targetX, topRight.position.y), 0.6f);
                        impactLaser.transform.DOMove(new Vector2(targetX, impactLaser.transform.position.y), 0.6f);
                    }
                    else
                    {
                        targetX = transform.position.x + 3.4f;
                        if (targetX > topRight.position.x)
                        {
                            targetX = topRight.position.x;
                        }
                        transform.DOMove(new Vector2(targetX, topRight.position.y), 0.6f);
                        impactLaser.transform.DOMove(new Vector2(targetX, impactLaser.transform.position.y), 0.6f);
                    }
                }

                MainCamera.instance.CamShakePreset(false, "Explosion");
                InputGameManager.instance.VibrateGamepad(0.8f, 0.81f);
                yield return new WaitForSeconds(0.2f);
                impactLaser.SetActive(false);
                impactLaser.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                impactLaser.SetActive(false);
                impactLaser.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                impactLaser.SetActive(false);
                impactLaser.SetActive(true);
                yield return new WaitForSeconds(0.2f);
                impactLaser.SetActive(false);
                chargeLaser.SetActive(false);
            }
        }
        // After the last shot the boss returns to topCenter in the snake phases and to botcenter
        // otherwise.
        if (Boss.instance.bossFase == 2 || Boss.instance.bossFase == 4)
        {
            transform.DOMove(new Vector2(topCenter.position.x, topCenter.position.y), 1f);
        }
        else
        {
            transform.DOMove(botcenter.position, 1f);
        }
    }

    /// <summary>
    /// Feather storm in three stages: 20 feathers burst outward off screen, then rain into position
    /// above the arena, then dive in pairs. Both arrFeather and arrPosFeather must hold at least 20
    /// entries.
    /// </summary>
    public IEnumerator AttackWing()
    {
        wingLeft.Play("WingAttack");
        wingRight.Play("WingAttack");
        yield return new WaitForSeconds(0.6f);
        float rotateFace = 0;
        float positionX = 0;
        float positionY = 0;
        MainCamera.instance.CamShakePreset(false, "Explosion");
        InputGameManager.instance.VibrateGamepad(0.3f, 0.81f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("belial feather"));
        for (int i = 0; i < 20; i++)
        {
            arrFeather[i].GetComponent<OverlapHitChar>().explode = false;
            // Scale snaps to 0.8 at once and grows to 0.9 over 1 s after a 1 s delay. The explode
            // flag is reset for reuse.
            arrFeather[i].gameObject.transform.DOScale(0.8f, 0);
            arrFeather[i].gameObject.transform.DOScale(0.9f, 1f).SetDelay(1f);
            // Feathers 0 to 9 fly 30 units left and feathers 10 to 19 fly 30 units right, each
            // rising a random 0 to 100, over 2 s.
            if (i < 10)
            {
                arrFeather[i].gameObject.transform.position = arrPosFeather[i].transform.position;
                positionX = arrFeather[i].gameObject.transform.position.x - 30f;
                positionY = Random.Range(arrFeather[i].gameObject.transform.position.y, arrFeather[i].gameObject.transform.position.y + 100);
                // Rotates each feather to its travel direction with Atan2 converted to degrees.
                // For example, a move of (-30, +30) gives 135.
                rotateFace = Mathf.Atan2(positionY - arrFeather[i].gameObject.transform.position.y, positionX - arrFeather[i].gameObject.transform.position.x) * 180f / Mathf.PI;
                arrFeather[i].gameObject.transform.DOLocalRotate(new Vector3(0, 0, rotateFace), 0, RotateMode.Fast);
                arrFeather[i].gameObject.transform.DOMove(new Vector2(positionX, positionY), 2);
            }
            else
            {
                arrFeather[i].gameObject.transform.position = arrPosFeather[i].transform.position;
                positionX = arrFeather[i].gameObject.transform.position.x + 30f;
                positionY = Random.Range(arrFeather[i].gameObject.transform.position.y, arrFeather[i].gameObject.transform.position.y + 100);
                rotateFace = Mathf.Atan2(positionY - arrFeather[i].gameObject.transform.position.y, positionX - arrFeather[i].gameObject.transform.position.x) * 180f / Mathf.PI;
                arrFeather[i].gameObject.transform.DOLocalRotate(new Vector3(0, 0, rotateFace), 0, RotateMode.Fast);
                arrFeather[i].gameObject.transform.DOMove(new Vector2(positionX, positionY), 2);
            }
            // Colliders stay off during the burst and the drop, so only the final dive can hit.
            arrFeather[i].gameObject.GetComponent<BoxCollider2D>().enabled = false;
            arrFeather[i].gameObject.SetActive(true);
            arrFeather[i].Play("Feather");
        }
        yield return new WaitForSeconds(2);
        for (int i = 0; i < 20; i++)
        {
            float posX = 0;
            if (i < 10)
            {
                // Left-group feathers take x from topLeft.x - 3 to topCenter.x and the right group
                // from topCenter.x to topRight.x + 3. Each drops from 15 above a random y in the
                // box to that y over 1 s, pointing down (-90).
                posX = Random.Range(topLeft.position.x - 3f, topCenter.position.x);
            }
            else
            {
                posX = Random.Range(topCenter.position.x, topRight.position.x + 3f);
            }
            float posY = Random.Range(pointBotRight.position.y, pointTopLeft.position.y);
            arrFeather[i].Play("Feather");
            arrFeather[i].gameObject.transform.position = new Vector2(posX, posY + 15f);
            arrFeather[i].gameObject.transform.DOLocalRotate(new Vector3(0, 0, -90), 0, RotateMode.Fast);
            arrFeather[i].gameObject.transform.DOMove(new Vector2(posX, posY), 1f);
            arrFeather[i].gameObject.GetComponent<BoxCollider2D>().enabled = false;
            arrFeather[i].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1);
        // Each step pairs feather i with 19 - i, one from each group, so the dives run from the
        // outer ends inward. A feather gets its collider and falls 40 units linearly over 1 s.
        // Each pair takes 0.3 s, so all ten take about 3 s.
        for (int i = 0; i < 10; i++)
        {
            arrFeather[i].Play("FeatherReady");
            yield return new WaitForSeconds(0.1f);
            arrFeather[19 - i].Play("FeatherReady");
            yield return new WaitForSeconds(0.05f);
            arrFeather[i].Play("FeatherAttack");
            arrFeather[i].GetComponent<BoxCollider2D>().enabled = true;
            arrFeather[i].gameObject.transform.DOMoveY(arrFeather[i].gameObject.transform.position.y - 40, 1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.1f);
            arrFeather[19 - i].GetComponent<BoxCollider2D>().enabled = true;
            arrFeather[19 - i].Play("FeatherAttack");
            arrFeather[19 - i].gameObject.transform.DOMoveY(arrFeather[19 - i].gameObject.transform.position.y - 40, 1f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void CheckSpawnEnemy()
    {
        // Portals open only while the boss is alive and the SpawnWaveEnemy window runs. One opens
        // each time SpawningEnemy ends.
        if (myEnemy.hp > 0)
        {
            if (myEnemy.duration.IsRunning("SpawnWaveEnemy"))
            {
                if (myEnemy.duration.OnEnded("SpawningEnemy"))
                {
                    //spawn enemy
                    if (LevelManager.instance.arrEnemy.Count <= 4)
                    {
                        // Picks a portal 0 to 3, avoiding the last one by stepping to the next and
                        // wrapping 3 to 0. For example, with lastPortal 3 and a roll of 3, the
                        // pick becomes 0.
                        int tempRand = Random.Range(0, 4);
                        if (tempRand == Boss.instance.lastPortal)
                        {
                            tempRand++;
                            if (tempRand > 3)
                            {
                                tempRand = 0;
                            }
                        }
                        int index = 0;
                        // Walks the portal collection to the chosen index, starts its spawn and
                        // records it as lastPortal.
                        foreach (GameObject p in Boss.instance.portal)
                        {
                            if (index == tempRand)
                            {
                                spawning = StartCoroutine(SpawnEnemy(p));
                                Boss.instance.lastPortal = index;
                            }
                            index++;
                        }
                    }
                    myEnemy.duration.AddDuration("SpawningEnemy", 6);
                }
            }
            // When the wave window ends, the last portal's tweens and spawn coroutine are stopped
            // and that portal is hidden.
            if (myEnemy.duration.OnEnded("SpawnWaveEnemy"))
            {
                Boss.instance.portal[Boss.instance.lastPortal].transform.DOKill();
                StopCoroutine(spawning);
                Boss.instance.portal[Boss.instance.lastPortal].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Opens a portal, spawns one flying enemy from it, then closes it. The whole run takes about
    /// 1.5 s.
    /// </summary>
    public IEnumerator SpawnEnemy(GameObject spawner)
    {
        spawner.SetActive(true);
        // The portal scale snaps to 0 and pops to 1 over 0.2 s.
        spawner.transform.DOScale(0f, 0f);
        spawner.transform.DOScale(1f, 0.2f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalShowed"));
        yield return new WaitForSeconds(1f);
        // The enemy list for the current world and stage is a comma-separated string. One entry is
        // chosen at random and appended to "Enemies/Enemy" to pick the prefab.
        var movementString = LevelManager.instance.enemiesFlyWorld[GameManager.instance.world, GameManager.instance.stage].Split(',');
        var tempRand = Random.Range(0, movementString.Length);
        GameObject newEnemy;
        // While powerUpShowed is false and noArtifact is false, the power-up enemy spawns and sets
        // the flag, so only one appears until the phase 5 transition clears it. With noArtifact
        // true the flag stays false and a normal enemy spawns.
        if (!Boss.instance.powerUpShowed)
        {
            if (RelicManager.instance.noArtifact)
            {
                newEnemy = Instantiate(Resources.Load("Enemies/Enemy" + movementString[tempRand]), new Vector2(spawner.transform.position.x, spawner.transform.position.y), new Quaternion(), LevelManager.instance.parentEnemies) as GameObject;
            }
            else
            {
                newEnemy = Instantiate(Resources.Load("Enemies/EnemyPU"), new Vector2(spawner.transform.position.x, spawner.transform.position.y), new Quaternion(), LevelManager.instance.parentEnemies) as GameObject;
                Boss.instance.powerUpShowed = true;
            }
        }
        else
        {
            newEnemy = Instantiate(Resources.Load("Enemies/Enemy" + movementString[tempRand]), new Vector2(spawner.transform.position.x, spawner.transform.position.y), new Quaternion(), LevelManager.instance.parentEnemies) as GameObject;
        }
        newEnemy.GetComponent<Enemy>().myRender.sortingOrder = 10;
        // Registering in arrEnemy is what CheckSpawnEnemy counts against its cap of four.
        LevelManager.instance.arrEnemy.Add(newEnemy.GetComponent<Enemy>());

        // The color effect, when present, is on while the enemy emerges and is switched off 0.3 s
        // later.
        if (newEnemy.GetComponent<_2dxFX_ColorRGB>() != null)
        {
            newEnemy.GetComponent<_2dxFX_ColorRGB>().enabled = true;
        }

        // Zeroes all four soul-spawn fields on the spawned enemy.
        newEnemy.GetComponent<Enemy>().spawnBigSoul = 0;
        newEnemy.GetComponent<Enemy>().spawnMiniSoul = 0;
        newEnemy.GetComponent<Enemy>().newSpawnBigSoul = 0;
        newEnemy.GetComponent<Enemy>().newSpawnMiniSoul = 0;

        LevelManager.instance.portalEnemyPart.SetActive(true);
        LevelManager.instance.portalEnemyPart.transform.position = spawner.transform.position;
        yield return new WaitForSeconds(0.3f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalReleased"));
        // The enemy may be destroyed during the 0.3 s wait. Unity's overloaded null check then
        // reports it as null, so the check skips it.
        if (newEnemy != null)
        {
            if (newEnemy.GetComponent<_2dxFX_ColorRGB>() != null)
            {
                newEnemy.GetComponent<_2dxFX_ColorRGB>().enabled = false;
            }
        }
        // The portal shrinks over 0.2 s and is deactivated once that time has passed.
        spawner.transform.DOScale(0f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        spawner.SetActive(false);
    }
}
