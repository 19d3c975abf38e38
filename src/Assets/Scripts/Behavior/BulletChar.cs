/*
 * Handles a player bullet's lifetime and its hits. Start readies the collider, and FixedUpdate
 * shrinks or fades the bullet once its "fade" duration ends. OnTriggerEnter2D works out damage
 * against an enemy, applies it with feedback effects, and returns the bullet to BulletCharPool
 * unless cantDestroyed is set. For char3Bullet shots, the hit also sticks the attached BallChar3
 * to the enemy and may set off a staggered detonation of every stuck ball tracked by Char3Attack.
 * A separate check at the end handles contact with layer 9.
 */
using UnityEngine;
using DG.Tweening;

public class BulletChar : MonoBehaviour {

    public BulletBehavior myBullet;
    public int damage;
    /// <summary>
    /// When true, neither BulletDestroy nor an enemy hit despawns the bullet, so one bullet can hit
    /// several enemies.
    /// </summary>
    public bool cantDestroyed;
    public bool colDisableBehavior;
    public bool colDisableCircle;
    public bool initColidderFalse; 		//bullet Dont have initCollider
    /// <summary>
    /// Marks a shot whose object also carries a BallChar3; on hit it deals damage and also sticks
    /// to the enemy and arms its explosion.
    /// </summary>
    public bool char3Bullet;

    void Start () {
        myBullet = GetComponent<BulletBehavior>();
        // When initColidderFalse is set, the collider keeps whatever enabled state it already had.
        if (!initColidderFalse){
            GetComponent<Collider2D>().enabled = true;
        }
    }

    void FixedUpdate () {
        // Lasers shrink vertically to zero over 0.2 s and then go through BulletDestroy. Other
        // bullets play "BulletOut" for their tipe and drop to a quarter of their speed.
        if (!myBullet.isDestroyed && myBullet.duration.OnEnded("fade")){
            if (myBullet.isLaser){
                myBullet.transform.DOScaleY(0f, 0.2f).OnComplete(() => {
                    BulletDestroy();
                });
            }else{
                myBullet.animator.Play("BulletOut" + myBullet.tipe);
                myBullet.speed = myBullet.speed / 4;
            }
        }
    }

