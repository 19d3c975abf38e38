using System.Collections;
using UnityEngine;

// Dasael's halo: Init fires rings of bullets from the halo, then the halo hides
public class BuletHalo : MonoBehaviour
{
    public int totalWave = 2;
    public int totalBullet = 8;
    public float delayWave = 0.3f;
    public float damage = 12f;

    public void Init()
    {
        StopAllCoroutines();
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        for (int w = 0; w < totalWave; w++)
        {
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("smallBullet"));
            for (int a = 0; a < totalBullet; a++)
            {
                float rot = (a * 360f / totalBullet + w * 180f / totalBullet + Random.Range(-5, 5)) / 180.0f * Mathf.PI;
                GameObject bullet = BulletEnemyPool.Spawn(LevelManager.instance.bulletEnemy, transform.position, rot, 1, 1);
                bullet.GetComponent<BulletBehavior>().damage = damage;
                bullet.GetComponent<BulletBehavior>().isThroughJumpThr = true;
            }
            yield return new WaitForSeconds(delayWave);
        }
        gameObject.SetActive(false);
    }
}
