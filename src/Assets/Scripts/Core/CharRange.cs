/*
 * Runs the ranged attack of the player character through shared singletons. Each frame Update
 * calls ControlAttack, which checks control, pause, hit, roll, hellbreak, input and the
 * "CooldownFire" timer before it marks the platform as attacking and, for hero 2, starts a
 * cooldown chosen by weapon type. SpawnBullet spends one ammo and builds the shot for weapon types
 * 0 to 3: a single bullet, a three-way spread, a bouncing bullet, or a laser sized by a raycast.
 * AttackStart and AttackEnd turn the character toward the held direction, and AttackEnd also
 * clears the attacking flag and applies any pending switch back to the default weapon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class CharRange : MonoBehaviour
{
    /// <summary>
    /// One-frame pulse: ControlAttack sets it when attack is pressed while already attacking, and
    /// Update sends it to the animator's "isResetAttack" and then clears it.
    /// </summary>
    private bool resetAttack;
    /// <summary>
    /// Its position is the spawn point for every bullet, except a weapon 2 shot next to a wall,
    /// which takes its x from the character.
    /// </summary>
    public GameObject bulletSpawner;

    // Start is called before the first frame update
    void Start()
    {
        // Written once on the shared animator; nothing in this class changes "attackType"
        // afterwards.
        CharManager.instance.animator.SetInteger("attackType",1);
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the animator bool is written, so a reset requested this frame reaches the
        // animator in the same Update.
        ControlAttack();
        
        CharManager.instance.animator.SetBool("isResetAttack", resetAttack);
        if (resetAttack)
        {
            // Cleared right after it is sent, so the animator sees true for only one frame.
            resetAttack = false;
        }
    }

    public void ControlAttack()
    {
        // Every condition must hold. The cooldown check lets a new attack start only after
        // "CooldownFire" has expired, and in this method only hero 2 starts that cooldown.
        if (InGameManager.instance.controlEnable
            && CharManager.instance.attackEnable
            && !InGameManager.instance.isPaused
            && !CharManager.instance.platform.isGetHit
            && !CharManager.instance.platform.isRollingClaw
            && !CharManager.instance.hellbreak.isHellbreak
            && InputGameManager.instance.action.Attack
            && !CharManager.instance.duration.IsRunning("CooldownFire"))
        {
            // Pressing attack again mid-attack raises the reset pulse so the animator can restart
            // the attack.
            if (CharManager.instance.platform.isAttacking)
            {
                resetAttack = true;
            }

            // The weapon switch, camera shake and fire-rate cooldown below apply only when hero 2
            // is selected.
            if(GlobalCfg.instance.heroSelected == 2){
                
                // A pending revert to the default weapon is applied before the cooldown is chosen,
                // so the cooldown matches the weapon that will actually fire.
                if(WeaponManager.instance.changeWeaponToNormal){
                    WeaponManager.instance.weaponType = RelicManager.instance.defaultWeapon;
                    WeaponManager.instance.changeWeaponToNormal = false;
                }

                // Every hero 2 shot shakes with "ClawShake"; weapon 3 also adds "HitShake".
                MainCamera.instance.CamShakePreset(false, "ClawShake");  
                // The cooldown length is that weapon's fire rate from Char2Cfg. A weapon type
                // outside 0 to 3 adds no cooldown.
                if(WeaponManager.instance.weaponType == 0){
                    CharManager.instance.duration.AddDuration("CooldownFire", Char2Cfg.instance.c2WpnFiRate0);
                    
                }else if(WeaponManager.instance.weaponType == 1){
                    CharManager.instance.duration.AddDuration("CooldownFire", Char2Cfg.instance.c2WpnFiRate1);
                    
                }else if(WeaponManager.instance.weaponType == 2){
                    CharManager.instance.duration.AddDuration("CooldownFire", Char2Cfg.instance.c2WpnFiRate2);
                }else if(WeaponManager.instance.weaponType == 3){
                    CharManager.instance.duration.AddDuration("CooldownFire", Char2Cfg.instance.c2WpnFiRate3);
                    MainCamera.instance.CamShakePreset(false, "HitShake");
                }
            }

            // Attacking in the air cancels the wall slide on both sides and hides both wall-slide
            // dust renderers.
            if(!CharManager.instance.platform.isOnFloor && CharManager.instance.platform.isWallSlide){
                CharManager.instance.platform.isWallSlide = false;
                CharManager.instance.platform.isLeftWallSlide = false;
                CharManager.instance.platform.isRightWallSlide = false;
                DustWallSlide1.instance.myRenderer.enabled = false;
                DustWallSlide2.instance.myRenderer.enabled = false;
            }
            // Set last, after all side effects, whenever the gate above passed.
            CharManager.instance.platform.isAttacking = true;
        }
    }
    public void AttackStart()
    {
        // Facing follows input only on the floor and outside a rolling claw. Left is checked
        // first, so holding both directions faces left.
        if (!CharManager.instance.platform.isRollingClaw && CharManager.instance.platform.isOnFloor)
        {
            if (InputGameManager.instance.action.Left)
            {
                transform.localScale = new Vector3(-1,1,1);
            }else if (InputGameManager.instance.action.Right)
            {
                transform.localScale = new Vector3(1,1,1);
            }
        }
    }

    public void SpawnBullet()
    {
        // One ammo is spent per call whatever the weapon, so weapon 1's three bullets cost one
        // ammo together.
        WeaponManager.instance.SubtractAmmo(1);
        if (WeaponManager.instance.weaponType == 0)
        {
            // In the air, vertical velocity is replaced, not added to, while horizontal velocity
            // is kept. The hop is 3.5 here, 4.5 for weapon 1, 2.5 for weapon 2 and 7.5 for weapon
            // 3.
            if (!CharManager.instance.platform.isOnFloor)
            {
                CharManager.instance.platform.rigibody.velocity = new Vector2(CharManager.instance.platform.rigibody.velocity.x, 3.5f);
            }
            
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("zelosbullet0"));
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
            
            // Atan2(y, x) gives an angle in radians. A random y within ±0.5 over x = 5 gives a
            // spread of about ±0.1 rad around 0.
            float tilt = Mathf.Atan2(UnityEngine.Random.Range(-0.5f,0.5f),5);
            if (CharManager.instance.transform.localScale.x < 0)
            {
                // Facing is read from the scale of CharManager's transform. With x = -5 the angle
                // sits near π, so the shot points left.
                tilt = Mathf.Atan2(UnityEngine.Random.Range(-0.5f,0.5f),-5);
            }
            
            // The spawn point copies only the spawner's x and y.
            GameObject bullet = BulletCharPool.Spawn(LevelManager.instance.bulletChar, new Vector2(bulletSpawner.transform.position.x, bulletSpawner.transform.position.y),tilt, 1, 1.3f);
            
            //Char2 Mod
            if(GlobalCfg.instance.heroSelected == 2){
                int damage = Char2Cfg.instance.c2WpnDmg0;
                // The base damage from Char2Cfg goes through AddingBonusDamage before it is
                // assigned to the bullet.
                damage = CharStatsManager.instance.AddingBonusDamage(damage,null);

                bullet.GetComponent<BulletChar>().damage = damage;
                bullet.GetComponent<BulletBehavior>().speed = Char2Cfg.instance.c2WpnSpeed0;
            }

            // tipe picks the animation state by name, here "Bullet1".
            bullet.GetComponent<BulletBehavior>().tipe = 1;
            bullet.GetComponent<BulletBehavior>().animator.Play("Bullet"+bullet.GetComponent<BulletBehavior>().tipe);
            // Lifetime is 0.3 plus the player's increaseRange stat.
            bullet.GetComponent<BulletBehavior>().duration.AddDuration("fade", 0.3f + CharStatsManager.instance.increaseRange);
        }else if (WeaponManager.instance.weaponType == 1)
        {
            if (!CharManager.instance.platform.isOnFloor)
            {
                CharManager.instance.platform.rigibody.velocity = new Vector2(CharManager.instance.platform.rigibody.velocity.x, 4.5f);
            }

            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("zelosbullet0"));
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));

            // Damage is computed once for all three bullets.
            int damage = Char2Cfg.instance.c2WpnDmg1;
            damage = CharStatsManager.instance.AddingBonusDamage(damage,null);
            
            // i runs -1, 0, 1, giving one bullet per lane.
            for (int i = -1; i <= 1; i++)
            {
                float tilt;
                if (CharManager.instance.platform.isOnFloor)
                {
                    float headPitch;
                    if (i == -1)
                    {
                        // On the floor the lanes are raised unevenly. y = i*4 + headPitch gives
                        // -0.5, 2 and 6, which over x = 5 is about -0.1, 0.38 and 0.88 rad before
                        // jitter.
                        headPitch = 3.5f;
                    }
                    else
                    {
                        headPitch = 2;
                    }
                    tilt = Mathf.Atan2(UnityEngine.Random.Range(-0.2f,0.2f) + i * 4 + headPitch,5);
                
                    if (CharManager.instance.transform.localScale.x < 0)
                    {
                        tilt = Mathf.Atan2(UnityEngine.Random.Range(-0.2f,0.2f) + i * 4 + headPitch ,-5);
                    }
                }
                else
                {
                    // In the air the lanes are symmetric. y = -4, 0, 4 gives about -0.67, 0 and
                    // 0.67 rad.
                    tilt = Mathf.Atan2(UnityEngine.Random.Range(-0.2f,0.2f) + i * 4,5);
                
                    if (CharManager.instance.transform.localScale.x < 0)
                    {
                        tilt = Mathf.Atan2(UnityEngine.Random.Range(-0.2f,0.2f) + i * 4 ,-5);
                    }
                }

                GameObject bullet = BulletCharPool.Spawn(LevelManager.instance.bulletChar,
                new Vector2(bulletSpawner.transform.position.x, bulletSpawner.transform.position.y), tilt,1, 1.3f);
                //Char2 Mod
                if(GlobalCfg.instance.heroSelected == 2){
                    // Integer division: a damage of 10 gives 3 per bullet, 9 in total.
                    bullet.GetComponent<BulletChar>().damage = damage / 3;
                    bullet.GetComponent<BulletBehavior>().speed = Char2Cfg.instance.c2WpnSpeed1;
                }

                bullet.GetComponent<BulletBehavior>().tipe = 2;
                bullet.GetComponent<BulletBehavior>().animator.Play("Bullet"+bullet.GetComponent<BulletBehavior>().tipe);
                bullet.GetComponent<BulletBehavior>().duration.AddDuration("fade", 0.3f + CharStatsManager.instance.increaseRange);
            }

        }else if (WeaponManager.instance.weaponType == 2)
        {
            if (!CharManager.instance.platform.isOnFloor)
            {
                CharManager.instance.platform.rigibody.velocity = new Vector2(CharManager.instance.platform.rigibody.velocity.x, 2.5f);
            }
            
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
            
            // A wider jitter of ±2 over 5 gives about ±0.38 rad.
            float tilt = Mathf.Atan2(UnityEngine.Random.Range(-2f,2f),5);
            if (CharManager.instance.transform.localScale.x < 0)
            {
                tilt = Mathf.Atan2(UnityEngine.Random.Range(-2f,2f),-5);
            }
            
            GameObject bullet;
            // If a platform-layer collider lies within 0.45 of wallCheck, the bullet starts at the
            // character's x instead of the spawner's, while keeping the spawner's y.
            if (Physics2D.OverlapCircle(CharManager.instance.platform.wallCheck.position, 0.45f, CharManager.instance.platform.lyrPlatform))
            {
                bullet = BulletCharPool.Spawn(LevelManager.instance.bulletChar,
                new Vector2(CharManager.instance.transform.position.x, bulletSpawner.transform.position.y), tilt, 1,0.7f);
            }
            else
            {
                bullet = BulletCharPool.Spawn(LevelManager.instance.bulletChar,
                new Vector2(bulletSpawner.transform.position.x, bulletSpawner.transform.position.y), tilt,1, 0.7f);
            }
            
            //Char2 Mod
            if(GlobalCfg.instance.heroSelected == 2){
                int damage = Char2Cfg.instance.c2WpnDmg2;
                damage = CharStatsManager.instance.AddingBonusDamage(damage,null);

                bullet.GetComponent<BulletChar>().damage = damage;
                bullet.GetComponent<BulletBehavior>().speed = Char2Cfg.instance.c2WpnSpeed2;
            }
            bullet.GetComponent<BulletBehavior>().tipe = 3; 
            bullet.GetComponent<BulletBehavior>().animator.Play("Bullet"+bullet.GetComponent<BulletBehavior>().tipe);
            // This bullet lasts longer than the others: 1.3 plus increaseRange.
            bullet.GetComponent<BulletBehavior>().duration.AddDuration("fade", 1.3f + CharStatsManager.instance.increaseRange);  
            
            // These flags set bouncing, rotation on bounce, a 0.5 size, and no passing through
            // jump-through platforms.
            bullet.GetComponent<BulletBehavior>().isBouncing = true;
            bullet.GetComponent<BulletBehavior>().angleOnBouncing = true;
            bullet.GetComponent<BulletBehavior>().size = 0.5f;
            bullet.GetComponent<BulletBehavior>().isThroughJumpThr = false;
        }else if (WeaponManager.instance.weaponType == 3)
        {
            if (!CharManager.instance.platform.isOnFloor)
            {
                CharManager.instance.platform.rigibody.velocity = new Vector2(CharManager.instance.platform.rigibody.velocity.x, 7.5f);
            }
            
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("zelosbullet0"));
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("zelos_laser"));
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("hit"));
            
            // The laser has no jitter: Atan2(0,1) is 0 and Atan2(0,-1) is π.
            float tilt = Mathf.Atan2(0,1);
            if (CharManager.instance.transform.localScale.x < 0)
            {
                tilt = Mathf.Atan2(0,-1);
            }
            
            // Spawned 0.05 above the spawner.
            GameObject bullet = BulletCharPool.Spawn(LevelManager.instance.bulletChar, new Vector2(bulletSpawner.transform.position.x, bulletSpawner.transform.position.y +0.05f),tilt,1, 0f);

            //Char2 Mod
            if(GlobalCfg.instance.heroSelected == 2){
                int damage = Char2Cfg.instance.c2WpnDmg3;
                damage = CharStatsManager.instance.AddingBonusDamage(damage,null);

                bullet.GetComponent<BulletChar>().damage = damage;
                // Speed 0 keeps the laser where it spawned.
                bullet.GetComponent<BulletBehavior>().speed = 0;
            }
            bullet.GetComponent<BulletBehavior>().tipe = 4; 
            bullet.GetComponent<BulletBehavior>().isLaser = true;
            // Layer -1 with normalized time 0 restarts "Bullet4" from its first frame, even if the
            // pooled object is already in that state.
            bullet.GetComponent<BulletBehavior>().animator.Play("Bullet4", -1, 0f);
            // A short fixed lifetime that increaseRange does not extend.
            bullet.GetComponent<BulletBehavior>().duration.AddDuration("fade", 0.1f);  
            
            // The ray starts at the laser along its rotated right axis and checks up to 20 units
            // against the bullet's platform layer.
            var ray = new Ray2D(bullet.transform.position, bullet.transform.right);
            var raycastHit = Physics2D.Raycast(ray.origin, ray.direction, 20,
                            bullet.GetComponent<BulletBehavior>().lyrPlatform);
            // The x scale is the distance to the first platform hit, or 20 if nothing is hit,
            // times 1.26. A wall 5 units away gives 6.3.
            var dist = (raycastHit.collider != null ? Vector2.Distance(new Vector2(raycastHit.point.x,raycastHit.point.y),bullet.transform.position) : 20f) * 1.26f;
            bullet.transform.localScale = new Vector2(dist, 2.5f);
        }
    }

    public void AttackEnd()
    {
        if (InGameManager.instance.controlEnable)
        {
            // Attacking stays on only while the button is held. Weapon 3 always ends it here.
            if (!InputGameManager.instance.action.Attack || WeaponManager.instance.weaponType == 3)
            {
                CharManager.instance.platform.isAttacking = false;
            }
            // This reads Unity's raw "Horizontal" axis rather than the InControl action used in
            // AttackStart. Zero leaves the facing unchanged.
            if (Input.GetAxisRaw("Horizontal") > 0)
            {
                transform.localScale = new Vector3(1,1,1);
            }else if (Input.GetAxisRaw("Horizontal") < 0)
            {
                transform.localScale = new Vector3(-1,1,1);
            }
        }else{
            // Without control, the attack always ends.
            CharManager.instance.platform.isAttacking = false;
        }

        // A pending weapon revert is also applied when an attack ends, not only when the next one
        // starts.
        if(WeaponManager.instance.changeWeaponToNormal){
            WeaponManager.instance.weaponType = RelicManager.instance.defaultWeapon;
            WeaponManager.instance.changeWeaponToNormal = false;
        }
    }
}
