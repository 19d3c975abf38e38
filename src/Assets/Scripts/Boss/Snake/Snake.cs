/*
 * Runs one head of a snake boss: it draws attacks at random from a bag of digit characters, runs
 * each as a coroutine, and uses the Enemy's "AttackFase" timer to decide when to draw the next
 * one. FixedUpdate drives everything. It handles death once, handles a single stagger when health
 * first reaches half, and otherwise draws a new attack whenever the timer ends. The `evade` and
 * `dead` flags stop attacks during the stagger and after death. The stored coroutine handles let
 * FixedUpdate cancel whichever attack is running. Attacks read shared positions from
 * Boss4.instance.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using InControl;

public class Snake : MonoBehaviour {
    public Enemy myEnemy;
    /// <summary>
    /// Pool of minion enemies reused by SpawnLocus and FinishFly; both index entries 0 to 11, so
    /// the list needs at least 12 entries.
    /// </summary>
    public List<Enemy> arrLocus = new List<Enemy>();
    public Animator myAnimator;
    public bool isAttacking;
    public GameObject slash;
    public int attackType = 0;
    /// <summary>
    /// Read by InitFase when the bag is refilled: 1 adds attack 2 or 3, any other value adds 4 or
    /// 5.
    /// </summary>
    public int fase = 1;
    /// <summary>
    /// Chooses this head's HP UI, its side-specific attack (2/4 for left, 3/5 for right) and the
    /// base angle of SpawnMiniBullet.
    /// </summary>
    public bool isLeft;

    /// <summary>
    /// Stagger state: 0 before half health, 1 while staggered (no new attacks), 2 after BackToIdle,
    /// which keeps the stagger from running again.
    /// </summary>
    public int evade = 0;

    /// <summary>
    /// Bag of attack ids, one digit per character; PickAttackType removes each drawn id, so every
    /// id in the bag runs once before a refill.
    /// </summary>
    public string listAttackPhase;


    /// <summary>
    /// Each handle stores the last coroutine started for that attack so FixedUpdate can stop it on
    /// death or stagger.
    /// </summary>
    public IEnumerator attackSide;

    public IEnumerator attackShoot1;
    public IEnumerator attackShoot2;
    public IEnumerator attackShoot3;
    public IEnumerator attackShoot4;
    public IEnumerator attackShoot5;

    
    
    /// <summary>
    /// Spawn point for bullets, toxic balls and summoned minions.
    /// </summary>
    public Transform pointShoot;
    public GameObject fire1;
    public GameObject fire2;
    public GameObject fire3;

 


    public GameObject charge2;
    public GameObject charge3;
    public GameObject bulletSnake2;
    public GameObject bulletSnake3;
    public GameObject bulletChildSnake1;
    public GameObject bulletChildSnake2;

    

    /// <summary>
    /// Captured in Start; the dying head glides back here.
    /// </summary>
    public Vector2 initPos;

    public GameObject toxicBall1;
    public GameObject toxicBall2;

    /// <summary>
    /// Set in the death branch so that branch runs only once and no further attacks are drawn.
    /// </summary>
    public bool dead;

    void Start() {
        // Cached before any movement so the death tween can return the head to its starting place.
        initPos = transform.position;
        myEnemy = GetComponent<Enemy>();
        InitFase();
        // The left head feeds the second boss HP bar and text, the right head the third.
        if (isLeft)
        {
            myEnemy.txtHp = UIManager.instance.txtHpBoss2;
            myEnemy.barHp = UIManager.instance.barHpBoss2;
        }
        else
        {
            myEnemy.txtHp = UIManager.instance.txtHpBoss3;
            myEnemy.barHp = UIManager.instance.barHpBoss3;
        }
    }

    void InitFase()
    {
        // Example: fase 1 on the left head gives "012", fase 2 on the right head gives "015".
        listAttackPhase = "0";
        listAttackPhase += "1"; 
        if(fase == 1)
        {
            if (isLeft)
            {
                listAttackPhase += "2";
            } else
            {
                listAttackPhase += "3";
            }
        } else
        {
            if (isLeft)
            {
                listAttackPhase += "4";
            }
            else
            {
                listAttackPhase += "5";
            }
            
        }
    }

    void PickAttackType()
    {

        // An emptied bag is refilled, so the draw below always has at least one character.
        if (listAttackPhase.Length <= 0)
        {
            InitFase();
        }

        // The integer overload excludes its maximum, so the index is always within the string.
        var tempRand = Random.Range(0, listAttackPhase.Length);

        // Example: bag "012" and tempRand 1 give attackType 1 and leave "02".
        attackType = int.Parse(listAttackPhase.Substring(tempRand, 1));
        listAttackPhase = listAttackPhase.Remove(tempRand, 1);


        if (attackType == 0)
        {
            attackSide = AttackSide();
            StartCoroutine(attackSide);

            // Integer overload: this attack's window is 5 or 6 seconds, while the others use float
            // ranges.
            myEnemy.duration.AddDuration("AttackFase", Random.Range(5, 7));

        } else if (attackType == 1)
        {
            attackShoot1 = AttackShoot1();
            StartCoroutine(attackShoot1);
            myEnemy.duration.AddDuration("AttackFase", Random.Range(4.5f, 6));

        }
        else if (attackType == 2)
        {
            attackShoot2 = AttackShoot2();
            StartCoroutine(attackShoot2);
            myEnemy.duration.AddDuration("AttackFase", Random.Range(4.5f, 6));
        }
        else if (attackType == 3)
        {
            attackShoot3 = AttackShoot3();
            StartCoroutine(attackShoot3);
            myEnemy.duration.AddDuration("AttackFase", Random.Range(6f, 7f));



        }
        else if (attackType == 4)
        {
            attackShoot4 = AttackShoot4();
            StartCoroutine(attackShoot4);

            myEnemy.duration.AddDuration("AttackFase", Random.Range(4.5f, 6));



        }
        else if (attackType == 5)
        {
            attackShoot5 = AttackShoot5();
            StartCoroutine(attackShoot5);

            myEnemy.duration.AddDuration("AttackFase", Random.Range(6.5f  , 7));



        }

    }

    private void FixedUpdate() {

        // The `dead` check makes this run once; every attack coroutine is stopped so none keeps
        // firing after death.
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
            if (attackSide != null)
            {
                StopCoroutine(attackSide);
            }

            myEnemy.duration.StopDuration("AttackFase");
            myAnimator.Play("dead");
            // Slow 15-second glide back to initPos while the death animation plays.
            myAnimator.gameObject.transform.DOMove(initPos, 15);
            // Sets fase to 2 for InitFase's next refill.
            fase = 2;
            StartCoroutine(ShowExplosion());
            // Since hp <= 0 also satisfies the half-health test below, the stagger block can run
            // in this same frame if evade is still 0.
            dead = true;

            charge2.SetActive(false);
            charge3.SetActive(false);

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_dead"));
        }


        // One-time stagger: evade goes from 0 to 1 here and later to 2, so this block cannot
        // repeat.
        if (myEnemy.hp <= myEnemy.fullHp / 2 && evade == 0)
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
            if (attackSide != null)
            {
                StopCoroutine(attackSide);
            }

            myEnemy.duration.StopDuration("AttackFase");
            myAnimator.Play("damage");

            charge2.SetActive(false);
            charge3.SetActive(false);

            evade = 1;
            // Lifts the head back to the shared resting height, undoing a side attack's dip.
            myAnimator.gameObject.transform.DOMoveY(Boss4.instance.posSnake[0].position.y, 1);


            // Leaves the head open to hellbreak and rolling claw for the whole stagger.
            myEnemy.canHellbreak = true;
            myEnemy.canRollingClaw = true;

            myEnemy.hellbreakable = true;
            myEnemy.rollingClawable = true;

            StartCoroutine(BackToIdle());

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_dead"));
            // Returning skips the attack check below for this frame.
            return;
        }

        // No draws while staggered (evade 1); after BackToIdle, the 3-second timer it sets
        // restarts the cycle.
        if(myEnemy.duration.OnEnded("AttackFase") && ! dead && evade != 1)
        {
            PickAttackType();
            
        }




    }


    IEnumerator BackToIdle()
    {
        // Waits 5 seconds while both heads are alive, or 1 second once either has no health left.
        if(Boss4.instance.arrHeadSnake[1].myEnemy.hp > 0 && Boss4.instance.arrHeadSnake[0].myEnemy.hp > 0)
        {
            yield return new WaitForSeconds(5f);
        } else
        {
            yield return new WaitForSeconds(1);
        }

        

        myAnimator.Play("damage_light");
        // Setting 2 ends the stagger for good and allows the attack check in FixedUpdate again.
        evade = 2;



        // The first attack after the stagger is drawn 3 seconds later.
        myEnemy.duration.AddDuration("AttackFase", 3);
    }


    #region Attack_1
    IEnumerator AttackSide()
    {

        // Dips 5.3 units below the resting height over 1 second while the charge animation plays.
        myAnimator.gameObject.transform.DOMoveY(Boss4.instance.posSnake[0].position.y -5.3f, 1);

        myAnimator.Play("atk_side_charge");

        InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);

        yield return new WaitForSeconds(2f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_bite"));
        myAnimator.gameObject.transform.DOMoveY(Boss4.instance.posSnake[0].position.y, 1);
        yield return new WaitForSeconds(1);


        // SnakeBody.EnableBiteCollision clears these same four flags; they are set again here,
        // after the head has risen.
        myEnemy.canHellbreak = true;
        myEnemy.canRollingClaw = true;

        myEnemy.hellbreakable = true;
        myEnemy.rollingClawable = true;
    }


    IEnumerator ShowExplosion()
    {
        // Four bursts 0.2 seconds apart, about 0.8 seconds in all.
        for (int i = 0; i < 4; i++)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("door"));
            // Each burst lands within 1 unit of the head on each axis.
            DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, new Vector3(this.transform.position.x + UnityEngine.Random.Range(-1f, 1f), this.transform.position.y + UnityEngine.Random.Range(-1f, 1f), 0), this.transform.rotation, CharManager.instance.transform.localScale);


            LevelManager.instance.whiteFlashGame.enabled = true;
            // A faint white flash at alpha 0.03 that fades to 0 over 0.5 seconds.
            LevelManager.instance.whiteFlashGame.color = new Color(1, 1, 1, 0.03f);
            LevelManager.instance.whiteFlashGame.DOFade(0, 0.5f).SetAutoKill(true);
            MainCamera.instance.CamShakePreset(false, "MiniExplode");

            InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);
            yield return new WaitForSeconds(0.2f);
        }
    }
    #endregion

    #region Attack_2
    IEnumerator AttackShoot1()
    {


        myAnimator.Play("shoot");

        yield return new WaitForSeconds(0.2f);

        fire2.SetActive(true);
        // First volley 0.2 seconds in; the second follows at about 1.6 seconds.
        SpawnMiniBullet();

        yield return new WaitForSeconds(1.2f);

        fire2.SetActive(true);
        myAnimator.Play("shoot");
        yield return new WaitForSeconds(0.2f);
        SpawnMiniBullet();

    }
    #endregion

    #region Attack_3
    IEnumerator AttackShoot2()
    {
        myAnimator.Play("shoot");

        yield return new WaitForSeconds(0.2f);

        fire1.SetActive(true);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_summonMinion"));
        
        // Summons up to three minions from the pool.
        SpawnLocus();
    }


    void SpawnLocus()
    {
        int count = 0;
        // Scans the first 12 pool entries and activates at most three inactive ones; when all are
        // active, nothing spawns.
        for (int i = 0; i < 12; i++)
        {
            if (!arrLocus[i].gameObject.activeSelf && count < 3)
            {
                arrLocus[i].gameObject.SetActive(true);
                arrLocus[i].animator.Play("Spawn");

                // spreadOut marks a minion still in its fly-out tween; FinishFly looks for this
                // flag.
                arrLocus[i].GetComponent<EnemyFlyMove1>().spreadOut = true;
                arrLocus[i].transform.position = pointShoot.position;

                // Flies 5 to 19 units toward positive x, with y offsets of -1, 0 and +1 for the
                // first, second and third minion, over 0.6 to 1.5 seconds.
                arrLocus[i].transform.DOMove(new Vector2(arrLocus[i].transform.position.x + Random.Range(5, 20), arrLocus[i].transform.position.y + (count - 1)), Random.Range(0.6f, 1.5f)).OnComplete(FinishFly);



                // Resets the pooled enemy's timers, soul counters, physics, pause, hit and tint
                // state so a reused minion starts fresh.
                arrLocus[i].duration.SetPauseAll();
                arrLocus[i].duration.AddDuration("DelayHellbreak", 1);
                arrLocus[i].duration.AddDuration("DelayCannotGetHit", 1);

                arrLocus[i].newSpawnMiniSoul = 0;
                arrLocus[i].newSpawnBigSoul = 0;

                arrLocus[i].myRigidbody.constraints = RigidbodyConstraints2D.None;

                arrLocus[i].GetComponent<Locus>().objDamaging.SetActive(false);

                arrLocus[i].stopMove = false;
                arrLocus[i].objectPaused = false;

                arrLocus[i].isHitStop = false;
                arrLocus[i].isGetHit = false;

                if (arrLocus[i].myRender != null)
                {
                    arrLocus[i].myRender.color = new Color(1, 1, 1);
                }
                if (arrLocus[i].animator != null)
                {
                    arrLocus[i].animator.speed = 1;
                }
                arrLocus[i].GetComponent<BoxCollider2D>().enabled = true;


                arrLocus[i].canHellbreak = true;
                arrLocus[i].hellbreakable = true;
                arrLocus[i].canRollingClaw = true;
                arrLocus[i].rollingClawable = true;
                // Only minions actually activated count toward the limit of three.
                count++;
            }
        }
    }


    void FinishFly()
    {
        for (int i = 0; i < 12; i++)
        {
            // Each finished tween calls this, but it settles every entry still flagged, so the
            // first call can settle minions that are still flying; later calls find no flag set.
            if (arrLocus[i].GetComponent<EnemyFlyMove1>().spreadOut)
            {

                arrLocus[i].transform.eulerAngles = new Vector3(0, 0, 0);
                arrLocus[i].GetComponent<EnemyFlyMove1>().spreadOut = false;

                arrLocus[i].animator.Play("Idle");

                arrLocus[i].isMoving = true;
                arrLocus[i].duration.AddDuration("RunningMoving", 0.5f);
                // The minion becomes ready to attack 3 or 4 seconds after landing (integer range).
                arrLocus[i].duration.AddDuration("AtttackReady", Random.Range(3, 5));
            }
        }
    }
    
    #endregion

    #region Attack_4

    IEnumerator AttackShoot3()
    {

        charge2.SetActive(true);
        myAnimator.Play("idle_ready");

        // Two seconds of charging before the shot.
        yield return new WaitForSeconds(2);

        MainCamera.instance.CamShakePreset(false, "DeadShake");
        InputGameManager.instance.VibrateGamepad(0.3f, 0.71f, 0, 0, 0);

        myAnimator.Play("shoot");
        yield return new WaitForSeconds(0.2f);
        charge2.SetActive(false);
        fire3.SetActive(true);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_shoot"));



        // Killing old tweens first keeps a previous flight and its FinishBullet2 callback from
        // acting on the reset bullet.
        bulletSnake2.transform.DOKill();
        bulletSnake2.SetActive(true);
        bulletSnake2.transform.position = pointShoot.position;
        // Travels 70 units toward negative x over 15 seconds, then FinishBullet2 hides it.
        bulletSnake2.transform.DOMoveX(bulletSnake2.transform.position.x - 70, 15).OnComplete(FinishBullet2);


        bulletChildSnake1.transform.DOKill();
        bulletChildSnake2.transform.DOKill();

        bulletChildSnake1.transform.localPosition = new Vector2(0, 0);
        bulletChildSnake2.transform.localPosition = new Vector2(0, 0);

        // The two children swing 6 units up and down in opposite directions, 0.5 seconds per leg,
        // with no end; they are killed and recentred on the next shot.
        bulletChildSnake1.transform.DOLocalMoveY(6, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        bulletChildSnake2.transform.DOLocalMoveY(-6, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("boss1_bigBullet"));
    }


    IEnumerator AttackShoot4()
    {
        myAnimator.Play("atk_up_charge");

        yield return new WaitForSeconds(1.5f);


        myAnimator.Play("atk_up_shoot2");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_shoot"));

        MainCamera.instance.CamShakePreset(false, "DeadShake");
        InputGameManager.instance.VibrateGamepad(0.3f, 0.71f, 0, 0, 0);

        yield return new WaitForSeconds(0.1f);

        // Velocity is zeroed before activation, then set to the launch value below.
        toxicBall1.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        toxicBall1.SetActive(true);

        // Launches up and toward positive x: x speed 3 to 5.7 and y speed 15, with 15 damage.
        toxicBall1.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(3, 5.7f), 15);
        toxicBall1.GetComponent<ToxicBall>().damage = 15;
        toxicBall1.transform.position = pointShoot.position;
        yield return new WaitForSeconds(0.4f);

        myAnimator.Play("atk_up_shoot");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_shoot"));

        MainCamera.instance.CamShakePreset(false, "DeadShake");
        InputGameManager.instance.VibrateGamepad(0.3f, 0.71f, 0, 0, 0);

        yield return new WaitForSeconds(0.1f);

        toxicBall2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        toxicBall2.SetActive(true);

        toxicBall2.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(3, 5.7f), 15);
        toxicBall2.GetComponent<ToxicBall>().damage = 15;
        toxicBall2.transform.position = pointShoot.position;
        yield return new WaitForSeconds(0.4f);

        myAnimator.Play("appear_to_idle");
    }


    IEnumerator AttackShoot5()
    {
        charge3.SetActive(true);

        myAnimator.Play("idle_ready");

        yield return new WaitForSeconds(2f);

        myAnimator.Play("shoot");

        MainCamera.instance.CamShakePreset(false, "DeadShake");
        InputGameManager.instance.VibrateGamepad(0.3f, 0.71f, 0, 0, 0);

        yield return new WaitForSeconds(0.2f);

        charge3.SetActive(false);
        fire2.SetActive(true);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("snake_shoot"));
        MainCamera.instance.CamShakePreset(false, "DeadShake");
        InputGameManager.instance.VibrateGamepad(0.3f, 0.71f, 0, 0, 0);


        bulletSnake3.transform.DOKill();
        bulletSnake3.SetActive(true);
        bulletSnake3.transform.position = pointShoot.position;

        // The bullet is removed after 6 seconds.
        bulletSnake3.GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 6f);
        bulletSnake3.GetComponent<BulletBehavior>().speed = 0.5f;
        bulletSnake3.GetComponent<BulletBehavior>().chasingPlayer = false;
        // Degrees and radians are both set to 180 degrees (pi), pointing toward negative x.
        bulletSnake3.GetComponent<BulletBehavior>().angleMoveDeg = 180;
        bulletSnake3.GetComponent<BulletBehavior>().angleMoveRad = Mathf.PI;

        // Slows in steps from 0.5 to 0.05 over about 0.3 seconds, then switches to chasing the
        // player.
        yield return new WaitForSeconds(0.2f);
        bulletSnake3.GetComponent<BulletBehavior>().speed = 0.2f;
        yield return new WaitForSeconds(0.05f);
        bulletSnake3.GetComponent<BulletBehavior>().speed = 0.1f;
        yield return new WaitForSeconds(0.05f);
        bulletSnake3.GetComponent<BulletBehavior>().speed = 0.05f;
        bulletSnake3.GetComponent<BulletBehavior>().chasingPlayer = true;
    }

    void FinishBullet2()
    {
        // Completion callback of the bullet's flight tween in AttackShoot3.
        bulletSnake2.SetActive(false);
    }
    #endregion

    


    

    #region spawn

    void SpawnMiniBullet()
    {
        // A volley queued before death fires nothing once hp has dropped to 0.
        if (myEnemy.hp > 0)
        {
            MainCamera.instance.CamShakePreset(false, "MiniExplode");
            InputGameManager.instance.VibrateGamepad(0.3f, 0.51f, 0, 0, 0);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
            fire2.SetActive(true);
            // Seven bullets in a fan from -45 to +45 degrees around the base angle, 15 degrees
            // apart.
            for (int i = -3; i <= 3; i++)
            {
                var tempRotZ = 0f;
                if (isLeft)
                {
                    tempRotZ = 0;
                }
                else
                {
                    tempRotZ = 180;
                }
                GameObject bullet = null;

                // Integer jitter from -8 to 7 degrees; example: right head, i = 2, jitter 3 gives
                // 180 + 30 + 3 = 213 degrees.
                tempRotZ += i * 15 + Random.Range(-8, 8);
                // Converts to radians for the pool, for example 213 degrees becomes about 3.72.
                tempRotZ = (tempRotZ) / 180 * Mathf.PI;
                bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(pointShoot.position.x, pointShoot.position.y, pointShoot.position.z), tempRotZ);


                bullet.GetComponent<BulletBehavior>().damage = 15;
                if (bullet.GetComponent<BulletBehavior>().duration != null)
                {
                    bullet.GetComponent<BulletBehavior>().duration.AddDuration("DestroyBullet", 7.0f);
                }
            }
        }
    }

    #endregion
}
