/*
 * Singleton data holder for the companion, whose target, offsets, flags, timers and settings are
 * read and written by CompanionMove1 and Companion1. Awake caches the DurationObj and the
 * SpriteRenderer of mySprite. Start destroys the companion when RelicManager reports it inactive.
 */
using UnityEngine;

public class Companion : MonoBehaviour
{
    public static Companion instance = null;
    public SpriteRenderer spriteRender;
    public Animator myAnimator;
    public GameObject mySprite;

    public int damage;
    public float speed;

    public DurationObj duration;

    public float targetPosX;
    public float targetPosY;

    public bool isAttacking;
    public bool isChasingEnemy;
    public Enemy target;

    public float attackingDuration;
    public float changePosDuration;

    public float rangeTarget;

    void Awake()
    {
        if (instance == null) { instance = this; }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        duration = GetComponent<DurationObj>();
        // mySprite must be assigned in the Inspector before Awake runs.
        spriteRender = mySprite.GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (RelicManager.instance.compActive == false)
        {
            Destroy(instance.gameObject);
        }
    }

    void FixedUpdate()
    {
    }
}
