/*
 * Computes the character's hit damage for combo step 1, 2 or 3 from per-step values plus flat
 * power-up, talent and relic bonuses.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public static DamageManager instance;
    public float damage;
    public float damageCombo1;
    public float damageCombo2;
    public float damageCombo3;
    public float damageHellbreak;
    public float addPUDamage;
    public float addTalentDamage;

    void Awake(){
        if (instance == null)
        {
            instance = this;
        }else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Rolls 0 to 99, so chanceDoubleDmg 25 doubles the hit on 25 of 100 rolls. Only the step value
    /// doubles, not the flat bonuses. Any other attackType returns the previous damage unchanged.
    /// </summary>
    public float CharDamageByType(int attackType){
        int x = 1;
        int y = Random.Range(0, 100);

        if (RelicManager.instance.chanceDoubleDmg > y)
        {
            x = 2;
        }


        if (attackType == 1)
        {
            damage = (damageCombo1*x) + addPUDamage + addTalentDamage + RelicManager.instance.relicDamage;
        }else if(attackType == 2)
        {
            damage = (damageCombo2*x) + addPUDamage + addTalentDamage + RelicManager.instance.relicDamage;
           
            
        }else if(attackType == 3)
        {
            damage = (damageCombo3*x) + addPUDamage + addTalentDamage + RelicManager.instance.relicDamage;
        }

        return damage;
    }
}
