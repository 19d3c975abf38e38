/*
 * Deals damage when this trigger touches an object tagged Enemies that has an Enemy component. A
 * 0.3 second DelayCannotGetHit timer on the enemy blocks repeat hits unless withoutDelay is set. A
 * hit computes damage from the base value and character bonuses, feeds the combo counter and plays
 * effects. It kills the enemy when its hp falls to 0 or below.
 */
using UnityEngine;

public class OverlapEnemy : MonoBehaviour
{
    public int damage;
    public bool withoutDelay;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Enemies")
        {
            if (other.GetComponent<Enemy>() != null)
            {
                Enemy enemy = other.GetComponent<Enemy>();
                // withoutDelay bypasses the cooldown check but still restarts the cooldown.
                if (!enemy.duration.IsRunning("DelayCannotGetHit") || withoutDelay)
                {
                    
                    enemy.duration.AddDuration("DelayCannotGetHit", 0.3f);
                   
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
                    // Integer Random.Range excludes its upper bound, so one of PlayerScratch1 to
                    // PlayerScratch3 is played.
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("PlayerScratch" + Mathf.FloorToInt(Random.Range(1, 4))));
                    
                    // Integer Random.Range(-1, 1) adds -1 or 0. Example: base damage 10, no
                    // bonuses and a roll of -1 give 9 damage and 4 combo points (9 * 0.5 floored).
                    float dmgDefend = damage + Random.Range(-1, 1);
                    dmgDefend = CharStatsManager.instance.AddingBonusDamageByEnemy(dmgDefend, enemy);
                    if (WeaponManager.instance.weaponType != WeaponManager.WeaponType.Hunter)
                    {
                        dmgDefend += CharStatsManager.instance.bnsDmgAllWeapon;
                    }

                    enemy.GetHit(Mathf.FloorToInt(dmgDefend), 3f);
                    
                    ComboHitManager.instance.IncreaseCounterComboHit(Mathf.FloorToInt((dmgDefend * 0.5f)));

                    if (enemy.isBoss)
                    {
                        enemy.BossHit(0.2f);
                    }
                    else
                    {
                        enemy.ColorToRed(0.3f);
                    }
                    enemy.HitStop(0.5f);

                    if (enemy.centerPoint != null)
                    {
                        ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, enemy.centerPoint.transform.position, transform.rotation, CharManager.instance.transform.localScale, Random.Range(1, 3));
                    }
                    else
                    {
                        ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, other.transform.position, transform.rotation, CharManager.instance.transform.localScale, Random.Range(1, 3));
                    }

                    // hp is read after GetHit, so this hit can be the killing one.
                    if (other.GetComponent<Enemy>().hp <= 0)
                    {
                        MainCamera.instance.CamShakePreset(false, "DeadShake");
                        other.GetComponent<Enemy>().Dead(1);
                    }
                    else
                    {
                        MainCamera.instance.CamShakePreset(false, "HitShake");
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