    /// <summary>
    /// Flags the bullet destroyed so the live checks here skip it, then hands it back to the pool;
    /// does nothing for cantDestroyed bullets.
    /// </summary>
    public void BulletDestroy(){
        if (!cantDestroyed){
            myBullet.isDestroyed = true;
            BulletCharPool.Despawn(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other){
        if (other.gameObject.tag == "Enemies" && other.GetComponent<Enemy>() != null){
            Enemy enemy = other.GetComponent<Enemy>();
            //Bullet Char 3
            if (!enemy.duration.IsRunning("DelayCannotGetHit") || (char3Bullet && !other.GetComponent<Enemy>().duration.IsRunning("invi"))){
                if (enemy.hp > 0 && enemy.myID != myBullet.cannotTarget){
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("bullethit_enemy"), 0f);
                    
                    // The int Random.Range excludes its upper bound, so the spread is -1 or 0:
                    // damage 10 starts as 9 or 10.
                    float damageBullet = damage + Random.Range(-1,1);
                    int chanceFatalBurstNumb = Random.Range(0,100);
                    damageBullet = CharStatsManager.instance.AddingBonusDamageByEnemy(damageBullet, enemy);
                    // The roll is 0 to 99, so a chanceFatalburst of 25 succeeds on 25 values and
                    // adds the base damage once more.
                    if (CharStatsManager.instance.chanceFatalburst > chanceFatalBurstNumb){
                        damageBullet += damage;
                    }
                    // Any weapon type but 0 adds bnsDmgAllWeapon times (damage + 1), rounded: 0.1
                    // with damage 10 gives 1.1, rounded to 1.
                    if (WeaponManager.instance.weaponType != 0){
                        damageBullet += Mathf.RoundToInt(CharStatsManager.instance.bnsDmgAllWeapon * (damage+1));
                    }
                    
                    // Laser hits spawn an explosion at the enemy's centerPoint, or at its
                    // transform when centerPoint is null.
                    if (myBullet.isLaser){
                        if (enemy.centerPoint != null){
                            DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, enemy.centerPoint.transform.position, enemy.transform.rotation, CharManager.instance.transform.localScale);
                        }else{
                            DeadEnemyExplosionPool.Spawn(LevelManager.instance.deadEnemyExplosion, enemy.transform.position, enemy.transform.rotation, CharManager.instance.transform.localScale);
                        }
                    }

                    bool defSuccess = false;
                    // Lasers bypass facing defence. Bosses and mini-bosses take 70 percent,
                    // floored, so 15 becomes 10.
                    if (myBullet.isLaser){
                        if (enemy.isBoss || enemy.isMiniBoss){
                            damageBullet = Mathf.FloorToInt(damageBullet * 0.7f);
                        }else{
                            damageBullet = Mathf.FloorToInt(damageBullet * 1f);
                        }
                        enemy.GetHit(Mathf.FloorToInt(damageBullet), 3f);
                    }else{
                        // A defending enemy that is not attacking blocks from the side it faces.
                        // When not mirrored, an x scale of 1 or more blocks a player to its right;
                        // mirrored enemies reverse this. A block sets damage to 0, but GetHit
                        // still runs, so the hit reactions below still play.
                        if (enemy.isDefendOnFacing && !enemy.isAttack){
                            if (enemy.mirrored){
                                if (CharManager.instance.transform.position.x < enemy.transform.position.x && enemy.transform.localScale.x >= 1){
                                    defSuccess = true;
                                }
                                if (CharManager.instance.transform.position.x > enemy.transform.position.x && enemy.transform.localScale.x <= -1){
                                    defSuccess = true;
                                }
                            }else{
                                if (CharManager.instance.transform.position.x > enemy.transform.position.x && enemy.transform.localScale.x >= 1){
                                    defSuccess = true;
                                }
                                if (CharManager.instance.transform.position.x < enemy.transform.position.x && enemy.transform.localScale.x <= -1){
                                    defSuccess = true;
                                }
                            }
                            if (defSuccess){
                                enemy.animator.SetTrigger("Defend");
                                damageBullet = 0f;
                                SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("spiderShield"), 0f);
                            }
                        }
                        enemy.GetHit(Mathf.FloorToInt(damageBullet), 3f);
                    }
                    // Blocked hits add nothing to the combo. Otherwise the combo grows by 80
                    // percent of the damage, floored: 12 damage adds 9.
                    if (!defSuccess){
                        ComboHitManager.instance.IncreaseCounterComboHit(Mathf.FloorToInt(damageBullet * 0.8f));
                    }
                    
                    // Bosses use BossHit, isWhiteHit enemies flash white, and all others flash
                    // red; every hit applies HitStop.
                    if (enemy.isBoss){
                        enemy.BossHit(0.2f);
                    }else if (enemy.isWhiteHit){
                        enemy.ColorToWhite(0.3f);
                    }else{
                        enemy.ColorToRed(0.3f);
                    }
                    enemy.HitStop(0.5f);
        
                    // Non-laser bullets whose tipe is not -1 spawn a claw impact at the bullet.
                    // Its x scale is negated when the travel angle lies outside -90 to 90 degrees,
                    // mirroring it for leftward shots. These bullets are then despawned unless
                    // cantDestroyed is set.
                    if (!myBullet.isLaser && myBullet.tipe != -1){
                        if (enemy.centerPoint != null){
                            if (myBullet.angleMoveDeg > -90 && myBullet.angleMoveDeg <= 90){
                                GameObject impact = ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, transform.position, new Quaternion(0,0,0,0), new Vector2(0.7f,0.7f), Random.Range(1,3));
                                impact.GetComponent<Animator>().Play("BulletHit" + myBullet.tipe);
                            }else{
                                GameObject impact = ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, transform.position, new Quaternion(0,0,0,0), new Vector2(-0.7f,0.7f), Random.Range(1,3));
                                impact.GetComponent<Animator>().Play("BulletHit" + myBullet.tipe);
                            }
                        }else{
                            if (myBullet.angleMoveDeg > -90 && myBullet.angleMoveDeg <= 90){
                                GameObject impact = ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, transform.position, new Quaternion(0,0,0,0), new Vector2(0.7f,0.7f), Random.Range(1,3));
                                impact.GetComponent<Animator>().Play("BulletHit" + myBullet.tipe);
                            }else{
                                GameObject impact = ImpactClawHitPool.Spawn(LevelManager.instance.impactClawHit, transform.position, new Quaternion(0,0,0,0), new Vector2(-0.7f,0.7f), Random.Range(1,3));
                                impact.GetComponent<Animator>().Play("BulletHit" + myBullet.tipe);
                            }
                        }

                        if (!cantDestroyed){
                            myBullet.isDestroyed = true;
                            BulletCharPool.Despawn(gameObject);
                        }
                    }

