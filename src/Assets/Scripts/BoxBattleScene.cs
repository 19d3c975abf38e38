/*
 * Runs an arena encounter: once the player has stayed in this trigger long enough, the camera
 * locks onto the arena and, for a timed wave, enemies are spawned one at a time through randomly
 * chosen portals. OnTriggerStay2D starts two named timers on InGameManager's duration helper, and
 * FixedUpdate reads them to pace the spawns. Each spawn runs as a SpawnEnemy coroutine that
 * registers the new enemy with LevelManager and flags it inPortal. After the wave timer ends and
 * no inPortal enemies remain (and, in toxin mode, every toxin spawner is gone), the gates slide
 * apart, the camera follows the player again and the box switches itself off. Challenges outside
 * quest mode instead wait for LevelManager's whole enemy list to empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoxBattleScene : MonoBehaviour
{

    /// <summary>
    /// Gates slid 6 units apart along local x when the arena clears, gate 1 to the left and gate 2
    /// to the right; either may be left unassigned.
    /// </summary>
    public GameObject gateBattle1;
    public GameObject gateBattle2;
    /// <summary>
    /// The camera object moves to 1 unit above this point when the encounter starts.
    /// </summary>
    public GameObject posBattle;
    /// <summary>
    /// Spawn portals; each needs a PortalEnemy component.
    /// </summary>
    public List<GameObject> arrPortal;
    /// <summary>
    /// True while the encounter runs; set by the trigger and cleared when the gates open, after
    /// which FixedUpdate does nothing.
    /// </summary>
    public bool isActive;
    public bool battleWaveEnd;
    public bool gateOpened;
    /// <summary>
    /// Index of the previous spawn portal, used to avoid picking the same portal twice in a row.
    /// </summary>
    public int lastPortal;
    /// <summary>
    /// Counts OnTriggerStay2D calls while inactive; reset on trigger exit.
    /// </summary>
    public int ctrScene;

    public int maxEnemy;
    /// <summary>
    /// Seconds between spawns, and in durEnd the length of the wave in seconds; both feed the named
    /// timers.
    /// </summary>
    public float durSpawn;
    public float durEnd;

    /// <summary>
    /// In toxin mode the gas area starts with the encounter, and the gates stay shut until every
    /// toxin spawner object has been destroyed.
    /// </summary>
    public bool toxinMode = false;
    public List<GameObject> toxinSpawner;
    public GameObject toxinGas;
    public bool disableToxin = false;

    // Use this for initialization
    void Start()
    {
        battleWaveEnd = false;
        gateOpened = false;
    }

    void FixedUpdate()
    {
        if (isActive)
        {
            // A spawn happens only while the wave timer runs and its spawn timer has ended;
            // restarting the spawn timer below places the next spawn durSpawn seconds later.
            if (InGameManager.instance.duration.IsRunning("BattleWaveEnemy") &&
                InGameManager.instance.duration.OnEnded("BattleSpawnEnemy"))
            {
                int n = UnityEngine.Random.Range(0, arrPortal.Count);
                // On a repeat roll the pick steps to the next portal, wrapping to 0: with 4
                // portals and lastPortal 3, a roll of 3 becomes 4 and then 0.
                if (n == lastPortal)
                {
                    n++;
                    if (n >= arrPortal.Count)
                    {
                        n = 0;
                    }
                }
                StartCoroutine(SpawnEnemy(arrPortal[n].GetComponent<PortalEnemy>()));
                lastPortal = n;
                InGameManager.instance.duration.AddDuration("BattleSpawnEnemy", durSpawn);
            }

            if (InGameManager.instance.duration.OnEnded("BattleWaveEnemy"))
            {
                battleWaveEnd = true;
            }

            if (!toxinMode)
            {

                // Outside challenges (or in quest mode) the gates wait for the wave to end and for
                // no enemy flagged inPortal to remain; enemies not spawned by a portal do not hold
                // them shut.
                if ((!GlobalCfg.instance.isChallenge || ChallengeCfg.instance.questMode == true) && !gateOpened && battleWaveEnd)
                {
                    int totEnemy = 0;
                    for (int i = 0; i < LevelManager.instance.arrEnemy.Count; i++)
                    {
                        if (LevelManager.instance.arrEnemy[i].inPortal == true)
                        {
                            totEnemy++;
                        }
                    }

                    if (totEnemy == 0)
                    {
                        if (gateBattle1 != null)
                        {
                            gateBattle1.transform.DOLocalMoveX(gateBattle1.transform.localPosition.x - 6f, 3f);
                        }

                        if (gateBattle2 != null)
                        {
                            gateBattle2.transform.DOLocalMoveX(gateBattle2.transform.localPosition.x + 6f, 3f);
                        }

                        MainCamera.instance.camFollowChar = true;
                        MainCamera.instance.camZoomChar = true;

                        // Clearing isActive stops FixedUpdate's work, and disabling the collider
                        // keeps the trigger from starting the encounter again; gateOpened keeps
                        // the gates from being moved a second time.
                        isActive = false;
                        GetComponent<BoxCollider2D>().enabled = false;
                        gateOpened = true;
                    }
                }
            }
            else
            {
                if (toxinSpawner.Count != 0)
                {
                    // Walks backwards so RemoveAt does not skip the entry that shifts into a
                    // removed slot; destroyed Unity objects compare equal to null, so this prunes
                    // spawners that were destroyed.
                    for (int i = toxinSpawner.Count-1; i >= 0; i--)
                    {
                        if (toxinSpawner[i] == null) toxinSpawner.RemoveAt(i);
                    }
                }
                else if (toxinSpawner.Count == 0 && disableToxin == false)
                {
                    disableToxin = true;
                    toxinGas.GetComponent<ToxinArea>().EndToxin();
                }

                if (battleWaveEnd && toxinSpawner.Count == 0 && disableToxin == true && !gateOpened)
                {
                    int totEnemy = 0;
                    for (int i = 0; i < LevelManager.instance.arrEnemy.Count; i++)
                    {
                        if (LevelManager.instance.arrEnemy[i].inPortal == true)
                        {
                            totEnemy++;
                        }
                    }

                    if (totEnemy == 0)
                    {
                        if (gateBattle1 != null)
                        {
                            gateBattle1.transform.DOLocalMoveX(gateBattle1.transform.localPosition.x - 6f, 3f);
                        }

                        if (gateBattle2 != null)
                        {
                            gateBattle2.transform.DOLocalMoveX(gateBattle2.transform.localPosition.x + 6f, 3f);
                        }

                        MainCamera.instance.camFollowChar = true;
                        MainCamera.instance.camZoomChar = true;

                        isActive = false;
                        GetComponent<BoxCollider2D>().enabled = false;
                        gateOpened = true;
                    }
                }
            }

            // Challenges outside quest mode open when the wave timer is no longer running and
            // LevelManager's enemy list is empty, counting every enemy rather than only portal
            // ones.
            if(GlobalCfg.instance.isChallenge && ChallengeCfg.instance.questMode == false && !InGameManager.instance.duration.IsRunning("BattleWaveEnemy") && LevelManager.instance.arrEnemy.Count == 0)
            {
                if (gateBattle1 != null)
                {
                    gateBattle1.transform.DOLocalMoveX(gateBattle1.transform.localPosition.x - 6f, 3f);
                }

                if (gateBattle2 != null)
                {
                    gateBattle2.transform.DOLocalMoveX(gateBattle2.transform.localPosition.x + 6f, 3f);
                }

                MainCamera.instance.camFollowChar = true;
                MainCamera.instance.camZoomChar = true;

                isActive = false;
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    /// <summary>
    /// The 61st stay call while inactive starts the encounter; leaving the trigger resets the
    /// count.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (!isActive)
        {
            ctrScene++;

            if (ctrScene > 60)
            {
                isActive = true;
                // The 0.1 second spawn timer brings the first spawn almost at once.
                InGameManager.instance.duration.AddDuration("BattleWaveEnemy", durEnd);
                InGameManager.instance.duration.AddDuration("BattleSpawnEnemy", 0.1f);

                MainCamera.instance.ZoomTransition(0.7f, 0.2f);
                MainCamera.instance.camFollowChar = false;
                MainCamera.instance.camZoomChar = false;
                // Running tweens on the camera object are killed first so no older tween keeps
                // moving it.
                CamObject.instance.transform.DOKill();
                CamObject.instance.transform.DOMove(new Vector2(posBattle.transform.position.x, posBattle.transform.position.y + 1f), 2f);

                // In the Bloodlust challenge each triggered arena counts toward the goal and the
                // counter text is refreshed, e.g. "3 / 5".
                if(GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Bloodlust")
                {
                    ChallengeCfg.instance.goal++;
                    UIManager.instance.txtChallenge.GetComponent<Text>().text = ChallengeCfg.instance.goal + " / " + ChallengeCfg.instance.totGoal;
                }

                if (toxinMode)
                {
                    toxinGas.GetComponent<ToxinArea>().SpawnToxin();
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        ctrScene = 0;
    }

    /// <summary>
    /// Opens a portal, waits a second, spawns a random enemy from it and closes it again; the whole
    /// run takes about 1.5 seconds.
    /// </summary>
    public IEnumerator SpawnEnemy(PortalEnemy spawner)
    {
        spawner.gameObject.SetActive(true);
        // The zero-duration tween snaps the scale to 0 so the next tween grows the portal from
        // nothing over 0.2 seconds.
        spawner.transform.DOScale(0f, 0f);
        spawner.transform.DOScale(1f, 0.2f);
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("portalShowed"));
        yield return new WaitForSeconds(1);

        GameObject pref;

        if (spawner.isGround)
        {
            // The list for the current world and stage is a comma-separated string of enemy names;
            // one is picked at random and loaded from Resources as "Enemies/Enemy" plus that name,
            // under LevelManager's enemy parent.
            string[] arrEnemiesWorld = LevelManager.instance.enemiesGroundWorld[GameManager.instance.world, GameManager.instance.stage].Split(","[0]);
            int rnd = UnityEngine.Random.Range(0, arrEnemiesWorld.Length);
            pref = Instantiate(Resources.Load("Enemies/Enemy" + arrEnemiesWorld[rnd]), new Vector2(spawner.transform.position.x, spawner.transform.position.y), new Quaternion(), LevelManager.instance.parentEnemies) as GameObject;
        }
        else
        {
            string[] arrEnemiesWorld = LevelManager.instance.enemiesFlyWorld[GameManager.instance.world, GameManager.instance.stage].Split(","[0]);
            int rnd = UnityEngine.Random.Range(0, arrEnemiesWorld.Length);
            pref = Instantiate(Resources.Load("Enemies/Enemy" + arrEnemiesWorld[rnd]), new Vector2(spawner.transform.position.x, spawner.transform.position.y), new Quaternion(), LevelManager.instance.parentEnemies) as GameObject;
        }

        // Registering the enemy and flagging it inPortal is what makes FixedUpdate's gate check
        // wait for it.
        LevelManager.instance.arrEnemy.Add(pref.GetComponent<Enemy>());
        pref.GetComponent<Enemy>().inPortal = true;
        // The color effect stays on for the 0.3 seconds the portal particle plays here; one
        // particle object is shared, so a later spawn moves it.
        pref.GetComponent<_2dxFX_ColorRGB>().enabled = true;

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
        spawner.gameObject.SetActive(false);
    }
}
