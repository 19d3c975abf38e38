/*
 * Stretches a beam along its local right axis to reach the first platform in front of it, up to 50
 * units away, and spawns impact effects at that point while its collider is enabled. On each
 * physics step it raycasts, spawns an impact at most once per 0.1 seconds through its DurationObj,
 * and sets its x scale from the hit distance.
 */
using UnityEngine;

public class LaserEnemy : MonoBehaviour
{
    private const float RangedMax = 50f;

    public LayerMask lyrPlatform;
    public RaycastHit2D hit;
    public bool colision, stopped, isParentEnemy;
    public float dist;
    public DurationObj duration;

    // Use this for initialization
    void Start()
    {
        duration = GetComponent<DurationObj>();
        colision = false;
    }
    void Awake()
    {
        colision = false;
        stopped = false;
    }

    void FixedUpdate()
    {
        if (!stopped)
        {
            // While the beam is stopped, or the player is in hellbreak or rolling claw, hit keeps
            // its last value and the beam keeps its length.
            if (!CharManager.instance.hellbreak.isHellbreak && !CharManager.instance.platform.isRollingClaw)
            {
                hit = Physics2D.Raycast(transform.position, transform.right, RangedMax, lyrPlatform);
            }
        }

        if (GetComponent<BoxCollider2D>().enabled)
        {
            if (!duration.IsRunning("ShowImpact"))
            {
                duration.AddDuration("ShowImpact", 0.1f);
                GameObject bulletImpact = ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(hit.point.x, hit.point.y), "ColPlatBullet2");
                bulletImpact.transform.eulerAngles = transform.eulerAngles;
            }
        }

        if (isParentEnemy)
        {
            if (transform.parent.transform.localScale.x < 0)
            {
                // Dividing by 15 turns distance into scale, so a hit 30 units away gives 2. When
                // the parent is flipped the value is negated, which cancels the flip.
                dist = (-Vector2.Distance(new Vector2(hit.point.x, hit.point.y), transform.position)) / 15;
            }
            else
            {
                dist = Vector2.Distance(new Vector2(hit.point.x, hit.point.y), transform.position) / 15;
            }
        }
        else
        {
            dist = Vector2.Distance(new Vector2(hit.point.x, hit.point.y), transform.position) / 15;
        }

        transform.localScale = new Vector2(dist, transform.localScale.y);
    }
}