                //BULLET 3 EXPLODE
                    if (char3Bullet){
                        // The ball's tweens are killed and it is parented to the enemy so it
                        // follows it. FinishThrow is replaced by a 0.75 s explode delay, and the
                        // ball's offset from the enemy's centerPoint is stored.
                        BallChar3 balChar3 = GetComponent<BallChar3>();
                        balChar3.ballAnim.Play("WeaponPreExplode" + WeaponManager.instance.weaponType);
                        transform.DOKill();
                        balChar3.stickEnemy = other.GetComponent<Enemy>();
                        balChar3.transform.parent = other.GetComponent<Enemy>().transform;
                        balChar3.duration.StopDuration("FinishThrow");
                        balChar3.duration.AddDuration("Explode", 0.75f); //Explode Delay
                        balChar3.impact.SetActive(true);
                        balChar3.posX = balChar3.transform.position.x - enemy.centerPoint.position.x;
                        balChar3.posy = balChar3.transform.position.y - enemy.centerPoint.position.y;

                        if (WeaponManager.instance.weaponType == 3){
                            WeaponManager.instance.SubtractAmmo(Char3Cfg.instance.c3SubNormWpnAmmo[WeaponManager.instance.weaponType]); //if wpn 3 NORMAL
                        }

                        // All stuck balls detonate when ctrStick reaches totBullet - 1 (3 when
                        // totBullet is 4), or when ctrIdle has run out with at least one ball
                        // stuck.
                        if ((CharManager.instance.GetComponent<Char3Attack>().ctrStick >= CharManager.instance.GetComponent<Char3Attack>().totBullet - 1) 
                            || (CharManager.instance.GetComponent<Char3Attack>().ctrIdle <= 0 && CharManager.instance.GetComponent<Char3Attack>().ctrStick >= 1)){
                            if (WeaponManager.instance.weaponType == 1){
                                CharManager.instance.ChainLightning(balChar3.stickEnemy.centerPoint, 3);
                            }
                            // Each ball with a stickEnemy explodes 0.1 s after the previous one in
                            // array order, and its StickWeapon3 time is extended to match. Three
                            // stuck balls explode at 0, 0.1 and 0.2 s, with StickWeapon3 set to 2,
                            // 2.1 and 2.2 s. ctrStick then resets to 0.
                            int ctrDly = 0;
                            for (int i = 0; i < CharManager.instance.GetComponent<Char3Attack>().totBullet; i++){
                                if (CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].stickEnemy != null){
                                    CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].duration.AddDuration("StickWeapon3", 2f + ctrDly * 0.1f); //reset StickWeapon3 duration
                                    CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].duration.StopDuration("FinishThrow"); //reset FinishThrow duration
                                    CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].duration.AddDuration("Explode",ctrDly * 0.1f); //Explode Delay
                                    CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].isExplode = true;
                                    ctrDly++;
                                }
                            }
                            GetComponent<BallChar3>().isExplode = true;
                            CharManager.instance.GetComponent<Char3Attack>().ctrStick = 0;
                        }else if (WeaponManager.instance.weaponType == 1){
                            CharManager.instance.ChainLightning(balChar3.stickEnemy.centerPoint, 1);
                        }
                    }

                    // hp is read after GetHit, so the killing hit calls Dead with deadByHit set
                    // and uses the heavier camera shake.
                    if (enemy.hp <= 0){ //Enemy Dead
                        MainCamera.instance.CamShakePreset(false, "DeadShake");
                        enemy.deadByHit = true;
                        enemy.Dead(1);
                    }else{
                        MainCamera.instance.CamShakePreset(false, "HitShake");
                    }

                    // These options disable this object's BulletBehavior or CircleCollider2D after
                    // an enemy hit.
                    if (colDisableBehavior){
                        GetComponent<BulletBehavior>().enabled = false;
                    }
                    if (colDisableCircle){
                        GetComponent<CircleCollider2D>().enabled = false;
                    }
                }
            }
        }

        // This runs whether or not an enemy was hit. On layer 9, bullets that don't bounce, aren't
        // lasers and can't pass through walls play their impact animation. They are flagged
        // destroyed unless cantDestroyed is set, and may be reset to zero rotation; they are not
        // despawned here.
        if (other.gameObject.layer == 9 && !myBullet.isBouncing && !myBullet.isLaser && !myBullet.isThroughWall){
            if (myBullet.gameObject.activeSelf){
                myBullet.animator.Play("ImpactBullet" + myBullet.tipe);
            }
            if (!cantDestroyed){
                myBullet.isDestroyed = true;
            }
            if (myBullet.impactZeroAngle){
                transform.eulerAngles = new Vector3(0,0,0);
            }
        }
    }
}
