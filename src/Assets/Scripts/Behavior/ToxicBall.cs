/*
 * Drives a toxic ball. OnEnable resets its state and launches it, and OnTriggerStay2D hurts the
 * player on contact. Update detects landing on a through-platform or a solid platform; there the
 * ball freezes, plays its explode animation, and may place a slime patch or burst into three more
 * balls. The exploding flag lets each path start only one explosion per activation. ExplodeEnd
 * deactivates the ball so the next OnEnable starts fresh.
 */
using UnityEngine;

public class ToxicBall : MonoBehaviour
{
    public int damage;
    public bool onlyFalling;

    public bool exploding;
    /// <summary>
    /// With ixExplodingBellowPlayer, readyToExploding starts false. It turns true only once the
    /// ball falls below the player's y plus distanceExplode, so platforms reached before then don't
    /// set it off.
    /// </summary>
    public bool ixExplodingBellowPlayer, readyToExploding = true;
    public int distanceExplode;
    public float widthExplode = 5, heightExplode = 15;
    public float size;

    public LayerMask lyrPlatform, lyrPlatformThrough;
    public int direction = -1;
    public GameObject spawnSlime, spawnSlime2;
    public bool destroyOnlyBottom;
    public bool isGlobalTransform;
    
    public float ySpawnSlime;
    public GameObject spawnBall1, spawnBall2, spawnBall3;
    public string explodeSfx = "boss2_goohit";
    public bool notDestroyColPlayer;
    public float poxExplode;

    public bool shakeLowExploding, shakeBigExploding;

    public void DisableColission(){
        if (GetComponent<CircleCollider2D>() != null){
            GetComponent<CircleCollider2D>().enabled = false;
        }
    }

