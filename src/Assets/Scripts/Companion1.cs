/*
 * Provides the companion's firing step, working entirely through Companion.instance. Shoot fires
 * one pooled bullet at the current target, or returns to idle if there is no target. ShootEnd
 * always returns to idle by choosing a new hover offset and restarting the "attacking" cooldown
 * that CompanionMove1 waits on.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Companion1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Shoot()
    {
        if(Companion.instance.target != null)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"), 0);

            // Atan2(dy, dx) gives the aim angle in radians toward the target. For example, a
            // target 3 units right and 3 units up gives π/4.
            var angle = Mathf.Atan2(Companion.instance.target.transform.position.y - transform.position.y, Companion.instance.target.transform.position.x - transform.position.x);
            var bullet = BulletCharPool.Spawn(LevelManager.instance.bulletChar, new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, 1f);
            // Bullet speed is 70% of c2WpnSpeed1 and damage comes from Companion.damage. The
            // bullet fades after 0.5 s and passes through walls and jump-through platforms.
            bullet.GetComponent<BulletBehavior>().speed = Char2Cfg.instance.c2WpnSpeed1 * 0.7f;
            bullet.GetComponent<BulletChar>().damage = Companion.instance.damage;
            bullet.GetComponent<BulletBehavior>().duration.AddDuration("fade", .5f);
            bullet.GetComponent<BulletBehavior>().animator.Play("Bullet0");
            bullet.GetComponent<BulletBehavior>().isThroughWall = true;
            bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
        }
        else
        {
            // This is the same reset as ShootEnd, so a missing target ends the attack without
            // firing.
            Companion.instance.targetPosX = UnityEngine.Random.Range(-1.5f, 1.5f);
            Companion.instance.targetPosY = UnityEngine.Random.Range(1f, 2f);

            Companion.instance.isAttacking = false;
            Companion.instance.isChasingEnemy = false;
            Companion.instance.myAnimator.Play("Idle");
            Companion.instance.duration.AddDuration("attacking", Companion.instance.attackingDuration);
        }
    }

    public void ShootEnd()
    {
        Companion.instance.targetPosX = UnityEngine.Random.Range(-1.5f, 1.5f);
        Companion.instance.targetPosY = UnityEngine.Random.Range(1f, 2f);

        Companion.instance.isAttacking = false;
        Companion.instance.isChasingEnemy = false;
        Companion.instance.myAnimator.Play("Idle");
        Companion.instance.duration.AddDuration("attacking", Companion.instance.attackingDuration);
    }
}
