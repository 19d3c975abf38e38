/*
 * Runs a mini-boss arena: once the player has stayed in this trigger long enough, existing enemies
 * are killed, the player is frozen and made invincible, and a letterboxed intro shows the boss
 * name. Awake settles the mini-boss type and whether one or two bosses appear. Update then spawns
 * through portals on a named timer, first the boss or bosses and afterwards ordinary flying
 * enemies, each spawn running as a SpawnEnemy coroutine. A boss spawn marks bossShowed once the
 * boss count is reached and then ends the intro, restoring control, camera and vulnerability.
 * Spawning pauses while the enemy parent holds more than four children and stops after maxEnemy
 * rounds, and in challenges the gates reopen once the wave timer stops and no enemies remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using FMODUnity;
using DG.Tweening;

public class BoxMiniBossScene : MonoBehaviour
{

    public GameObject gateBattle1;
    public GameObject gateBattle2;
    /// <summary>
    /// Bottom gate, shown when the encounter starts.
    /// </summary>
    public GameObject gateBattleBot;
    public GameObject platform1;
    public GameObject platform2;
    public GameObject posBattle;
    /// <summary>
    /// Spawn portals; boss spawns use indices 0, 2 and 3, so at least four are needed.
    /// </summary>
    public List<GameObject> arrPortal;
    public bool isActive;
    public int lastPortal;
    /// <summary>
    /// Spawn rounds started by Update; spawning stops when this reaches maxEnemy, and a two-boss
    /// round counts once.
    /// </summary>
    public int ctrEnemy;

    /// <summary>
    /// Set by SpawnEnemy once ctrMiniBoss reaches totMiniBoss; until then Update spawns bosses,
    /// afterwards ordinary enemies.
    /// </summary>
    public bool bossShowed;
    /// <summary>
    /// Bosses spawned so far; also the index given to each boss and used to pick its HP bar.
    /// </summary>
    public int ctrMiniBoss;

    public int maxEnemy = 12;
    public int limitEnemy = 3;
    public int totMiniBoss = 1;
    public int ctrScene;

    public float durSpawn = 3.5f;
    public float durEnd = 30f;

    /// <summary>
    /// Inspector override for the mini-boss type; -1 means none, and in challenges an unset value
    /// is replaced by a random roll.
    /// </summary>
    public int bossType = -1;

    /// <summary>
    /// Holds the last started spawn coroutine; a round that starts two leaves only the second here.
    /// </summary>
    public IEnumerator courSpawnEnemy;

    void Awake()
    {
        // Outside challenges (or in quest mode) LevelManager.tipeMiniBoss takes the inspector
        // bossType, or GameManager's minibossType when bossType is -1.
        if (!GlobalCfg.instance.isChallenge || ChallengeCfg.instance.questMode == true)
        {
            if (bossType == -1)
            {
                LevelManager.instance.tipeMiniBoss = GameManager.instance.minibossType;
            }
            else
            {
                LevelManager.instance.tipeMiniBoss = bossType;
            }

            // World 2 with type 2 is the case that brings in two bosses.
            if (GameManager.instance.world == 2 && LevelManager.instance.tipeMiniBoss == 2)
            {
                totMiniBoss = 2;
            }
        }
        else
        {
            if (bossType == -1)
            {
                // Random.Range's int upper bound is exclusive, so the roll is 1 or 2.
                bossType = UnityEngine.Random.Range(1, 3);
            }

            if (GameManager.instance.world == 2 && bossType == 2)
            {
                totMiniBoss = 2;
            }
        }

        // With showOnlyLevelMiniBoss set, stagePath becomes "M", miniBossStage takes the current
        // stage and both type fields are forced to showOnlyMiniBossType; totMiniBoss has already
        // been decided at this point.
        if (GlobalCfg.instance.showOnlyLevelMiniBoss)
        {
            GameManager.instance.stagePath = "M";
            GameManager.instance.miniBossStage = GameManager.instance.stage;

            GameManager.instance.minibossType = GlobalCfg.instance.showOnlyMiniBossType;
            LevelManager.instance.tipeMiniBoss = GlobalCfg.instance.showOnlyMiniBossType;
        }
    }

    void Update()
    {
        if (isActive)
        {
            // Spawns only below maxEnemy rounds, while the enemy parent has at most 4 children,
            // and once the spawn timer has ended.
            if (ctrEnemy < maxEnemy &&
                LevelManager.instance.parentEnemies.childCount <= 4 &&
                InGameManager.instance.duration.OnEnded("Battle2SpawnEnemy"))
            {
                // Same non-repeating portal pick as the battle box; it matters only for ordinary
                // spawns, since boss spawns use fixed portals.
                int n = UnityEngine.Random.Range(0, arrPortal.Count);
                if (n == lastPortal)
                {
                    n++;
                    if (n >= arrPortal.Count)
                    {
                        n = 0;
                    }
                }

                if (bossShowed == false)
                {
                    // A single boss comes from portal 3 and the next round waits durSpawn*2, 7
                    // seconds with the default 3.5, longer than the 1.5 seconds SpawnEnemy needs
                    // to set bossShowed, so the boss is not spawned twice.
                    if (totMiniBoss == 1)
                    {
                        if (GlobalCfg.instance.isChallenge == true && ChallengeCfg.instance.questMode == false)
                        {
                            courSpawnEnemy = SpawnEnemy(arrPortal[3], bossType);
                            StartCoroutine(courSpawnEnemy);
                        }
                        else
                        {
                            if (GameManager.instance.world == 2)
                            {
                                // In world 2, type 3 loads the MiniBoss2-4 prefab.
                                if (LevelManager.instance.tipeMiniBoss == 3 || bossType == 3)
                                {
                                    courSpawnEnemy = SpawnEnemy(arrPortal[3], 4);
                                }                                else
                                {
                                    courSpawnEnemy = SpawnEnemy(arrPortal[3], LevelManager.instance.tipeMiniBoss);
                                }

                            }
                            else
                            {
                                courSpawnEnemy = SpawnEnemy(arrPortal[3], LevelManager.instance.tipeMiniBoss);
                            }

                            StartCoroutine(courSpawnEnemy);
                        }

                        InGameManager.instance.duration.AddDuration("Battle2SpawnEnemy", durSpawn * 2f);
                    }
                    else
                    {
                        // Two bosses come from portals 0 and 2: types 2 and 3 in world 2 with type
                        // 2, otherwise types 1 and 2. The durSpawn wait (3.5 seconds by default)
                        // still exceeds the 1.5 seconds before bossShowed is set.
                        if (GameManager.instance.world == 2)
                        {
                            if (LevelManager.instance.tipeMiniBoss == 2 || bossType == 2)
                            {
                                courSpawnEnemy = SpawnEnemy(arrPortal[0], 2);
                                StartCoroutine(courSpawnEnemy);

                                courSpawnEnemy = SpawnEnemy(arrPortal[2], 3);
                                StartCoroutine(courSpawnEnemy);

                                InGameManager.instance.duration.AddDuration("Battle2SpawnEnemy", durSpawn);
                            }
                            else
                            {
                                courSpawnEnemy = SpawnEnemy(arrPortal[0], 1);
                                StartCoroutine(courSpawnEnemy);

                                courSpawnEnemy = SpawnEnemy(arrPortal[2], 2);
                                StartCoroutine(courSpawnEnemy);

                                InGameManager.instance.duration.AddDuration("Battle2SpawnEnemy", durSpawn);
                            }
                        }
                        else
                        {
                            courSpawnEnemy = SpawnEnemy(arrPortal[0], 1);
                            StartCoroutine(courSpawnEnemy);

                            courSpawnEnemy = SpawnEnemy(arrPortal[2], 2);
                            StartCoroutine(courSpawnEnemy);

                            InGameManager.instance.duration.AddDuration("Battle2SpawnEnemy", durSpawn);
                        }
                    }
                }
                else
                {
                    // After the bosses, -1 makes SpawnEnemy spawn an ordinary flying enemy.
                    courSpawnEnemy = SpawnEnemy(arrPortal[n], -1);
                    StartCoroutine(courSpawnEnemy);

                    InGameManager.instance.duration.AddDuration("Battle2SpawnEnemy", durSpawn);
                }

                // The label term is "MiniBoss" + world + "-" + type, e.g. "MiniBoss3-2" for world
                // 3 type 2; it uses the chosen type, not the prefab number it may be mapped to.
                UIManager.instance.labelBoss1.GetComponent<Localize>().SetTerm("MiniBoss");
                if (GlobalCfg.instance.isChallenge == true && ChallengeCfg.instance.questMode == false)
                {
                    UIManager.instance.labelBoss2.GetComponent<Localize>().SetTerm("MiniBoss" + GameManager.instance.world + "-" + bossType);
                }
                else
                {
                    UIManager.instance.labelBoss2.GetComponent<Localize>().SetTerm("MiniBoss" + GameManager.instance.world + "-" + LevelManager.instance.tipeMiniBoss);
                }

                lastPortal = n;
                ctrEnemy++;
            }

            InGameManager.instance.duration.OnEnded("Battle2WaveEnemy");

            // Checks the BattleWaveEnemy timer started by the trigger and the whole enemy list; a
            // cleared challenge arena slides the side gates 6 units apart over 3 seconds and shuts
            // this box off.
            if (GlobalCfg.instance.isChallenge && !InGameManager.instance.duration.IsRunning("BattleWaveEnemy") && LevelManager.instance.arrEnemy.Count == 0)
            {
                gateBattle1.transform.DOLocalMoveX(gateBattle1.transform.localPosition.x - 6f, 3f);

                gateBattle2.transform.DOLocalMoveX(gateBattle2.transform.localPosition.x + 6f, 3f);

                MainCamera.instance.camFollowChar = true;
                MainCamera.instance.camZoomChar = true;

                isActive = false;
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (!isActive)
        {
            ctrScene++;

            // As in the battle box, the 61st stay call while inactive starts the encounter, and
            // leaving the trigger resets the count.
            if (ctrScene > 60)
            {
                LevelManager.instance.KillAllEnemy(false, false);

                // sceneName stays "Miniboss" until the intro in SpawnEnemy ends and clears it.
                InGameManager.instance.sceneName = "Miniboss";
                // An active companion is stopped, set to Idle and kept from attacking for 5
                // seconds through its own timer.
                if (RelicManager.instance.compActive)
                {
                    Companion.instance.isAttacking = false;
                    Companion.instance.isChasingEnemy = false;
                    Companion.instance.myAnimator.Play("Idle");
                    Companion.instance.duration.AddDuration("attacking", 5f);
                }
                // Invincibility lasts through the intro; SpawnEnemy lifts it about 4.5 seconds
                // after a boss spawn begins.
                CharManager.instance.invincible = true;

                if (FMODMusicScript.instance != null)
                {
                    FMODMusicScript.instance.ChangeParameter("miniboss", 1f, 1f, 0f);
                }

                isActive = true;
                gateBattleBot.SetActive(true);

                // The 0.1 second spawn timer brings the first boss almost at once; the
                // BattleWaveEnemy timer, durEnd long (30 seconds by default), is the one the
                // challenge check in Update waits on.
                InGameManager.instance.duration.AddDuration("Battle2SpawnEnemy", 0.1f);
                InGameManager.instance.duration.AddDuration("BattleWaveEnemy", durEnd);

                MainCamera.instance.ZoomTransition(0.7f, 0.2f);
                MainCamera.instance.camFollowChar = false;
                MainCamera.instance.camZoomChar = false;
                CamObject.instance.transform.DOKill();

                // With two bosses the camera keeps portal 3's x but takes portal 0's height.
                if (totMiniBoss == 2)
                {
                    CamObject.instance.transform.DOMove(new Vector2(arrPortal[3].transform.position.x, arrPortal[0].transform.position.y + 1.5f), 1f);
                }
                else
                {
                    CamObject.instance.transform.DOMove(new Vector2(arrPortal[3].transform.position.x, arrPortal[3].transform.position.y + 1.5f), 1f);
                }

                if (GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Bloodlust")
                {
                    ChallengeCfg.instance.goal++;
                    UIManager.instance.txtChallenge.GetComponent<Text>().text = ChallengeCfg.instance.goal + " / " + ChallengeCfg.instance.totGoal;
                }

                // The black bars scale up to 85 over 1.5 seconds while control, attacks and the
                // player's velocity are stopped; SpawnEnemy scales them back to 1 and restores
                // control.
                InGameManager.instance.blackScene1.transform.DOScaleY(85f, 1.5f);
                InGameManager.instance.blackScene2.transform.DOScaleY(85f, 1.5f);

                InGameManager.instance.controlEnable = false;
                CharManager.instance.attackEnable = false;
                CharManager.instance.myRigidbody.velocity = new Vector3(0, 0, 0);
                UIManager.instance.frameBoss.transform.position = UIManager.instance.PosMiniBoss.position;
                UIManager.instance.frameBoss.SetActive(true);

                UIManager.instance.labelBoss1.DOColor(new Color(1, 1, 1, 1), 1).SetAutoKill(true);
                UIManager.instance.labelBoss2.DOColor(new Color(1, 1, 1, 1), 1).SetAutoKill(true);
                UIManager.instance.lineBoss.DOScaleX(1, 1).SetAutoKill(true);

                UIManager.instance.framePU.SetActive(false);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        ctrScene = 0;
    }

    /// <summary>
    /// Opens the portal, waits a second, spawns a boss (until bossShowed) or a random flyer, closes
    /// the portal 0.5 seconds later and, for boss spawns, then ends the intro.
    /// </summary>
    public IEnumerator SpawnEnemy(GameObject spawner, int minibossType)
    {
        spawner.SetActive(true);
        spawner.transform.DOScale(0f, 0f);

        // Portals for world 3 type 2 and world 2 type 4 bosses open at 1.35 scale instead of 1.
        if (bossShowed == false && ((minibossType == 2 && GameManager.instance.world == 3) || (minibossType == 4 && GameManager.instance.world == 2)))
        {
            spawner.transform.DOScale(1.35f, 0.2f);
        }
        else
        {
            spawner.transform.DOScale(1f, 0.2f);
        }
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalShowed"));
        yield return new WaitForSeconds(1);

        GameObject pref = null;

        if (bossShowed == false)
        {
            ctrMiniBoss++;

            // Type 0 is treated as type 1, e.g. world 1 type 0 loads "Enemies/MiniBoss1-1".
            if (minibossType == 0)
                minibossType = 1;

            Debug.Log("Enemies/MiniBoss" + GameManager.instance.world + "-" + minibossType);
            // Bosses appear 0.5 units below the portal and get a reference to this box and their
            // spawn index.
            pref = Instantiate(Resources.Load("Enemies/MiniBoss" + GameManager.instance.world + "-" + minibossType), new Vector2(spawner.transform.position.x, spawner.transform.position.y - 0.5f), new Quaternion(), LevelManager.instance.parentEnemies) as GameObject;
            pref.GetComponent<Enemy>().boxMiniBoss = this;
            pref.GetComponent<Enemy>().idxBoss = ctrMiniBoss;

            // The first boss uses the first HP frame and any later one the second; each starts at
            // 100% with a full bar, placed 1.4 units above the boss.
            if (ctrMiniBoss == 1)
            {
                UIManager.instance.txtHpBoss.text = "100%";
                UIManager.instance.frameHpBoss.transform.position = new Vector2(pref.transform.position.x, pref.transform.position.y + 1.4f);
                UIManager.instance.barHpBoss.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                UIManager.instance.txtHpBoss2.text = "100%";
                UIManager.instance.frameHpBoss2.transform.position = new Vector2(pref.transform.position.x, pref.transform.position.y + 1.4f);
                UIManager.instance.barHpBoss2.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            if (ctrMiniBoss != 0 && bossShowed == true)
            {
                // Ordinary spawns draw only from the flying list for this world and stage, and
                // unlike the battle box they are not flagged inPortal.
                string[] arrEnemiesWorld = LevelManager.instance.enemiesFlyWorld[GameManager.instance.world, GameManager.instance.stage].Split(","[0]);
                int rnd = UnityEngine.Random.Range(0, arrEnemiesWorld.Length);
                pref = Instantiate(Resources.Load("Enemies/Enemy" + arrEnemiesWorld[rnd]), new Vector2(spawner.transform.position.x, spawner.transform.position.y), new Quaternion(), LevelManager.instance.parentEnemies) as GameObject;
            }
        }

        if (pref != null)
        {
            // Joining LevelManager's enemy list makes this enemy hold the challenge gate check in
            // Update until it is gone.
            LevelManager.instance.arrEnemy.Add(pref.GetComponent<Enemy>());
            pref.GetComponent<_2dxFX_ColorRGB>().enabled = true;
        }

        LevelManager.instance.portalEnemyPart.SetActive(true);
        LevelManager.instance.portalEnemyPart.transform.position = spawner.transform.position;

        yield return new WaitForSeconds(0.3f);

        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalReleased"));
        if (pref != null)
        {
            pref.GetComponent<_2dxFX_ColorRGB>().enabled = false;
        }

        spawner.transform.DOScale(0f, 0.2f);

        yield return new WaitForSeconds(0.2f);
        spawner.SetActive(false);

        // Boss spawns go on to end the intro: bossShowed is set once all bosses are out, and 1.5
        // seconds later the bars shrink, control and attacks return, the camera moves to posBattle
        // (or to this box) and the labels fade. With two bosses both coroutines run this part.
        if (bossShowed == false)
        {
            if (ctrMiniBoss >= totMiniBoss)
            {
                bossShowed = true;
            }

            yield return new WaitForSeconds(1.5f);

            InGameManager.instance.blackScene1.transform.DOScaleY(1f, 0.5f);
            InGameManager.instance.blackScene2.transform.DOScaleY(1f, 0.5f);

            InGameManager.instance.controlEnable = true;
            CharManager.instance.attackEnable = true;

            if (posBattle != null)
            {
                CamObject.instance.transform.DOMove(new Vector2(posBattle.transform.position.x, posBattle.transform.position.y + 1f), 1f);
            }
            else
            {
                CamObject.instance.transform.DOMove(new Vector2(transform.position.x, transform.position.y + 1f), 1f);
            }

            UIManager.instance.labelBoss1.DOColor(new Color(1, 1, 1, 0), 0.5f).SetAutoKill(true);
            UIManager.instance.labelBoss2.DOColor(new Color(1, 1, 1, 0), 0.5f).SetAutoKill(true);
            UIManager.instance.lineBoss.DOScaleX(0, 0.5f).SetAutoKill(true);

            yield return new WaitForSeconds(0.5f);

            // The frame hides after the 0.5 second fade and invincibility ends 1 second later, 4.5
            // seconds after the portal opened: 1 + 0.3 + 0.2 + 1.5 + 0.5 + 1.
            UIManager.instance.frameBoss.SetActive(false);
            yield return new WaitForSeconds(1f);
            CharManager.instance.invincible = false;

            InGameManager.instance.sceneName = "";
        }
    }
}
