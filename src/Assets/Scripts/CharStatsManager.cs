/*
 * Holds run-wide character stat modifiers from talents, relics and buffs in one persistent
 * singleton, and folds them into outgoing damage. Combat code passes raw damage to
 * AddingBonusDamage or AddingBonusDamageByEnemy. Those methods read these fields together with
 * RelicManager, HPManager, ComboHitManager, SoulManager, LevelManager and CharManager's named
 * duration timers. Most percentage bonuses are added as fractions of the incoming base damage
 * rather than of the running total, so they stack additively.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharStatsManager : MonoBehaviour {
    public static CharStatsManager instance;
    public float dmgBruteheart = 1;
    public float magnetRadiusChar;
    public float chanceFatalburst;
    public float increaseRange;
    public float increaseSpawnSoulstrike = 1;
    public float increaseSpawnChaosGrip = 1;
    public float reduceDmgTLDemonhide;
    public float durationFlashing;
    public float magnetRadTLSoulCatcher;
    public float increaseDurationPU;
    public float chanceRestoreWeapon;
    public int restoreWeapon;
    public int addTotalEnemyPU;
    public int addChanceBigRedsoul;
    public float addAmmoWeapon;
    public int chanceNecropyre;
    public float percentNecropyre;
    public bool haveNetherblaze;
    public bool haveTLDeathmonger;
    public int durTLDeathmonger;
    public float bnsTLDeathmonger;
    public bool haveTLFellblade;
    public bool haveTLBloodwrath;
    public float bnsDmgAllWeapon;
    public float bnsHpGetPU;
    public int addHpChar;
    public bool haveTLRagingsoul;
    public int durTLRagingsoul;
    public float percentTLRagingsoul;
    public int chanceDeathcrisis;
    public float limitDeathcrisis;
    public float bnsDmgHauntergaze;
    public bool haveTLDarkgreed;
    public bool haveTLNethermaster;
    public float bnsDmgNethermaster;
    public float dmgBnsTLOverburn;
    public int durTLOverburn;
    public int everyHitTLZeal;
    public float bnsPercentHpTLZeal;
    public int ctrEnemyTLReapkill;
    public int limitEnemyTLReapkill;
    public int durTLReapkill;
    public float bnsPercentHpTLReapkill;
    public int everyEnemyTLSoulstrike;
    public int ctrEnemyTLSoulstrike;
    public bool haveTLChaosgrip;
    public bool haveTLKillthirst;
    public bool haveTLRiftwalk;
    public bool haveTLFallenblood;
    public int percentageFallenblood;
    public float percentValueFallenblood;
    public bool haveTLPainbringer;
    public int durPainbringer;
    public float valuePainbringer;
    public float bnsBaseDmg;
    public float revivePercent;
    public float revivePercent2;
    public float durChaosguard;
    public bool noWallSlide;
    public bool attackHellbreak;
    public List<int> totComboTalent = new List<int>();
    public int totTalentCombo;
    public List<int> arrComboTalent = new List<int>();
    public int buffTalentAddHp;
    public float buffTalentAddDmg;
    public float buffTalentAddDef;
    public int buffTalentChanceSoul;
    public int buffTalentTotSoul;
    public float buffTalentChanceBlight;
    public float buffTalentAddEnergy;
    public int grimhandTalentSoul;
    public float incAtkGrimhand;
    public int durGrimhand;
    public int bloodEaterSoul;
    public float bloodEaterRestore;
    public bool haveTLChaosbomb;
    public bool haveTLCombustion;
    public int atrociousSoul;
    public float atrociousDmg;
    public float valueNethergift;
    public float valueSoulrade;
    public int dmgDoomgaze;
    public int timeDoomgaze;
    public int ctrTimeDoomgaze;
    public float decDmgHarmless;
    public int bloodClawHellbreak;
    public float bloodclawHp;
    public int devourclawHellbreak;
    public float devourclawHp;
    public float netherhideDef;
    public int totHellbreakEnemy;
    public float philantropicValue;
    public float decBossMiniHp;
    public float multiplyMiniBossSoul = 1;
    public float multiplyDmgToBoss;
    public float necrohideReduceDmg;
    public float necrohideHpBelow;
    public float powersurgeDmg;
    public float powersurgeHpAbove;
    public float redemptionHpBelow;
    public float redemptionRestore;
    public float valueSoulsyphon;
    public bool haveTLShockwrath;
    public bool haveTLDeathshock;
    public List<int> idxComboTalent = new List<int>();
    public int blightrainValue = 1;

    /// <summary>
    /// The first instance claims the singleton and resets the defaults; a later copy destroys its
    /// GameObject.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
            dmgBruteheart = 1;
            magnetRadiusChar = 7f;
            revivePercent = 0;
            revivePercent2 = 0;
            blightrainValue = 1;
            // This writes into GlobalCfg, so GlobalCfg.instance must already exist when this Awake
            // runs.
            GlobalCfg.instance.bonusSoulSecret = 150;

            // A relic flag grants one extra enemy power-up; the null check lets this run even
            // before RelicManager exists.
            if (RelicManager.instance != null && RelicManager.instance.addEnemyPU) {
                addTotalEnemyPU = 1;
            }

            // A populated list must hold at least seven entries, since indices 0 to 6 are written.
            // idxComboTalent receives 0 to 4 and 6, skipping 5, and is appended to rather than
            // cleared.
            if (arrComboTalent.Count > 0) {
                for (int i = 0; i < 7; i++) {
                    arrComboTalent[i] = 0;
                    if(i != 5) {
                        instance.idxComboTalent.Add(i);
                    }
                }
            }

            totTalentCombo = 0;
        } else if (instance != this) {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// This is a reduced damage path for an Enemy object: only the Fallenblood double hit, the
    /// Fellblade soul bonus and the boss multiplier apply, each based on raw damage, then the total
    /// is floored. Example: damage 10 with multiplyDmgToBoss 0.5 on a boss and no other talents
    /// gives 10 + 5 = 15.
    /// </summary>
    public int AddingBonusDamageByEnemy(float damage, Enemy objectEnemy) {
        float totDamage = damage;

        // Random.Range with int bounds returns 0 to 99 and the test uses <=, so
        // percentageFallenblood 20 passes on 21 of 100 rolls. Bosses are excluded; mini-bosses are
        // not.
        if (instance.haveTLFallenblood && !objectEnemy.isBoss && Random.Range(0, 100) <= percentageFallenblood) {
            totDamage += damage;
        }

        if(instance.haveTLFellblade) {
            // Adds one percent of damage per full 25 souls, rounded. For example, 130 souls gives
            // 5 percent, so damage 40 gains 2.
            totDamage += Mathf.Round(Mathf.FloorToInt(SoulManager.instance.GetSoul() / 25) * 0.01f * damage);
        }

        if (instance.multiplyDmgToBoss > 0) {
            if (objectEnemy.isMiniBoss || objectEnemy.isBoss || objectEnemy.isBossPart) {
                totDamage += damage * multiplyDmgToBoss;
            }
        }

        return Mathf.FloorToInt(totDamage);
    }

    /// <summary>
    /// Relic reductions and the airborne multiplier scale the running total first. Every later
    /// bonus adds a fraction of the original damage, so the bonuses don't compound with each other.
    /// Example: damage 20, decreaseDamage 0.1 and bnsBaseDmg 0.25 give 18 + 5 = 23 before any other
    /// bonus. The result is rounded to the nearest int.
    /// </summary>
    public int AddingBonusDamage(int damage, GameObject objectEnemy = null, bool isHellbreak = false) {
        float totDamage = damage;

        totDamage -= RelicManager.instance.decreaseDamage * totDamage;

        // Hellbreak hits take the relic Hellbreak reduction instead of the airborne multiplier, so
        // the flight bonus never applies to them.
        if (isHellbreak) {
            totDamage -= Mathf.CeilToInt(totDamage * (RelicManager.instance.reduceDmgHellbreak));
        } else {
            if (!CharManager.instance.platform.isOnFloor) {
                totDamage *= RelicManager.instance.addDmgFly;
            }
        }

        totDamage += damage * bnsBaseDmg;
        totDamage += damage * buffTalentAddDmg;

        if (instance.powersurgeDmg > 0 && HPManager.instance.GetHp() >= HPManager.instance.GetFullHp() * instance.powersurgeHpAbove) {
            totDamage += damage * instance.powersurgeDmg;
        }

        if (instance.haveTLKillthirst && damage > 0) {
            // Scales with the live combo counter at 2% per hit, rounded up: with 10 hits and
            // damage 20 this adds ceil(4) = 4.
            totDamage += Mathf.CeilToInt(0.02f * ComboHitManager.instance.ctrHit * damage);
        }

        if (instance.atrociousDmg > 0) {
            totDamage += damage * instance.atrociousDmg;
        }

        if (CharManager.instance.duration.IsRunning("GrimhandAtk")) {
            totDamage += damage * instance.incAtkGrimhand;
        }

        // Per-enemy bonuses need an Enemy component on the passed object; with a null object they
        // are skipped.
        if (objectEnemy != null) {
            Enemy tmp = objectEnemy.GetComponent<Enemy>();

            if (instance.haveTLFallenblood && !tmp.isBoss && Random.Range(0, 100) <= percentageFallenblood) {
                totDamage += damage;
            }

            if (instance.multiplyDmgToBoss > 0) {
                if (tmp.isMiniBoss || tmp.isBoss || tmp.isBossPart) {
                    totDamage += damage * multiplyDmgToBoss;
                }
            }

            if (instance.haveTLFellblade) {
                totDamage += Mathf.Round(Mathf.FloorToInt(SoulManager.instance.GetSoul() / 25) * 0.01f * damage);
            }
        }

        if (CharManager.instance.duration.IsRunning("DurPainbringer")) {
            totDamage += damage * instance.valuePainbringer;
        }

        // Non-melee weapons gain another full base damage under this relic, and GameManager.OneSec
        // drains one ammo per tick under the same flag.
        if(WeaponManager.instance.weaponType != WeaponManager.WeaponType.MELEE && RelicManager.instance.artifactWeaponDamage) {
            totDamage += damage * 1;
        }

        if (CharManager.instance.duration.IsRunning("BonusDamageAfterHellbreak")) {
            Debug.Log("dmg bef0re = " + totDamage);
            totDamage += instance.bnsTLDeathmonger * damage;
            Debug.Log("dmg after = " + totDamage);
        }

        if (instance.haveTLBloodwrath) {
            // Grows as HP falls, from nothing at full HP to 20% of base damage at zero HP.
            totDamage += (1 - HPManager.instance.GetHp() / HPManager.instance.GetFullHp()) * (damage * 0.20f);
        }

        if (instance.haveTLRagingsoul) {
            // Applies only while the RagingsoulDur timer is not running.
            if (!CharManager.instance.duration.IsRunning("RagingsoulDur")) {
                totDamage += instance.percentTLRagingsoul * damage;
            }
        }

        if (instance.bnsDmgHauntergaze > 0) {
            // Adds the bonus once per enemy within 7 units of the character, so three nearby
            // enemies triple it.
            for (int i = 0; i < LevelManager.instance.arrEnemy.Count; i++) {
                if (LevelManager.instance.arrEnemy[i] != null) {
                    if (Vector2.Distance(CharManager.instance.transform.position, LevelManager.instance.arrEnemy[i].transform.position) <= 7) {
                        totDamage += instance.bnsDmgHauntergaze * damage;
                    }
                }
            }
        }

        if (instance.haveTLNethermaster) {
            // Scales with the number of talent components TalentManager holds.
            totDamage += TalentManager.instance.arrTalentComponent.Count * bnsDmgNethermaster * damage;
        }

        if (CharManager.instance.duration.IsRunning("Overburn")) {
            totDamage += instance.dmgBnsTLOverburn * damage;
        }

        return Mathf.RoundToInt(totDamage);
    }

    /// <summary>
    /// Clears the Reapkill kill counter once the character's Reapkill duration reports that it has
    /// ended.
    /// </summary>
    void Update() {
        if (CharManager.instance != null) {
            if (CharManager.instance.duration.OnEnded("Reapkill")) {
                instance.ctrEnemyTLReapkill = 0;
            }
        }
    }
}
