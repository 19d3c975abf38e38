/*
 * Picks what a dropped pickup will be as soon as it appears, then flies it to the player and hands
 * it to PowerUpManager. Start rolls the kind: in weapon-only or boss stages a weapon other than
 * the player's default one, in Hellrisen mode an even four-way item roll, and otherwise a weighted
 * roll over PowerUpManager's chance fields. Each SetPU method plays the matching animation and
 * fills type and puName. Nothing moves until SetObtainable has run. After that, FixedUpdate starts
 * chasing once the player is near and collects the pickup on contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PowerUp : MonoBehaviour
{
    /// <summary>
    /// Either "Weapon" or "Item" once a SetPU method has run; FixedUpdate will not move the pickup
    /// while it is empty.
    /// </summary>
    public string type;
    /// <summary>
    /// Passed to PowerUpManager.AddPowerUp and appended to "PUObtain" to pick the collect
    /// animation.
    /// </summary>
    public string puName;
    /// <summary>
    /// Stays false until SetObtainable's half-second wait ends, so FixedUpdate does nothing before
    /// then.
    /// </summary>
    public bool isObtainable;
    /// <summary>
    /// Once true it is not cleared again; the pickup keeps homing until it is collected.
    /// </summary>
    public bool isChasing;
    public bool isShowWeaponOnly;
    /// <summary>
    /// Distance moved per physics step while chasing, not per second.
    /// </summary>
    public float speed;
    public float angleMove;
    public Animator myAnimator;
    public Rigidbody2D myRigidbody;
    public BoxCollider2D myColider;

    public int ctrUseWeapon = 0;

    // Start is called before the first frame update
    void Start()
    {
        myAnimator = GetComponent<Animator>();
        myRigidbody = GetComponent<Rigidbody2D>();
        myColider = GetComponent<BoxCollider2D>();
        // The collider is switched off; collection is done by the distance check in FixedUpdate.
        myColider.enabled = false;
        // Set by whichever weighted band matches, so the later bands are skipped.
        bool isOkFound = false;

        if (isShowWeaponOnly)
        {
            //ini 100% ngeluarin weapon untuk tester
            int randChoose = Mathf.FloorToInt(Random.Range(0, 3));
            if (randChoose == 0)
            {
                if(RelicManager.instance.defaultWeapon == 1){
                    SetPUWeapon2();    
                }else{
                    SetPUWeapon1();
                }
            }
            else if(randChoose == 1)
            {
                if(RelicManager.instance.defaultWeapon == 2){
                    SetPUWeapon3();
                }else{
                    SetPUWeapon2();
                }
            }
            else if(randChoose == 2)
            {
                if(RelicManager.instance.defaultWeapon == 3){
                    SetPUWeapon1();
                }else{
                    SetPUWeapon3();
                }
            }
        }
        else
        {
            // Boss stages use the same weapon roll as isShowWeaponOnly.
            if (GameManager.instance.isBossStage)
            {
                //ini 100% ngeluarin weapon untuk tester
                int randChoose = Mathf.FloorToInt(Random.Range(0, 3));
                if (randChoose == 0)
                {
                    if(RelicManager.instance.defaultWeapon == 1){
                        SetPUWeapon2();    
                    }else{
                        SetPUWeapon1();
                    }
                }
                else if(randChoose == 1)
                {
                    if(RelicManager.instance.defaultWeapon == 2){
                        SetPUWeapon3();
                    }else{
                        SetPUWeapon2();
                    }
                }
                else if(randChoose == 2)
                {
                    if(RelicManager.instance.defaultWeapon == 3){
                        SetPUWeapon1();
                    }else{
                        SetPUWeapon3();
                    }
                }
            }
            else
            {
                //ini versi random
                if (GameManager.instance.mode == "Hellrisen")
                {
                    // rand is 0 to 99: below 25 gives speed, 25 to 49 health, 50 to 74 multiply,
                    // and 75 and up shield, a quarter each.
                    int rand = Mathf.FloorToInt(Random.Range(0, 100));
                    if (rand < 25)
                    {
                        SetPUSpeed();
                    }
                    else if (rand < 50)
                    {
                        SetPUHealth();
                    }
                    else if (rand < 75)
                    {
                        SetPUMultiply();
                    }
                    else
                    {
                        SetPUShield();
                    }
                }
                else
                {
                    // Weighted roll: rand is 0 to totChance minus one, and each band's weight is
                    // taken off in turn until rand is below the current weight. For example, with
                    // chanceWeapon1 10 and chanceWeapon2 10, a roll of 15 misses the first band,
                    // becomes 5 and picks Weapon2.
                    int rand = Mathf.FloorToInt(Random.Range(0, PowerUpManager.instance.totChance));
                    if (rand < PowerUpManager.instance.chanceWeapon1)
                    {
                        isOkFound = true;
                        SetPUWeapon1();
                    }
                    else
                    {
                        rand = rand - PowerUpManager.instance.chanceWeapon1;
                    }
                    if (!isOkFound && rand < PowerUpManager.instance.chanceWeapon2)
                    {
                        isOkFound = true;
                        SetPUWeapon2();
                    }
                    else
                    {
                        rand = rand - PowerUpManager.instance.chanceWeapon2;
                    }
                    if (!isOkFound && rand < PowerUpManager.instance.chanceWeapon3)
                    {
                        isOkFound = true;
                        SetPUWeapon3();
                    }
                    else
                    {
                        rand = rand - PowerUpManager.instance.chanceWeapon3;
                    }
                    if (!isOkFound && rand < PowerUpManager.instance.chanceDamage)
                    {
                        rand = rand - PowerUpManager.instance.chanceDamage;
                        isOkFound = true;
                        SetPUHealth();
                    }
                    else
                    {
                        rand = rand - PowerUpManager.instance.chanceDamage;
                    }
                    if (!isOkFound && rand < PowerUpManager.instance.chanceHealth)
                    {
                        rand = rand - PowerUpManager.instance.chanceHealth;
                        isOkFound = true;
                        SetPUHealth();
                    }
                    else
                    {
                        rand = rand - PowerUpManager.instance.chanceHealth;
                    }
                    if (!isOkFound && rand < PowerUpManager.instance.chanceMultiply)
                    {
                        rand = rand - PowerUpManager.instance.chanceMultiply;
                        isOkFound = true;
                        SetPUMultiply();
                    }
                    else
                    {
                        rand = rand - PowerUpManager.instance.chanceMultiply;
                    }
                    if (!isOkFound && rand < PowerUpManager.instance.chanceShield)
                    {
                        rand = rand - PowerUpManager.instance.chanceShield;
                        isOkFound = true;
                        SetPUShield();
                    }
                    else
                    {
                        rand = rand - PowerUpManager.instance.chanceShield;
                    }
                    if (!isOkFound && rand <= PowerUpManager.instance.chanceSpeed)
                    {
                        rand = rand - PowerUpManager.instance.chanceSpeed;
                        isOkFound = true;
                        SetPUSpeed();
                    }
                }
            }
        }
        // The kind is rolled first, but with the noArtifact relic the pickup is removed anyway.
        if (RelicManager.instance.noArtifact)
        {
            //destroy PU artifact
            Destroy(this.gameObject);
        }
    }
    private void SetPUWeapon1()
    {
        myAnimator.Play("PUWeapon1");
        type = "Weapon";
        puName = "Weapon1";
    }
    private void SetPUWeapon2()
    {
        myAnimator.Play("PUWeapon2");
        type = "Weapon";
        puName = "Weapon2";
    }
    private void SetPUWeapon3()
    {
        myAnimator.Play("PUWeapon3");
        type = "Weapon";
        puName = "Weapon3";
    }
    private void SetPUDamage()
    {
        myAnimator.Play("PUHealth");
        type = "Item";
        puName = "Health";
    }
    private void SetPUHealth()
    {
        myAnimator.Play("PUHealth");
        type = "Item";
        puName = "Health";
    }

    private void SetPUMultiply()
    {
        myAnimator.Play("PUMultiply");
        type = "Item";
        puName = "Multiply";
    }
    private void SetPUShield()
    {
        myAnimator.Play("PUShield");
        type = "Item";
        puName = "Shield";
    }
    private void SetPUSpeed()
    {
        myAnimator.Play("PUSpeed");
        type = "Item";
        puName = "Speed";
    }

    void FixedUpdate()
    {
        if (isObtainable)
        {
            if (!isChasing)
            {
                // The player's reference point is 0.7 units above the character's origin; within 3
                // units of it the pickup starts homing.
                if (Vector2.Distance(
                    new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 0.7f), 
                    this.transform.position) <= 3)
                {
                    //mulai gerak
                    isChasing = true;
                    // Stops any running DOTween on the transform so it does not fight the manual
                    // movement below.
                    this.transform.DOKill();
                }
            }
            else
            {
                if (type != "")
                {
                    // Angle from the pickup to the reference point; moving speed along its cosine
                    // and sine steps straight toward the player each physics step.
                    angleMove = Mathf.Atan2(CharManager.instance.transform.position.y + 0.7f - this.transform.position.y, CharManager.instance.transform.position.x - this.transform.position.x);
                    this.transform.position = new Vector2(this.transform.position.x + speed * Mathf.Cos(angleMove), this.transform.position.y + speed * Mathf.Sin(angleMove));

                    // Within 0.3 units the pickup counts as collected.
                    if (Vector2.Distance(new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 0.7f), this.transform.position) <= 0.3f)
                    {
                        //bekerja
                        LevelManager.instance.obtainPU.transform.position = new Vector2(this.transform.position.x, this.transform.position.y);

                        // Normalized time 0 restarts the shared collect effect from its first
                        // frame, so back-to-back pickups each replay it.
                        LevelManager.instance.obtainPU.GetComponent<Animator>().Play("PUObtain" + puName, -1, 0.0f);
                        LevelManager.instance.obtainPU.GetComponent<SpriteRenderer>().enabled = true;

                        PowerUpManager.instance.AddPowerUp(puName, type);

                        Destroy(this.gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Coroutine, so callers must start it with StartCoroutine; it resets the scale to 1 and allows
    /// pickup after 0.5 seconds of scaled time.
    /// </summary>
    public IEnumerator SetObtainable(){
        this.transform.localScale = new Vector2(1,1);
        yield return new WaitForSeconds(0.5f);
        isObtainable = true;
    }
}
