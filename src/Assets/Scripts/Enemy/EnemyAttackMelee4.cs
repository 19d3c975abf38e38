/*
 * A slam enemy. While idle it turns toward the character. When its weapon comes within 4 units of
 * a point above the character and no cooldown runs, it starts a 1 s "AttackReady" and a 4.5 s
 * "DelayAttack". When "AttackReady" ends it plays "Attack" and sets isAttack, which locks facing
 * until EndAttack clears it. The parameterless methods show and hide the weapon around the slam.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackMelee4 : MonoBehaviour
{
    public Enemy myEnemy;
    public GameObject weapon;
    
    public Animator myAnimator;
    public bool isAttacking;

    public GameObject slamEffect;
    
    // Start is called before the first frame update
    void Start()
    {
        myEnemy = GetComponent<Enemy>();
        myAnimator = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        // Facing is frozen while attacking or hit, so the swing keeps its direction.
        if (myEnemy.timePaused == false && myEnemy.objectPaused == false && myEnemy.isFacingChar == true && myEnemy.isGetHit == false && myEnemy.isAttack == false)
        {
            if (transform.position.x < CharManager.instance.transform.position.x)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
            else
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
            }
        }


        if (!myEnemy.duration.IsRunning("DelayAttack") && Vector2.Distance(weapon.transform.position, new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 1)) < 4)
        {
            
            myEnemy.duration.AddDuration("AttackReady", 1);
            // The 4.5 s cooldown includes the 1 s wind-up, so the next check can pass about 3.5 s
            // after the swing starts.
            myEnemy.duration.AddDuration("DelayAttack", 4.5f);
        }

        if (myEnemy.duration.OnEnded("AttackReady"))
        {
            myAnimator.Play("Attack");
            myEnemy.isAttack = true;
        }
    }

    void EnableColisionWeapon()
    {
        // The slam shakes the camera, plays its sound and shows both the weapon and the slam
        // effect; only the weapon is hidden again below.
        MainCamera.instance.CamShakePreset(false, "HitShake");
        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("sandwormAttack"));
        weapon.SetActive(true);
        slamEffect.SetActive(true);
    }
    
    void DisableColisionWeapon()
    {
        weapon.SetActive(false);
    }

    void EndAttack()
    {
        myEnemy.isAttack = false;
    }
}
