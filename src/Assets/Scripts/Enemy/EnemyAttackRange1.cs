/*
 * Lets a flying enemy fire aimed shots at the character: one bullet, an instant fan (burst), or a
 * spread fired one bullet every 0.05 s. FixedUpdate sets isAttack through the AttackFlyRange timer
 * and sends out the rest of a spread. SpawnBullet and AttackEnded are public entry points:
 * SpawnBullet fires, and AttackEnded waits 4 to 5 s before the next try. ctrBullet is shared
 * between SpawnBullet and FixedUpdate and counts how far a spread has got.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class EnemyAttackRange1 : MonoBehaviour
{
    public EnemyFlyMove1 enemyPlatform;
    public Enemy myEnemy;
    public int totalBullet = 1;
    public float bulletScale = 1f;
    /// <summary>
    /// -1 keeps the bullet's default animation. Any other value plays "BulletEnemy" plus that
    /// number, and only for single shots.
    /// </summary>
    public int bulletType = -1;
    /// <summary>
    /// -1 leaves bullet lifetime unchanged. Only single shots use this.
    /// </summary>
    public int destroyDuration = -1;
    public int ctrBullet;
    public bool bulletThroughJumpPltf, bulletThroughPltf, burstType;
    public float bulletSize = 0.1f;

    void Start()
    {
        enemyPlatform = GetComponent<EnemyFlyMove1>();
        myEnemy = GetComponent<Enemy>();
    }

    void FixedUpdate()
    {
        // While AttackInitDelay runs, AttackFlyRange is re-added on every step.
        if (myEnemy.duration.IsRunning("AttackInitDelay")) {
            myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(1, 2));
        }

        if (myEnemy.duration.OnEnded("AttackFlyRange"))
        {
            // Attacks only when the character is within 16 units. If not, it checks again after 4
            // to 5 s.
            if(Vector2.Distance(CharManager.instance.transform.position, transform.position) < 16)
            {
                myEnemy.isAttack = true;
            }
            else
            {
                myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(4f, 5f));
                myEnemy.isAttack = false;
            }
        }


        // Sends out the rest of a spread: one bullet each time the 0.05 s timer ends, until
        // ctrBullet reaches totalBullet. With 5 bullets, four come from here after the first.
        if (myEnemy.duration.OnEnded("SpawnBullet") && ctrBullet < totalBullet)
        {
            SpawnMultipleBullet();
            myEnemy.duration.AddDuration("SpawnBullet", 0.05f);
            ctrBullet++;
        }
    }

    public void SpawnBullet()
    {
        // The integer overload gives -1, 0, 1 or 2. The same value is added to both x and y of the
        // aim vector, so the aim moves off the character's centre.
        int randOffset = Random.Range(-1, 3);
        if (totalBullet == 1)
        {
            // Atan2 already returns radians, so this path passes the angle without a degree
            // conversion. It also passes 12 where the spread paths pass 1.
            float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + randOffset, CharManager.instance.transform.position.x - transform.position.x + randOffset);
            BulletBehavior b = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 12, bulletScale, bulletThroughJumpPltf).GetComponent<BulletBehavior>();
            b.damage = myEnemy.damage;
            if (bulletType != -1)
            {
                b.GetComponent<Animator>().Play("BulletEnemy" + bulletType);
            }
            // The hit radius is bulletSize plus 0.2, so the default 0.1 gives 0.3.
            b.GetComponent<CircleCollider2D>().radius = bulletSize + 0.2f;
            b.size = bulletSize;
            b.isThroughWall = bulletThroughPltf;
            b.isThroughJumpThr = bulletThroughJumpPltf;
            if (destroyDuration != -1 && b.duration != null)
            {
                b.duration.AddDuration("DestroyBullet", destroyDuration);
            }
        }
        else
        {
            if (burstType)
            {
                SpawnBurstBullet();
            }
            else
            {
                // Starts a timed spread: the counter is reset, the first bullet fires now, and
                // FixedUpdate fires the others.
                ctrBullet = 0;
                myEnemy.duration.AddDuration("SpawnBullet", 0.05f);
                SpawnMultipleBullet();
                ctrBullet++;
            }
        }

        // The sound plays only within 25 units of the character.
        if (Vector2.Distance(myEnemy.transform.position, CharManager.instance.transform.position) < 25)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
        }
    }

    public void SpawnBurstBullet()
    {
        int randOffset = Random.Range(-1, 3);
        // i runs from -1 to totalBullet-2, which makes totalBullet bullets 15 degrees apart. With
        // 3 bullets the offsets are -15, 0 and +15 degrees.
        for (int i = -1; i <= totalBullet - 2; i++)
        {
            float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + randOffset, CharManager.instance.transform.position.x - transform.position.x + randOffset) * 180 / Mathf.PI;

            angle += i * 15;

            angle = angle / 180 * Mathf.PI;
            BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, bulletScale, bulletThroughJumpPltf).GetComponent<BulletBehavior>().damage = myEnemy.damage;
        }
    }

    private void SpawnMultipleBullet()
    {
        // Each bullet in a spread draws its own offset, so every bullet's aim moves off centre
        // separately.
        int randOffset = Random.Range(-1, 3);
        // totalBullet / 2 is integer division before CeilToInt. With 5 bullets, ctrBullet 0 to 4
        // gives -2 to 2, or -36 to +36 degrees in 18-degree steps. With 4 bullets the offsets are
        // -36 to +18.
        int selfShoot = ctrBullet - Mathf.CeilToInt(totalBullet / 2);
        float angle = Mathf.Atan2(CharManager.instance.transform.position.y - transform.position.y + randOffset, CharManager.instance.transform.position.x - transform.position.x + randOffset) * 180 / Mathf.PI;
        angle += selfShoot * 18;
        angle = angle / 180 * Mathf.PI;
        BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, new Vector3(transform.position.x, transform.position.y, transform.position.z), angle, 1, bulletScale, bulletThroughJumpPltf).GetComponent<BulletBehavior>().damage = myEnemy.damage;
    }

    /// <summary>
    /// Makes FixedUpdate wait 4 to 5 s before the next range check.
    /// </summary>
    public void AttackEnded()
    {
        myEnemy.duration.AddDuration("AttackFlyRange", Random.Range(4f, 5f));
        myEnemy.isAttack = false;
    }
}
