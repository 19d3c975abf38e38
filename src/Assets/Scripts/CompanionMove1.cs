/*
 * Handles movement and targeting for the companion, writing into the Companion component on the
 * same object. Start sets the stats, starts the "attacking" and "changePos" timers, and places the
 * companion at a random offset above CharManager. Each FixedUpdate either hovers near the
 * character, picking a new offset whenever "changePos" ends, or, after "attacking" ends, chases
 * the target and plays "Shoot" once within 3 units. Companion1 ends an attack and restarts the
 * cycle.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class CompanionMove1 : MonoBehaviour
{
    public Companion myComp;
    // Start is called before the first frame update
    void Start()
    {
        myComp = GetComponent<Companion>();

        myComp.damage = 10;
        myComp.speed = 5;

        myComp.rangeTarget = 7f;

        // With these values the companion searches for a target every 4 s, changes its hover spot
        // every 2 s and moves at 5 units per second.
        myComp.attackingDuration = 4f;
        myComp.changePosDuration = 2f;

        myComp.targetPosX = UnityEngine.Random.Range(-1.5f, 1.5f);
        myComp.targetPosY = UnityEngine.Random.Range(1f, 2f);

        myComp.duration.AddDuration("attacking", myComp.attackingDuration);
        myComp.duration.AddDuration("changePos", myComp.changePosDuration);

        myComp.transform.position = new Vector2(CharManager.instance.transform.position.x + myComp.targetPosX, CharManager.instance.transform.position.y + myComp.targetPosY);
    }

    void FixedUpdate()
    {
        if (myComp.duration.OnEnded("attacking"))
        {
            myComp.isChasingEnemy = true;
            var targetFound = false;
            // Takes the first enemy in arrEnemy order that is alive, not breakable and within 7
            // units of the character, not of the companion. If none qualifies, target keeps its
            // previous value but isChasingEnemy is still set.
            foreach(Enemy enemy in LevelManager.instance.arrEnemy)
            {
                if(targetFound == false && enemy.hp > 0 && Vector2.Distance((Vector2)CharManager.instance.transform.position, (Vector2)enemy.transform.position) <= myComp.rangeTarget && enemy.isBreakableObject == false)
                {
                    targetFound = true;
                    myComp.target = null;
                    myComp.target = enemy;
                }
            }
        }

        if (!myComp.isChasingEnemy)
        {
            if (myComp.duration.OnEnded("changePos"))
            {
                myComp.duration.AddDuration("changePos", myComp.changePosDuration);
                // Range(0, 2) on ints returns 0 or 1, giving a side offset of either -1.5 to -1 or
                // 1 to 1.5, and a height of 1 to 2 units above.
                if(UnityEngine.Random.Range(0, 2) == 0)
                {
                    myComp.targetPosX = UnityEngine.Random.Range(-1.5f, -1f);
                } else
                {
                    myComp.targetPosX = UnityEngine.Random.Range(1f, 1.5f);
                }

                myComp.targetPosY = UnityEngine.Random.Range(1f, 2f);
            }

            // Copies the character's x scale so the companion faces the same way.
            myComp.mySprite.transform.localScale = new Vector2(CharManager.instance.transform.localScale.x, myComp.mySprite.transform.localScale.y);

            float step = myComp.speed * Time.deltaTime; // calculate distance to move
            myComp.transform.position = Vector3.MoveTowards(myComp.transform.position, new Vector2(CharManager.instance.transform.position.x + myComp.targetPosX, CharManager.instance.transform.position.y + myComp.targetPosY), step);
        }
        else
        {
            // A null target, including one Unity has destroyed, sends the companion back to idle
            // with half the cooldown (2 s with the values set in Start).
            if(myComp.target == null)
            {
                Companion.instance.isAttacking = false;
                Companion.instance.isChasingEnemy = false;
                Companion.instance.myAnimator.Play("Idle");
                Companion.instance.duration.AddDuration("attacking", Companion.instance.attackingDuration / 2);
            }
            else
            {
                if (transform.position.x > myComp.target.transform.position.x)
                {
                    myComp.mySprite.transform.localScale = new Vector2(-1, myComp.mySprite.transform.localScale.y);
                }
                else
                {
                    myComp.mySprite.transform.localScale = new Vector2(1, myComp.mySprite.transform.localScale.y);
                }

                float step = myComp.speed * Time.deltaTime; // calculate distance to move
                myComp.transform.position = Vector3.MoveTowards(myComp.transform.position, new Vector2(myComp.target.transform.position.x + myComp.targetPosX, myComp.target.transform.position.y + myComp.targetPosY), step);

                // The companion fires only when it is not already attacking and the target is
                // alive and within 3 units. The offsets are reset to the current displacement from
                // the target, so MoveTowards then holds the companion where it stands relative to
                // the target.
                if(!myComp.isAttacking && myComp.target.hp > 0 && Vector2.Distance(transform.position, myComp.target.transform.position) <= 3)
                {
                    if(InGameManager.instance.isPlayScene == false)
                    {
                        myComp.isAttacking = true;
                        myComp.myAnimator.Play("Shoot");
                    }

                    myComp.targetPosX = transform.position.x - myComp.target.transform.position.x;
                    myComp.targetPosY = transform.position.y - myComp.target.transform.position.y;
                }
            }
        }
    }
}
