/*
 * Deals damage to the player from a hazard or projectile collider, scaling the damage once in
 * Start for traps and spikes. Start also disables the box collider, which OnBecameVisible and
 * OnBecameInvisible then toggle with on-screen visibility unless disableOutScreen is set. Update
 * watches for platform contact to play a one-time explosion or destroy rootObject. OnTriggerStay2D
 * hits the player while they overlap and can be damaged, then triggers the same explosion or
 * destruction.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OverlapHitChar : MonoBehaviour {
    
    /// <summary>
    /// Base damage. Start replaces it with the root Enemy's damage when rootEnemy is set, then
    /// scales it.
    /// </summary>
    public float        damage = 10f;
    public bool spike;
    public bool trap;
    
    
    public bool    disableOutScreen;
    
    public string cek = "";
    
    public Enemy rootEnemy;
    public GameObject rootObject;
    public bool destroyOnCol;
    public bool throughInvincible = false;
    
    
    public LayerMask lyrPlatform;
    public bool isOnTriggerEnter = false;
    
    /// <summary>
    /// The first contact becomes an explosion; explode records that it happened so it plays only
    /// once.
    /// </summary>
    public bool explodeOnCol = false;
    public bool explode;
    /// <summary>
    /// World y the object snaps to when it explodes on a platform.
    /// </summary>
    public float explodePos = 0;
    
    
    BoxCollider2D colider;
    
    public string sfxExplode;
    
    void Start() {
        if (rootEnemy != null) {
            damage = rootEnemy.GetComponent<Enemy>().damage;
            
        }
        if (transform.localEulerAngles.z < 0) {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y, transform.localEulerAngles.z + 360);
        }
        
        
        // Trap damage scales with the game cycle, then gains a rounded extra share. For example,
        // damage 10, gameCycle 2 and addTrapsDmg 0.25 give 20, then 20 + 5 = 25.
        if (trap) {
            damage *= GlobalCfg.instance.gameCycle;
            
            damage += Mathf.RoundToInt(damage * GameCfg.instance.addTrapsDmg);
        }
        
        if (spike) {
            // Applied after any trap scaling: multiplied by the relic multiplier and rounded to a
            // whole number.
            damage = Mathf.RoundToInt(damage * RelicManager.instance.multiplySpikeDmg);
        }
        
        colider = GetComponent<BoxCollider2D>();
        
        // The collider starts disabled, so nothing is hit until a renderer on this object becomes
        // visible; with disableOutScreen it keeps its authored state.
        if (colider != null && !disableOutScreen) {
            colider.enabled = false;
        }
        
        explode = false;
    }
    
    /// <summary>
    /// Unity calls these when a renderer on this object leaves or enters any camera's view,
    /// including the editor Scene view.
    /// </summary>
    void OnBecameInvisible() {
        if (colider != null && !disableOutScreen) {
            colider.enabled = false;
        }
    }
    
    void OnBecameVisible() {
        if (colider != null && !disableOutScreen) {
            colider.enabled = true;
        }
    }
    
    
    /// <summary>
    /// Requires a BoxCollider2D on this object, since colider is used here without a null check.
    /// </summary>
    void EnableColision() {
        colider.enabled = true;
    }
    
    void DisableColision() {
        colider.enabled = false;
    }
    
    void Update() {
        // Checks a 0.2 radius circle at the pivot against platforms. The first overlap explodes
        // when explodeOnCol is set. Any later overlap, or every overlap without explodeOnCol,
        // destroys rootObject if destroyOnCol is set.
        if (Physics2D.OverlapCircle(transform.position, 0.2f, lyrPlatform)){
            if (explodeOnCol && !explode) {
                explode = true;
                transform.DOKill();
                // DOScale with duration 0 sets all axes to 1.5 at once, after DOKill has stopped
                // tweens that would overwrite it.
                transform.DOScale(1.5f,0);
                transform.position = new Vector2(transform.position.x,explodePos);
                transform.localEulerAngles = new Vector3(0, 0, 0);
                GetComponent<Animator>().Play("Explode");
                MainCamera.instance.CamShakePreset(false,"MiniExplode");
                if (sfxExplode != "") {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load(sfxExplode), 0);
                }
            }
            else {
                if (destroyOnCol && rootObject != null) {
                    Destroy (rootObject);
                }
            }
        }
    }
    
    /// <summary>
    /// Fires on every physics step while the player overlaps. No damage is applied while the player
    /// is already hit, flashing, in hellbreak, rolling claw or invincible, or while pauseAnimAcc is
    /// set.
    /// </summary>
    void OnTriggerStay2D (Collider2D other)   {
        if (other.gameObject.tag == "Player" && gameObject.activeSelf &&
                !TimeScaleManager.instance.pauseAnimAcc && 
                !CharManager.instance.platform.isGetHit &&
                !CharManager.instance.platform.isFlashing &&
                !CharManager.instance.hellbreak.isHellbreak &&
                !CharManager.instance.platform.isRollingClaw &&
                !CharManager.instance.invincible) {
            
            if (spike) {
                if (!RelicManager.instance.immuneSpike) {
                    // A spike within 40 degrees of upright hurts only when the player's y plus 0.4
                    // reaches the spike's y, so a player more than 0.4 below is safe. Spikes at
                    // other angles hurt on any contact.
                    if (transform.localEulerAngles.z>=320 || transform.localEulerAngles.z <= 40) {
                        Debug.Log(CharManager.instance.gameObject.transform.position.y+"   -    "+gameObject.transform.position.y);
                        if (CharManager.instance.gameObject.transform.position.y+0.4f >= gameObject.transform.position.y) {
                            // Random.Range(-1, 2) with ints yields -1, 0 or 1, so damage 25 deals
                            // 24, 25 or 26, and damage 10.5 floors to 9, 10 or 11.
                            CharManager.instance.GetHit(Mathf.FloorToInt(damage + Random.Range(-1, 2)),throughInvincible);
                        }
                    }
                    else {
                        Debug.Log("2 : "+transform.localEulerAngles.z);
                        CharManager.instance.GetHit(Mathf.FloorToInt(damage + Random.Range(-1, 2)),throughInvincible);
                    }
                }
            }
            else {
                CharManager.instance.GetHit(Mathf.FloorToInt(damage + Random.Range(-1, 2)),throughInvincible);
                
                // Unlike the platform explosion, this one keeps the object's current position.
                if (explodeOnCol && !explode) {
                    transform.DOKill();
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                    transform.DOScale(1.5f,0);
                    GetComponent<Animator>().Play("Explode");
                    MainCamera.instance.CamShakePreset(false,"MiniExplode");
                    explode = true;
                    if (sfxExplode != "") {
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load(sfxExplode), 0);
                    }
                }
                else {
                    if (destroyOnCol && rootObject != null) {
                        Destroy (rootObject);
                    }
                }
            }
        }
    }
}
