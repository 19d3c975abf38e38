using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour
{
    public static Boss instance;
    public Enemy myEnemy;
    public int bossFase;
    public int bossStateFase;
    public int totFase;
    public int batasHpFase1;
    public int batasHpFase2;
    public int batasHpFase3;
    public int batasHpFase4;
    public GameObject bossDeadShine;
    public GameObject bossObject;
    public Transform posExplosion;
    public bool faseChanged;

    public List<GameObject> portal;
    public int lastPortal = -1;
    public int polaSerangan = 1; //current enemy attack pattern

    //attack fase
    public string urutanFase;
    public string initFase;
    public string currentAttackFase;

    public bool powerUpShowed;

    void Awake()
    {
        // Keeps a single Boss. Any later copy destroys its whole GameObject, not just this
        // component.
        if(instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // CheckFase and CheckAttack read myEnemy, so an Enemy must sit on the same GameObject.
        myEnemy = GetComponent<Enemy>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Advances at most one phase per call, and only from the phase directly before it, so a big
    /// hit that drops hp past several thresholds moves one step now and the rest on later calls.
    /// totFase caps how far it goes: totFase 3 allows phases 1 and 2 only. Tipe 2 never changes
    /// phase here.
    /// </summary>
    public void CheckFase()
    {
        if (totFase > 0 && myEnemy.hp > 0)
        {
            if ((myEnemy.tipe == 1 || myEnemy.tipe == 3))
            {
                if (myEnemy.hp <= batasHpFase1 && bossFase == 0 && totFase >= 2)
                {
                    if (ChallengeCfg.instance.timerOn)
                    {
                        Debug.Log("spawntimer1");
                        SoulManager.instance.SpawnTimeExtend(myEnemy.centerPoint.position, 3);
                    }
                    bossFase = 1;
                    faseChanged = true;
                }
                else if (myEnemy.hp <= batasHpFase2 && bossFase == 1 && totFase >= 3)
                {
                    if (ChallengeCfg.instance.timerOn)
                    {
                        Debug.Log("spawntimer2");
                        SoulManager.instance.SpawnTimeExtend(myEnemy.centerPoint.position, 3);
                    }
                    bossFase = 2;
                    faseChanged = true;
                }
                else if (myEnemy.hp <= batasHpFase3 && bossFase == 2 && totFase >= 4)
                {
                    if (ChallengeCfg.instance.timerOn)
                    {
                        SoulManager.instance.SpawnTimeExtend(myEnemy.centerPoint.position, 3);
                    }
                    bossFase = 3;
                    faseChanged = true;
                }
                else if (myEnemy.hp <= batasHpFase4 && bossFase == 3 && totFase >= 5)
                {
                    // Unlike the earlier phases, the time extension for phase 4 is given to tipe 1
                    // only.
                    if (ChallengeCfg.instance.timerOn && myEnemy.tipe == 1)
                    {
                        SoulManager.instance.SpawnTimeExtend(myEnemy.centerPoint.position, 3);
                    }
                    bossFase = 4;
                    faseChanged = true;
                }
            }
        }
    }

    public void CheckAttack()
    {
        if(myEnemy.hp > 0)
        {
            CheckFase();
            // On a phase change this call only starts the phase transition, and no attack code is
            // consumed.
            if (faseChanged)
            {
                // Cleared before the transition starts, so the next call goes back to reading
                // attack codes.
                faseChanged = false;
                if(myEnemy.tipe == 1)
                {
                    Boss1.instance.StartCoroutine(Boss1.instance.ChangeFase());
                }
                
                if (myEnemy.tipe == 3)
                {
                    // The coroutine is stored in Boss3.changeFase before it starts, so that field
                    // refers to the running instance.
                    Boss3.instance.changeFase = Boss3.instance.ChangeFase();
                    Boss3.instance.StartCoroutine(Boss3.instance.changeFase);
                }
            }
            else
            {
                // urutanFase is a queue of one-digit attack codes, and each branch below removes
                // the code it ran. For example, "021" runs code 0 and leaves "21". When it is
                // empty, the boss type's ChangeAttack is called first.
                if (instance.urutanFase == "")
                {
                    if(myEnemy.tipe == 1)
                    {
                        Boss1.instance.ChangeAttack();
                    }
                    else if(myEnemy.tipe == 3)
                    {
                        Boss3.instance.ChangeAttack();
                    }
                    else if(myEnemy.tipe == 2)
                    {
                        Boss2.instance.ChangeAttack();
                    }
                }

                // Substring(0, 1) throws on an empty string, so urutanFase must hold at least one
                // code by this point.
                if (instance.urutanFase.Substring(0, 1) == "0")
                {
                    // currentAttackFase is only updated for codes 0, 1 and 2.
                    currentAttackFase = "0";
                    if(myEnemy.tipe == 1)
                    {
                        Boss1.instance.StartCoroutine(Boss1.instance.AttackFase1Type0());
                    }
                    else if(myEnemy.tipe == 2)
                    {
                        Boss2.instance.StartCoroutine(Boss2.instance.AttackFase1Type0());
                    }
                    else if (myEnemy.tipe == 3)
                    {
                        Boss3.instance.ChasingAttack();
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }
                else if (instance.urutanFase.Substring(0, 1) == "1")
                {
                    currentAttackFase = "1";
                    if (myEnemy.tipe == 1)
                    {
                        Boss1.instance.StartCoroutine(Boss1.instance.AttackFase1Type1());
                    }
                    else if (myEnemy.tipe == 2)
                    {
                        Boss2.instance.StartCoroutine(Boss2.instance.AttackFase1Type1());
                    }
                    else if (myEnemy.tipe == 3)
                    {
                        Boss3.instance.Tornado();
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }
                else if (instance.urutanFase.Substring(0, 1) == "2")
                {
                    currentAttackFase = "2";
                    if (myEnemy.tipe == 1)
                    {
                        Boss1.instance.StartCoroutine(Boss1.instance.AttackFase1Type2());
                    }
                    else if (myEnemy.tipe == 2)
                    {
                        Boss2.instance.StartCoroutine(Boss2.instance.AttackFase1Type2());
                    }
                    else if (myEnemy.tipe == 3)
                    {
                        // The counter is reset and the body made kinematic before Ngebor starts.
                        Boss3.instance.ctrNgebor = 0;
                        Boss3.instance.myRigiBody.bodyType = RigidbodyType2D.Kinematic;
                        Boss3.instance.ngebor = Boss3.instance.Ngebor();
                        Boss3.instance.StartCoroutine(Boss3.instance.ngebor);
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }
                else if (instance.urutanFase.Substring(0, 1) == "3")
                {
                    // Codes 3 and 4 act only for tipe 2, but they are still removed from the queue
                    // for other types.
                    if (myEnemy.tipe == 2)
                    {
                        Boss2.instance.StartCoroutine(Boss2.instance.AttackFase1Type3());
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }
                else if (instance.urutanFase.Substring(0, 1) == "4")
                {
                    if (myEnemy.tipe == 2)
                    {
                        Boss2.instance.StartCoroutine(Boss2.instance.AttackFase1Type4());
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }

                else if (instance.urutanFase.Substring(0, 1) == "6")
                {
                    // Codes 6, 7 and 8 act only for tipe 3, and they are removed from the queue
                    // for every type.
                    if (myEnemy.tipe == 3)
                    {
                        // ctrShoot is set to totalShoot before Shoot is called.
                        Boss3.instance.ctrShoot = Boss3.instance.totalShoot;
                        Boss3.instance.Shoot();
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }
                else if (instance.urutanFase.Substring(0, 1) == "7")
                {
                    if (myEnemy.tipe == 3)
                    {
                        Boss3.instance.Laser();
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }
                else if (instance.urutanFase.Substring(0, 1) == "8")
                {
                    if (myEnemy.tipe == 3)
                    {
                        Boss3.instance.HaloAttack();
                    }
                    instance.urutanFase = instance.urutanFase.Substring(1, instance.urutanFase.Length - 1);
                }
            }
        }
    }
}
