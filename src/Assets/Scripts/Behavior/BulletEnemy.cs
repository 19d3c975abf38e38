/*
 * Damages the player when an enemy bullet overlaps the player's layer, and freezes the bullet and
 * its animator while enemy time is paused.
 */
using UnityEngine;

public class BulletEnemy : MonoBehaviour {

    public LayerMask lyrChar;
    public BulletBehavior myBullet;
    public bool timePaused;
    public bool dontHaveImpact; 		//Destroy Bullet Not Impact Effect

    void Start(){
        myBullet = GetComponent<BulletBehavior>();
    }

    void OnEnable(){
        if (GameManager.instance.world == 4){
            GetComponent<SpriteRenderer>().sortingLayerName = "FrontEffects";
        }
    }

    void FixedUpdate(){
        if (TimeScaleManager.instance.pauseEnemyTime){
            // timePaused makes each toggle happen once per pause change rather than on every
            // physics step.
            if (!timePaused){
                myBullet.enabled = false;
                myBullet.animator.enabled = false;
                timePaused = true;
            }
        }else if (!TimeScaleManager.instance.pauseEnemyTime && timePaused){
            myBullet.enabled = true;
            myBullet.animator.enabled = true;
            timePaused = false;
        }

        // The hit test is a circle of radius myBullet.size. It is skipped while the player is
        // already hit, flashing, in hellbreak, rolling claw, invincible, or without control.
        if (!myBullet.isDestroyed && !CharManager.instance.platform.isGetHit && !CharManager.instance.platform.isFlashing
            && !CharManager.instance.hellbreak.isHellbreak && !CharManager.instance.platform.isRollingClaw && 
            !CharManager.instance.invincible && InGameManager.instance.controlEnable && Physics2D.OverlapCircle(transform.position, myBullet.size, lyrChar)){

            if (!myBullet.cantDestroyed){
                if (!dontHaveImpact){
                    myBullet.animator.Play("ImpactBullet" + myBullet.tipe);
                    transform.eulerAngles = new Vector3(0,0,0);
                }
                myBullet.isDestroyed = true;
            }

            if (myBullet.disableOnCollision && myBullet.tipe != -1){ //nembak / bullet
                if (!dontHaveImpact){
                    myBullet.animator.Play("ImpactBullet");
                }
                myBullet.isDestroyed = true;
            }
            // Random.Range(-1,2) with ints gives -1, 0 or 1, so damage 5 deals 4 to 6. A bullet
            // that neither check above marks destroyed can hit again on later steps.
            CharManager.instance.GetHit(Mathf.FloorToInt(myBullet.damage + Random.Range(-1,2)), false);
            
        }
    }

    public void DestroyBullet(){
    }

}