    public void OnEnable(){
        // This forces distanceExplode to 1 on every activation, overriding any inspector value.
        if (ixExplodingBellowPlayer){
            readyToExploding = false;
            distanceExplode = 1;
        }else{
            readyToExploding = true;
        }
        if (GetComponent<CircleCollider2D>() != null){
            GetComponent<CircleCollider2D>().enabled = true;
        }
        exploding = false;
        // Constraints are cleared because an explosion leaves the body frozen, and a reused ball
        // keeps the same Rigidbody2D.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

        int randSlimeRot = Random.Range(0,2);
        if (!onlyFalling){
            // Direction -1 picks a side at random: with widthExplode 5 and heightExplode 15, x
            // comes from -5 to -1 or from 1 to 5, with upward speed 15. Direction 0 launches left,
            // 1 straight up, and any other value right.
            if (direction == -1){
                if (randSlimeRot == 0){
                    GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-widthExplode,-1), heightExplode);
                }else{
                   GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(1,widthExplode), heightExplode);
                }
            }else{
                if (direction == 0){
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-widthExplode, heightExplode);
                }else if (direction == 1){
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, heightExplode);
                }else{
                    GetComponent<Rigidbody2D>().velocity = new Vector2(widthExplode, heightExplode);
                }
            }
        }

        // Falling-only balls drop straight down at 2 to 4 units per second.
        if (onlyFalling){
            GetComponent<Rigidbody2D>().velocity = new Vector2(0,-1 - Random.Range(1f,3f));
        }
    }

    //ENEMY BALL ONLY GET HIT IF EXPLODE
    void OnTriggerStay2D(Collider2D other){
        if (other.gameObject.tag == "Player"){
            // OnTriggerStay2D fires on every physics step of overlap, so damage repeats until the
            // player's hit or flash state blocks it. Dashing also blocks it here. Damage varies by
            // -1, 0 or 1.
            if (!CharManager.instance.platform.isGetHit && !CharManager.instance.platform.isFlashing && 
                !CharManager.instance.hellbreak.isHellbreak && !CharManager.instance.platform.isRollingClaw && !CharManager.instance.platform.isDashing){
                CharManager.instance.GetHit(Mathf.FloorToInt(damage + Random.Range(-1,2)), false);
                // The first hit starts the explosion and freezes the ball, unless
                // notDestroyColPlayer keeps it moving.
                if (!exploding && !notDestroyColPlayer){
                    exploding = true;
                    GetComponent<Animator>().Play("ToxicBallExplode");
                    GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                }
            }
        }
    }

    /// <summary>
    /// Deactivating ends this activation; OnEnable restores launch and explode state when the ball
    /// is next enabled.
    /// </summary>
    void ExplodeEnd(){
        gameObject.SetActive(false);
    }

    void Update(){
        
        if (ixExplodingBellowPlayer && transform.position.y < CharManager.instance.transform.position.y + distanceExplode){
            readyToExploding = true;
        }

        // Ground is probed with a circle of radius 0.35 centred 0.25 below the ball. This
        // through-platform check runs first and sets exploding, so the solid-platform check below
        // cannot also fire in the same frame.
        if (Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y - 0.25f), 0.35f, lyrPlatformThrough) && readyToExploding && !exploding){
            // The explode sound plays only within 20 units of the player.
            if (Vector2.Distance(transform.position, CharManager.instance.transform.position) < 20){
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load(explodeSfx), 0f);
            }
            exploding = true;
            GetComponent<Animator>().Play("ToxicBallExplode");
            if (GetComponent<RotationObject>() != null){
                GetComponent<RotationObject>().angle = 0f;
                GetComponent<RotationObject>().speed = 0f;
            }
            transform.eulerAngles = new Vector3(0,0,0);
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            // At most one slime is placed: the first of the two that is inactive. It goes size/2
            // below the ball, or below ySpawnSlime when that is non-zero; size 2 at y 5 puts it at
            // y 4.
            if (spawnSlime != null && spawnSlime.activeSelf == false){
                spawnSlime.SetActive(true);
                spawnSlime.transform.eulerAngles = new Vector3(0,0,0);
                if (ySpawnSlime != 0){
                    spawnSlime.transform.position = new Vector2(transform.position.x, ySpawnSlime - (size/2));
                }else{
                    spawnSlime.transform.position = new Vector2(transform.position.x, transform.position.y - (size/2));
                }
                spawnSlime.GetComponent<SlimeGlue>().OnSpawn();
            }else if (spawnSlime2 != null && spawnSlime2.activeSelf == false){
                spawnSlime2.SetActive(true);
                spawnSlime2.transform.eulerAngles = new Vector3(0,0,0);
                if (ySpawnSlime != 0){
                    spawnSlime2.transform.position = new Vector2(transform.position.x, ySpawnSlime - (size/2));
                }else{
                    spawnSlime2.transform.position = new Vector2(transform.position.x, transform.position.y - (size/2));
                }
                spawnSlime2.GetComponent<SlimeGlue>().OnSpawn();
            }

            // A non-zero poxExplode moves the ball to that height once it explodes.
            if (poxExplode != 0){
                transform.position = new Vector2(transform.position.x, poxExplode);
            }
        }

        if (Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y - 0.25f), 0.35f, lyrPlatform) && 
            readyToExploding && !exploding){

            if (Vector2.Distance(transform.position, CharManager.instance.transform.position) < 20){
                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load(explodeSfx), 0f);
            }

            exploding = true;
            GetComponent<Animator>().Play("ToxicBallExplode");
            // Optional feedback on solid ground: a low shake and light vibration, or an explosion
            // shake, stronger vibration and a white flash.
            if (shakeLowExploding){
                MainCamera.instance.CamShakePreset(false, "DeadShake");
                InputGameManager.instance.VibrateGamepad(0.3f, 0.61f, 0, 0, 0);
            }
            if (shakeBigExploding){
                MainCamera.instance.CamShakePreset(false, "Explosion");
                InputGameManager.instance.VibrateGamepad(0.5f, 0.91f, 0, 0, 0);
                LevelManager.instance.WhiteFlash(0.05f, 1f);
            }
            
            if (GetComponent<RotationObject>() != null){
                GetComponent<RotationObject>().angle = 0f;
                GetComponent<RotationObject>().speed = 0f;
            }
            transform.eulerAngles = new Vector3(0,0,0);
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

            if (spawnSlime != null && spawnSlime.activeSelf == false){
                // With isGlobalTransform, the slime is placed only when the ball's world x lies
                // from 102 to 114; outside that range none appears. The slime takes this ball's
                // damage.
                if (isGlobalTransform){
                    if (transform.position.x >= 102 && transform.position.x <= 114){
                        spawnSlime.SetActive(true);
                        spawnSlime.GetComponent<OverlapHitChar>().damage = damage;
                        spawnSlime.transform.eulerAngles = new Vector3(0,0,0);
                        if (ySpawnSlime != 0){
                            spawnSlime.transform.position = new Vector2(transform.position.x, ySpawnSlime - (size/2));
                        }else{
                            spawnSlime.transform.position = new Vector2(transform.position.x, transform.position.y - (size/2));
                        }
                        spawnSlime.GetComponent<SlimeGlue>().OnSpawn();
                    }
                }else{
                    spawnSlime.SetActive(true);
                    spawnSlime.GetComponent<OverlapHitChar>().damage = damage;
                    // Local x picks a wall or floor slime. Below -7 it turns 270 degrees and
                    // shifts size/3 left; above 6.5 it turns 90 degrees and shifts size/3 right;
                    // otherwise it lies flat. With size 3 at local x -8, it sits 1 unit left and
                    // 1.5 below.
                    if (transform.localPosition.x < -7f){
                        spawnSlime.transform.eulerAngles = new Vector3(0,0,270);
                        spawnSlime.transform.position = new Vector2(transform.position.x - (size/3), transform.position.y - (size/2));
                        
                    }else if (transform.localPosition.x > 6.5){
                        spawnSlime.transform.eulerAngles = new Vector3(0,0,90);
                        spawnSlime.transform.position = new Vector2(transform.position.x + (size/3), transform.position.y - (size/2));
                    }else{
                        spawnSlime.transform.eulerAngles = new Vector3(0,0,0);
                        spawnSlime.transform.position = new Vector2(transform.position.x, transform.position.y - (size/2));
                    }
                    spawnSlime.GetComponent<SlimeGlue>().OnSpawn();
                }
            }else if (spawnSlime2 != null && spawnSlime2.activeSelf == false){
                if (isGlobalTransform){
                    if (transform.position.x >= 102 && transform.position.x <= 114){
                        spawnSlime2.SetActive(true);
                        spawnSlime2.GetComponent<OverlapHitChar>().damage = damage;
                        spawnSlime2.transform.eulerAngles = new Vector3(0,0,0);
                        if (ySpawnSlime != 0){
                            spawnSlime2.transform.position = new Vector2(transform.position.x, ySpawnSlime - (size/2));
                        }else{
                            spawnSlime2.transform.position = new Vector2(transform.position.x, transform.position.y - (size/2));
                        }
                        spawnSlime2.GetComponent<SlimeGlue>().OnSpawn();
                    }
                }else{
                    spawnSlime2.SetActive(true);
                    spawnSlime2.GetComponent<OverlapHitChar>().damage = damage;
                    if (transform.localPosition.x < -7f){
                        spawnSlime2.transform.eulerAngles = new Vector3(0,0,270);
                        spawnSlime2.transform.position = new Vector2(transform.position.x - (size/3), transform.position.y - (size/2));
                        
                    }else if (transform.localPosition.x > 6.5){
                        spawnSlime2.transform.eulerAngles = new Vector3(0,0,90);
                        spawnSlime2.transform.position = new Vector2(transform.position.x + (size/3), transform.position.y - (size/2));
                    }else{
                        spawnSlime2.transform.eulerAngles = new Vector3(0,0,0);
                        spawnSlime2.transform.position = new Vector2(transform.position.x, transform.position.y - (size/2));
                    }
                    spawnSlime2.GetComponent<SlimeGlue>().OnSpawn();
                }
            }

            // spawnBall2 and spawnBall3 are used without null checks, so they must be set whenever
            // spawnBall1 is. All three appear 1 unit above the ball and fan out at x -3.5, 0 and
            // 3.5 with upward speed 15.
            if (spawnBall1 != null){
                spawnBall1.transform.position = new Vector2(transform.position.x, transform.position.y + 1);
                spawnBall2.transform.position = new Vector2(transform.position.x, transform.position.y + 1);
                spawnBall3.transform.position = new Vector2(transform.position.x, transform.position.y + 1);
                spawnBall1.SetActive(true);
                spawnBall2.SetActive(true);
                spawnBall3.SetActive(true);
                spawnBall1.GetComponent<Rigidbody2D>().velocity = new Vector2(-3.5f, 15);
                spawnBall2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 15);
                spawnBall3.GetComponent<Rigidbody2D>().velocity = new Vector2(3.5f, 15);
            }

            if (poxExplode != 0){
                transform.position = new Vector2(transform.position.x, poxExplode);
            }
            
        }
    }

}
