/*
 * Drives a soul cage enemy that breaks in two stages as its Enemy hp drops, releasing souls and
 * effects at the first break.
 */
using UnityEngine;

public class SoulCage : MonoBehaviour
{
    public Enemy myEnemy;
    //phase
    public int phase = 2;
    public GameObject soulFragments;
    // Start is called before the first frame update
    void Start()
    {
        // Copies the soul cage values from EnemyCfg into the Enemy component, whose hp is checked
        // in Update.
        myEnemy = GetComponent<Enemy>();
        myEnemy.hp = EnemyCfg.instance.SoulCageHp;
        myEnemy.score = EnemyCfg.instance.SoulCageScore;
        myEnemy.spawnMiniSoul = EnemyCfg.instance.SoulCageMiniSoul;
        myEnemy.spawnBigSoul = EnemyCfg.instance.SoulCageLargeSoul;
        myEnemy.centerPoint = this.transform;
    }

    void Update()
    {
        // phase makes each stage fire once. At hp 28 or less the cage opens, the fragments object
        // is removed and souls are spawned. If one hit takes hp from above 28 to 0 or below, this
        // branch runs that frame and the final branch runs on the next.
        if (phase == 2 && myEnemy.hp <= 28)
        {
            Destroy(soulFragments);
            phase = 1;
            myEnemy.animator.Play("Anim1");
            SoulManager.instance.SpawnSoul(this.transform.position, myEnemy.spawnMiniSoul, myEnemy.spawnBigSoul);
            myEnemy.isSoulReleased = true;

            LevelManager.instance.partSoulCage.transform.position = new Vector2(this.transform.position.x, this.transform.position.y);
            LevelManager.instance.partSoulCage.SetActive(true);
            ExplodeBrickPool.Spawn(LevelManager.instance.explodeBrick, new Vector3(this.transform.position.x, this.transform.position.y));
            MainCamera.instance.CamShakePreset(false, "DeadShake");
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("door"));
        }
        else if (phase == 1 && myEnemy.hp <= 0)
        {
            myEnemy.animator.Play("Anim0");
            phase = 0;

            LevelManager.instance.partSoulCage.transform.position = new Vector2(this.transform.position.x, this.transform.position.y);
            LevelManager.instance.partSoulCage.SetActive(true);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("door"));
        }
    }
}
