/*
 * Runs a locus enemy's attack as a chain of named timers on its duration object. When the ready
 * timer ends it stops moving. One second later it aims at the character, and after 1.5 seconds
 * more it launches in a straight line with its damaging object enabled. Five seconds after launch,
 * or whenever hp reaches 0, the object is deactivated, and in the hp case hp is reset to 30.
 */
using UnityEngine;

public class Locus : MonoBehaviour
{
    public GameObject objDamaging;

    public Enemy myEnemy;
    public float angleDir;


    void Update()
    {
        if (myEnemy.GetComponent<EnemyFlyMove1>().spreadOut)
        {
            // While spreading out, the enemy spins 30 degrees each frame.
            myEnemy.transform.eulerAngles = new Vector3(0, 0, myEnemy.transform.eulerAngles.z - 30);
        }

        if (myEnemy.duration.OnEnded("AtttackReady"))
        {
            myEnemy.isMoving = false;
            myEnemy.duration.StopDuration("RunningMoving");

            myEnemy.duration.AddDuration("RunningIdle", 20f);

            myEnemy.duration.AddDuration("AttackReady2",  1f);
        }

        if (myEnemy.duration.OnEnded("AttackReady2"))
        {
            myEnemy.duration.AddDuration("Attacking", 1.5f);
            myEnemy.animator.Play("Attack");
            myEnemy.isFacingChar = false;
            myEnemy.transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1f);

            // Atan2 gives radians: a character straight above yields π/2, shown as a 90 degree
            // rotation, and the launch velocity (13 cos, 13 sin) becomes (0, 13), a speed of 13 in
            // that direction.
            angleDir = Mathf.Atan2(
                          CharManager.instance.transform.position.y - myEnemy.transform.position.y,
                          CharManager.instance.transform.position.x - myEnemy.transform.position.x
                          );

            myEnemy.transform.eulerAngles = new Vector3(0, 0, angleDir * 180f / Mathf.PI);
            myEnemy.stopMove = true;
        }

        if (myEnemy.duration.OnEnded("Attacking"))
        {
            objDamaging.SetActive(true);
            myEnemy.myRigidbody.velocity = new Vector3(13f * Mathf.Cos(angleDir), 13f * Mathf.Sin(angleDir));

            myEnemy.duration.AddDuration("DestroyLocus", 5f);

            myEnemy.canHellbreak = false;
            myEnemy.hellbreakable = false;
            myEnemy.canRollingClaw = false;
            myEnemy.rollingClawable = false;

        }

        if (myEnemy.duration.OnEnded("DestroyLocus"))
        {
            myEnemy.gameObject.SetActive(false);
        }

        if(myEnemy.hp <= 0)
        {
            myEnemy.gameObject.SetActive(false);
            myEnemy.hp = 30;
        }

    }


}
