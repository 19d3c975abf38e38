/*
 * A flying enemy that fires a fan of seven pooled bullets at the character. "AttackInitDelay"
 * ending starts "AttackFlyRange" for 2.5–3.5 s, and that timer's end sets isAttack. While
 * attacking and allowed to face, the enemy turns toward the character each physics step.
 * SpawnBullet runs a coroutine that places and aims each bullet in turn. AttackEnded re-arms
 * "AttackFlyRange" and restores speed, which repeats the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyAttackFlyMelee8 : MonoBehaviour
{
    // Start is called before the first frame update
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;
    public List<BulletBehavior> bullet = new List<BulletBehavior>();

    void Start()
    {
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();

        // The bullets move to the character's parent so that they no longer follow the enemy's
        // transform. The list must hold at least seven entries.
        for(int i = 0; i < 7; i++)
        {
            bullet[i].transform.parent = CharManager.instance.transform.parent;
        }
    }

    private void FixedUpdate()
    {
        if (myEnemy.duration.OnEnded("AttackInitDelay"))
        {
            myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(2.5f, 3.5f));
        }

        if (myEnemy.duration.OnEnded("AttackFlyRange"))
        {
            myEnemy.isAttack = true;
        }

        // With the character to the right, scale.x becomes positive, or negative when mirrored;
        // the opposite side flips both.
        if (myEnemy.timePaused == false && myEnemy.objectPaused == false && myEnemy.isAttack == true && myEnemy.isFacingChar == true)
        {
            if (transform.position.x < CharManager.instance.transform.position.x)
            {
                if (myEnemy.mirrored == true)
                {
                    transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                else
                {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
            }
            else
            {
                if (myEnemy.mirrored == true)
                {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
            }
        }
    }

    public void SpawnBullet()
    {
        StartCoroutine(BulletShow());
    }

    public IEnumerator BulletShow()
    {
        for (int i = 0; i < 7; i++)
        {
            InputGameManager.instance.VibrateGamepad(0.25f, 0.51f, 0, 0, 0);

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
            // This is the angle toward the character in degrees plus (i-3)*10, so the bullets
            // spread from -30° to +30° in 10° steps, with i = 3 aimed straight. The aim is taken
            // again for each bullet because the loop waits between shots.
            bullet[i].angleMoveDeg = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y, CharManager.instance.transform.position.x - transform.position.x) * 180.0f / Mathf.PI + (i - 3) * 10;
            bullet[i].angleMoveRad = bullet[i].angleMoveDeg / 180.0f * Mathf.PI;
            bullet[i].gameObject.SetActive(true);
            bullet[i].enabled = true;
            bullet[i].transform.position = myEnemy.centerPoint.position;
            bullet[i].isDestroyed = false;
            bullet[i].transform.eulerAngles = new Vector3(0, 0, bullet[i].angleMoveDeg);

            // Each bullet carries its own 2 s "DisableBullet" timer, which ends its life.
            bullet[i].duration.AddDuration("DisableBullet", 2);

            // The waits are i*0.015 s, so the first wait is 0 and the seven shots spread over
            // about 0.315 s.
            yield return new WaitForSeconds(i * 0.015f); 
        }
    }

    public void AttackEnded()
    {
        // Re-arming here is what makes the enemy fire again after another 2.5–3.5 s.
        myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(2.5f, 3.5f));

        myEnemy.isAttack = false;
        myEnemy.speed = myEnemy.maxSpeed; ;
    }
}
