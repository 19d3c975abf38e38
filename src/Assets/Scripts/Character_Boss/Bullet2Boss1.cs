/*
 * On each physics step where the bullet reports bouncing, this plays an explosion sound, shakes
 * the camera and vibrates the gamepad. It then probes to the right, below, to the left and above
 * for a platform, and spawns one pooled impact effect on the matching arena edge, using Boss1's
 * corner points. It stops at the first side that hits.
 */
using UnityEngine;

public class Bullet2Boss1 : MonoBehaviour
{
	public BulletBehavior myBullet;
	// Start is called before the first frame update
	void Start()
	{
		myBullet = GetComponent<BulletBehavior>();
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		if (myBullet.IsOnBouncing())
		{

			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("groundXplosion"));
			MainCamera.instance.CamShakePreset(false, "HitShake");
			InputGameManager.instance.VibrateGamepad(0.25f);


			// The probe sits size plus 0.1 from the centre, so the 0.1-radius circle lies just
			// past the bullet's edge. For example, with size 0.5 at x=2 it checks at x=2.6.
			if (Physics2D.OverlapCircle(new Vector2(transform.position.x + myBullet.size + 0.1f, transform.position.y), .1f, myBullet.lyrPlatform))
			{
				// The effect keeps the bullet's y, but its x is pinned to the right edge taken
				// from botRightPos.
				ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(Boss1.instance.botRightPos.position.x, transform.position.y), "ColPlatBulletBoss10");
				return;
			}
			if (Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y - myBullet.size - 0.1f), .1f, myBullet.lyrPlatform))
			{
				// The bottom edge's y also comes from botRightPos, while the left and top edges
				// below use topLeftPos.
				ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(transform.position.x, Boss1.instance.botRightPos.position.y), "ColPlatBulletBoss11");
				return;
			}
			if (Physics2D.OverlapCircle(new Vector2(transform.position.x - myBullet.size - 0.1f, transform.position.y), .1f, myBullet.lyrPlatform))
			{
				ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(Boss1.instance.topLeftPos.position.x, transform.position.y), "ColPlatBulletBoss12");
				return;
			}
			if (Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y + myBullet.size + 0.1f), .1f, myBullet.lyrPlatform))
			{
				ColPlatBulletPool.Spawn(LevelManager.instance.colPlatBullet, new Vector2(transform.position.x, Boss1.instance.topLeftPos.position.y), "ColPlatBulletBoss13");
				return;
			}
		}
	}
}
