/*
 * A whip enemy. When its weapon is within 4 units of a point one unit above the character and no
 * "DelayAttack" runs, it starts a 1 s "Whip" and a 6 s cooldown. When "Whip" ends, it aims the
 * weapon at the character and shows it. On destruction by death, while the player still has hp, it
 * splits into three Enemy3 instances.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackMelee3 : MonoBehaviour
{
    public Enemy myEnemy;
    public GameObject weapon;
    private PolygonCollider2D weaponColider;
    public float angleTarget;

    // Start is called before the first frame update
    void Start()
    {
        myEnemy = GetComponent<Enemy>();
        weaponColider = weapon.GetComponent<PolygonCollider2D>();
    }

    void FixedUpdate()
    {
        // The distance is taken from the weapon, not the enemy body, to a point one unit above the
        // character's origin.
        if(!myEnemy.duration.IsRunning("DelayAttack") && Vector2.Distance(weapon.transform.position, new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 1)) < 4 )
        {
            myEnemy.duration.AddDuration("Whip", 1);
            myEnemy.duration.AddDuration("DelayAttack", 6);
        }

        // If enemy time is paused as "Whip" ends, the weapon is not shown.
        if (myEnemy.duration.OnEnded("Whip") && TimeScaleManager.instance.pauseEnemyTime == false)
        {
            // With the character directly to the right, atan2 gives 0°, and the added 15 makes the
            // weapon angle 15°.
            angleTarget = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y, CharManager.instance.transform.position.x - transform.position.x) * 180.0f / Mathf.PI + 15;
            weapon.SetActive(true);
            weaponColider.enabled = false;
            weapon.transform.eulerAngles = new Vector3(0, 0, angleTarget);
        }
    }

    private void OnDestroy()
    {
        // Nothing spawns if the player has no hp left, or if this enemy is removed with hp above
        // 0.
        if (HPManager.instance.GetHp() > 0 && myEnemy.hp <= 0)
        {
            for (int i = 0; i < 3; i++)
            {
                // Each spawn is parented like this enemy, registered in LevelManager.arrEnemy,
                // told to spread out and given short hellbreak and hit delays. It drops 2 mini
                // souls and no big soul.
                GameObject enemy3Prefab = Instantiate(Resources.Load("Enemies/Enemy3"), transform.position, default(Quaternion), transform.parent) as GameObject;
                Enemy enemy3 = enemy3Prefab.GetComponent<Enemy>();
                LevelManager.instance.arrEnemy.Add(enemy3);
                enemy3.GetComponent<EnemyFlyMove1>().spreadOut = true;
                enemy3.duration.AddDuration("DelayHellbreak", 0.5f);
                enemy3.duration.AddDuration("DelayCannotGetHit", 0.3f);
                enemy3.newSpawnMiniSoul = 2;
                enemy3.newSpawnBigSoul = 0;
            }
        }
    }
}
