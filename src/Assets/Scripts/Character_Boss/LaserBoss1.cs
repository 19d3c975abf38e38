/*
 * Every 0.1 seconds while active, this plays an explosion sound and shakes the camera. It casts a
 * ray up to 50 units along the laser's right direction against platforms, and uses the z rotation
 * to choose the arena edge where one pooled impact effect spawns.
 */
using UnityEngine;

public class LaserBoss1 : MonoBehaviour
{
	public LayerMask lyrPlatform;
	// Start is called before the first frame update
	void Start()
	{
		InvokeRepeating("HitPlatform", .1f, .1f);
	}

	private void HitPlatform()
	{
		if (this.gameObject.activeSelf)
		{
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("groundXplosion"));
			MainCamera.instance.CamShakePreset(false, "DeadShake");
			RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, 50f, lyrPlatform);
			// This band means the beam points downward: z=270 turns right into (0,-1), so the
			// effect sits at the hit's x on the bottom edge.
			if (transform.eulerAngles.z >= 205 && transform.eulerAngles.z < 338)
			{
				ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(hit.point.x, Boss1.instance.botRightPos.position.y), "ColPlatBulletBoss11");
				return;
			}
			if (transform.eulerAngles.z >= 141 && transform.eulerAngles.z < 205)
			{
				ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(Boss1.instance.topLeftPos.position.x, hit.point.y), "ColPlatBulletBoss12");
				return;
			}
			if (transform.eulerAngles.z >= 37 && transform.eulerAngles.z < 141)
			{
				ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(hit.point.x, Boss1.instance.topLeftPos.position.y), "ColPlatBulletBoss13");
				return;
			}
			// This fallback covers angles below 37 or from 338 upward, which is the beam pointing
			// roughly right.
			ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(Boss1.instance.botRightPos.position.x, hit.point.y), "ColPlatBulletBoss10");
		}
	}


}
