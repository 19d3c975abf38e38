/*
 * Applies claw-laser damage to enemies that enter this trigger, but only while the character's
 * base animator layer is in state "Char1ClawJump42". Bosses, mini-bosses and Snake enemies take a
 * quarter of c1LsrDmg plus a 0 to 2 random bonus; other enemies take the full amount and flash
 * red. Every hit enemy also gets a hit stop, an impact effect, ten combo points and a sound. A
 * killing hit adds a stat, shakes the camera and calls Dead.
 */
using UnityEngine;

public class LaserRoll : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The tag is checked first, then the Enemy component.
        if (other.gameObject.tag == "Enemies")
        {
            // Enemies without an Enemy component, or with "DelayCannotGetHit" still running, are
            // ignored.
            if (other.GetComponent<Enemy>() != null && !other.GetComponent<Enemy>().duration.IsRunning("DelayCannotGetHit"))
            {
                // Enemies already at 0 hp or below are skipped, so a corpse is not hit again.
                if (CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1ClawJump42")
                    && other.GetComponent<Enemy>().hp > 0
                )
                {
                    //SFX
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load(
                            "PlayerScratch" + Mathf.FloorToInt(UnityEngine.Random.Range(0, 4))
                        )
                    );

                    // The integer Random.Range(0, 4) above yields 0 to 3, which picks one of four
                    // scratch sounds.
                    SoundManagerScript.instance.PlaySFX(
                        SoundManagerScript.instance.Load("hit")
                    );

                    //Get Damage
                    if (other.GetComponent<Enemy>().isBoss)
                    {
                        // All operands are ints, so the division truncates before FloorToInt. With
                        // c1LsrDmg 10 the roll gives 10 to 12, and /4 gives 2, 2 or 3.
                        other.GetComponent<Enemy>().GetHit(Mathf.FloorToInt((Char1Cfg.instance.c1LsrDmg + UnityEngine.Random.Range(0,3) )/4), 3f);
                        other.GetComponent<Enemy>().BossHit(0.2f);
                    }
                    else 
                    {
                        if(other.GetComponent<Enemy>().isMiniBoss)
                        {
                            // Mini-bosses take the same quarter damage as bosses but still get the
                            // red flash below.
                            other.GetComponent<Enemy>().GetHit(Mathf.FloorToInt((Char1Cfg.instance.c1LsrDmg + UnityEngine.Random.Range(0,3) )/4), 3f);
                        }
                        else if (other.GetComponent<Snake>() != null)
                        { //Is Snake
                            other.GetComponent<Enemy>().GetHit(Mathf.FloorToInt((Char1Cfg.instance.c1LsrDmg + UnityEngine.Random.Range(0, 3)) /4),3f);
                        }
                        else
                        { //Other from Snake
                            // Ordinary enemies take the full 10 to 12 from the same example.
                            other.GetComponent<Enemy>().GetHit(Char1Cfg.instance.c1LsrDmg + UnityEngine.Random.Range(0, 3),3f);
                        }
                        other.GetComponent<Enemy>().ColorToRed(0.3f);
                    }

                    // Every damaged enemy gets a hit stop, bosses included.
                    other.GetComponent<Enemy>().HitStop(0.5f);

                    //Visual Fx
                    if (other.GetComponent<Enemy>().centerPoint != null)
                    {
                        // Uses centerPoint when the enemy has one, otherwise the collider's own
                        // position. The random variant is 1 or 2.
                        ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit,
                            other.GetComponent<Enemy>().centerPoint.transform.position, transform.rotation,
                            CharManager.instance.transform.localScale, UnityEngine.Random.Range(1,3));
                    }
                    else
                    {
                        ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit,
                            other.transform.position, transform.rotation,
                            CharManager.instance.transform.localScale, UnityEngine.Random.Range(1,3));
                    }

                    ComboHitManager.instance.IncreaseCounterComboHit(10);
                    
                    // Checked after GetHit, so this hit's damage decides between the death path
                    // and a plain hit shake.
                    if (other.GetComponent<Enemy>().hp <= 0)
                    {
                        AchievementCfg.instance.SubmitStats("STA_Slaughter", 1);
                        MainCamera.instance.CamShakePreset(false, "DeadShake");
                        other.GetComponent<Enemy>().Dead(1);
                        
                    }else{
                        MainCamera.instance.CamShakePreset(false, "HitShake");

                    }
                }
            }
        }
    }
}
