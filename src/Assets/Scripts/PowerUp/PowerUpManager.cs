/*
 * Acts as the persistent power-up controller. Start sets the pickup chance weights. AddPowerUp
 * attaches the matching power-up script to this same GameObject by type name and tracks it in
 * arrPUComponent. Because those scripts sit on this object, their GetComponent<DurationObj>()
 * returns this manager's DurationObj, so all their timer keys share one store. Each script later
 * calls RemovePowerUp to drop and destroy itself. AddPowerUp also shows a pickup banner, which
 * FixedUpdate hides when ShowPU ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
    public static PowerUpManager instance;

    public int chanceWeapon1;
    public int chanceWeapon2;
    public int chanceWeapon3;
    public int chanceDamage;
    public int chanceHealth;
    public int chanceMultiply;
    public int chanceShield;
    public int chanceSpeed;
    /// <summary>
    /// This is the sum of the weights set in Start; chanceDamage is left out of the sum.
    /// </summary>
    public int totChance;
    public DurationObj duration;
    /// <summary>
    /// Destroyed components compare equal to null in Unity, which is why every scan skips null
    /// entries.
    /// </summary>
    public List<Component> arrPUComponent = new List<Component>();

    public bool speedActive;


    void Awake(){
        if(instance == null){
            instance = this;
        } else if(instance != this){
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        duration = GetComponent<DurationObj>();
        LevelCfg.instance.CheckRewardPowerUp();
        // The relic's default weapon gets a weight of 0.
        if (RelicManager.instance.defaultWeapon != 0){
            if(RelicManager.instance.defaultWeapon == 1)
                chanceWeapon1 = 0;
            else if(RelicManager.instance.defaultWeapon == 2)
                chanceWeapon2 = 0;
            else if(RelicManager.instance.defaultWeapon == 3)
                chanceWeapon3 = 0;
        }

        if(GlobalCfg.instance.disableWeapon){
            chanceWeapon1 = 0;
            chanceWeapon2 = 0;
            chanceWeapon3 = 0;
        }
        chanceDamage = 0;
        chanceHealth = 11;
        chanceMultiply = 11;
        chanceShield = 11;
        chanceSpeed = 11;
        // In expo builds these fixed weights replace everything above, including weapon weights
        // set to 0 by the relic or by disableWeapon.
        if(GlobalCfg.instance.expoBuildRelease){
            chanceWeapon1 = 25;
            chanceWeapon2 = 25;
            chanceWeapon3 = 25;
            chanceDamage = 0;
            chanceHealth = 10;
            chanceMultiply = 10;
            chanceShield = 10;
            chanceSpeed = 10;
        }

        // Expo example: 3×25 + 4×10 = 115.
        totChance = chanceHealth + chanceMultiply + chanceShield + chanceSpeed + chanceWeapon1 + chanceWeapon2 + chanceWeapon3;
    }

    private void FixedUpdate() {
        if(duration.OnEnded("ShowPU")){
            UIManager.instance.framePU.SetActive(false);
        }
    }

    public void AddPowerUp(string puName, string puType){
        if(HPManager.instance.GetHp() > 0){
            if(CharStatsManager.instance.haveTLPainbringer){
                // The Painbringer timer is only added when it is not already running, so repeated
                // pickups leave a running one alone.
                if(!CharManager.instance.duration.IsRunning("DurPainbringer"))
                    CharManager.instance.duration.AddDuration("DurPainbringer",CharStatsManager.instance.durPainbringer);
            }
            string puComponentName;
            bool pernahAdaPU = false;

            //CHECK PERNAH PAKE PU APA BLOM
            puComponentName = (puType == "Weapon" ? "PUArok" : "PU")+puName;
            Component TempPUComponent = null;
            // Looks for an active power-up of the same type, keeping the last match; picking it up
            // again replaces the old one rather than stacking.
            foreach (Component PUComponent in arrPUComponent){
                if(PUComponent != null)
                if(PUComponent.GetType().Name == puComponentName){
                    pernahAdaPU = true;
                    TempPUComponent = PUComponent;
                }
            }
            //KALO ADA HAPUS YG LAMA
            if(pernahAdaPU) {
                arrPUComponent.Remove(TempPUComponent);
                Destroy(GetComponent(puComponentName));
            }

            if(CharStatsManager.instance.bnsHpGetPU > 0){
                // bnsHpGetPU is a fraction of full HP: 0.1 with a full HP of 100 restores 10.
                HPManager.instance.RestoreHp(CharStatsManager.instance.bnsHpGetPU * HPManager.instance.GetFullHp());
            }
            //MUNCULIN FRAME GET & ICON YG SERAGAM
            UIManager.instance.framePU.SetActive(true);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("power_get"));

            if(puType == "Weapon"){
                UIManager.instance.frameAmmo.SetActive(true);
                puComponentName = "PUArok"+puName;
                LevelManager.instance.iconWeaponAnim.Play("IconArok" + puName);
                // System.Type.GetType resolves the class by its exact name, so the weapon classes
                // must be called PUArok plus puName.
                arrPUComponent.Add(gameObject.AddComponent(System.Type.GetType(puComponentName)));
                // Character 6 of puName is the weapon number: Weapon3 gives 3.
                WeaponManager.instance.WeaponChange(int.Parse(puName.Substring(6,1)));
                BarAmmo.instance.transform.DOScaleX(1*BarAmmo.instance.maxWidth,0.3f);
            }else{
                if(puName != "Health")
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("power"+puName));
                puComponentName = "PU"+puName;
                arrPUComponent.Add(gameObject.AddComponent(System.Type.GetType(puComponentName)));
            }
            // The banner stays up for 2 on the ShowPU timer.
            duration.AddDuration("ShowPU",2f);
            // The component name doubles as the localization term, with the Dsc and Info prefixes
            // used for the description and the icon state.
            UIManager.instance.titlePU.GetComponent<I2.Loc.Localize>().SetTerm(puComponentName);
            UIManager.instance.descPU.GetComponent<I2.Loc.Localize>().SetTerm("Dsc"+puComponentName);
            UIManager.instance.iconPU.GetComponent<Animator>().Play("Info"+puComponentName);
            
            // Snaps the black panel's Y scale to 0, then tweens it back to its earlier height over
            // 0.2.
            float tempScaleY = UIManager.instance.blackPU.transform.localScale.y;
            UIManager.instance.blackPU.transform.DOScaleY(0,0);
            UIManager.instance.blackPU.transform.DOScaleY(tempScaleY,0.2f);

            UIManager.instance.frameHoldWeapon.SetActive(false);
            if(InGameManager.instance.sceneName == "Miniboss")
                UIManager.instance.framePU.SetActive(false);
        }
    }
    /// <summary>
    /// Destroys every tracked component and empties the list; PUSpeed's OnDestroy still undoes its
    /// effects if its timer is running.
    /// </summary>
    public void RemoveAllPowerUp(){
        foreach (Component PUComponent in arrPUComponent){
            Destroy(PUComponent);
        }
        arrPUComponent.Clear();
    }

    /// <summary>
    /// The two branches differ only in the name prefix; the last matching entry is removed from the
    /// list.
    /// </summary>
    public void RemovePowerUp(string puName, string puType){
        string puComponentName;
        if(puType == "Weapon"){
            puComponentName = "PUArok"+puName;
            Component TempPUComponent = null;
            foreach (Component PUComponent in arrPUComponent){
                if(PUComponent != null)
                    if(PUComponent.GetType().Name == puComponentName){
                        TempPUComponent = PUComponent;
                    }

            }
            arrPUComponent.Remove(TempPUComponent);
        }else{
            puComponentName = "PU"+puName;
            Component TempPUComponent = null;
            foreach (Component PUComponent in arrPUComponent){
                if(PUComponent != null)
                    if(PUComponent.GetType().Name == puComponentName){
                        TempPUComponent = PUComponent;
                    }
            }
            arrPUComponent.Remove(TempPUComponent);
        }
        // Destroys a component of that type on this object even when no list entry matched.
        Destroy(GetComponent(puComponentName));
    }
}
