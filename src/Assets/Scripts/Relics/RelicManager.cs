/*
 * Holds the modifiers of the active relic in a persistent singleton. Awake and AddRelic call
 * ClearVarRelic to reset the modifiers to neutral values. AddRelic then replaces any tracked relic
 * component with a new one found by type name, so the list holds one relic at a time. Other
 * systems read these fields, as PowerUpManager does with defaultWeapon.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelicManager : MonoBehaviour
{
    public static RelicManager instance;
    /// <summary>
    /// ClearVarRelic does not reset idxRelic or relicName.
    /// </summary>
    public int idxRelic;
    public string relicName;
    public float increaseDamageTaken;
    public float increaseDamageBoss;
    public float decreaseDamage;
    public float relicDamage;
    public bool artifactWeaponDamage;
    public float enemyLessHP;
    public int chanceDoubleDmg;
    public bool noGreenSoul;
    public int longerChanceGreenSoul;
    public int addPU;
    public float addSpeed;
    public float addJumpStr;
    public int defaultWeapon;
    public bool dashActive;
    public bool compActive;
    public bool dashDamageActive;
    public float reduceDmgHellbreak;
    public float increaseRange;
    public int startHp;
    public float startMultiplyHp;
    public int startSoul;
    public int addChanceGreenSoul;
    public float multiplyHp = 1;
    public float multiplyCapacityWeapon = 1;
    public float multiplySpikeDmg = 1;
    public float addDmgFly = 1;
    public bool immuneSpike;
    public bool hpDecreaseby1;
    public bool oneHit;
    public float hpBossDecreasePercent;
    public bool freeTalent;
    public bool hideTalent;
    public bool noPortal;
    public bool noBlight;
    public bool noPortalShop;
    public bool attackBullet;
    public bool noArtifact;
    public float bulletEnemySlower;
    public bool invisibleChar;
    public float addComboDuration;
    public float subtractScoreBlight;
    public bool subtractSoul;
    public float revive;
    public float discountTalent;
    public float hellbreakHeal;
    public int setDmgHellbreak;
    public bool addEnemyPU;
    public float multiplySoul;
    public bool killIncAttack;
    public bool killIncMaxLife;
    public bool upgradeTalentDecLife;
    public bool disableHeal;
    public bool killIncLife;
    public bool levelIncLife;
    public float hellbreakCostLife;
    public float portalCostLife;

    public List<Component> arrRelicComponent = new List<Component>();

    /// <summary>
    /// On the duplicate path, ClearVarRelic below runs on the copy being destroyed, not on
    /// instance.
    /// </summary>
    void Awake(){
        if(instance == null){
            instance = this;
        } else if(instance != this){
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        ClearVarRelic();
    }

    /// <summary>
    /// Sets multiplyHp, multiplyCapacityWeapon, multiplySpikeDmg, addDmgFly and increaseRange to 1
    /// and dashActive to true; every other field reset here goes to 0 or false, including
    /// multiplySoul and startMultiplyHp.
    /// </summary>
    public void ClearVarRelic(){
        startSoul = 0;
        reduceDmgHellbreak = 0;
        addDmgFly = 1;
        increaseRange = 1;
        noBlight = false;
        revive = 0;
        relicDamage = 0;
        artifactWeaponDamage = false;
        chanceDoubleDmg = 0;
        multiplyHp = 1;
        addSpeed = 0;
        addJumpStr = 0;
        defaultWeapon = 0;
        dashActive = true;
        compActive = false;
        enemyLessHP = 0;
        addPU = 0;
        addChanceGreenSoul = 0;
        immuneSpike = false;
        hpDecreaseby1 = false;
        oneHit = false;
        hpBossDecreasePercent = 0;
        addComboDuration = 0;
        freeTalent = false;
        hideTalent = false;
        noPortal = false;
        noPortalShop = false;
        attackBullet = false;
        bulletEnemySlower = 0;
        invisibleChar = false;
        subtractScoreBlight = 0;
        multiplyCapacityWeapon = 1;
        dashDamageActive = false;
        subtractSoul = false;
        multiplySpikeDmg = 1;
        decreaseDamage = 0;
        noArtifact = false;
        increaseDamageTaken = 0;
        increaseDamageBoss = 0;
        discountTalent = 0;
        hellbreakHeal = 0;
        setDmgHellbreak = 0;
        addEnemyPU = false;
        multiplySoul = 0;
        killIncMaxLife = false;
        killIncAttack = false;
        upgradeTalentDecLife = false;
        disableHeal = false;
        killIncLife = false;
        levelIncLife = false;
        hellbreakCostLife = 0;
        portalCostLife = 0;
        startHp = 0;
        startMultiplyHp = 0;
        noGreenSoul = false;
        longerChanceGreenSoul = 0;
    }

    /// <summary>
    /// The parameter shadows the relicName field, which this method leaves unchanged.
    /// </summary>
    public void AddRelic(string relicName){
        // Resetting first means the new relic starts from neutral values instead of adding onto
        // the previous relic's values.
        ClearVarRelic();
        if(arrRelicComponent.Count >0){
           // Destroy takes effect at the end of the frame, but the list is cleared at once.
           foreach(Component relic in arrRelicComponent) Destroy(relic);
           arrRelicComponent.Clear();
        }
        
        // Spaces are stripped to form the class name, so a relic called "Foo Bar" needs a class
        // FooBar; Type.GetType looks up that exact name.
        arrRelicComponent.Add(gameObject.AddComponent(System.Type.GetType(relicName.Replace(" ", ""))));
    }
}
