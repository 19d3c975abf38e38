/*
 * Sets up a tormented soul enemy with a random look, and handles its death once hp reaches zero.
 */
using UnityEngine;

public class TormentedSoul : MonoBehaviour
{
	public Enemy myEnemy;
	//phase
	public int phase = 1;
	public string type;
	public int totAnimation = 1;
	public bool randomMirror = true;
	// Start is called before the first frame update
	void Start()
	{
		myEnemy = GetComponent<Enemy>();
		myEnemy.hp = EnemyCfg.instance.TormentedSoulHp;
		myEnemy.score = EnemyCfg.instance.TormentedSoulScore;
		myEnemy.spawnMiniSoul = EnemyCfg.instance.TormentedSoulMiniSoul;
		myEnemy.spawnBigSoul = EnemyCfg.instance.TormentedSoulLargeSoul;
		if (type != "")
		{
			// Plays one of totAnimation variants, named type followed by a number from 0 to
			// totAnimation minus 1.
			myEnemy.animator.Play(type + Mathf.FloorToInt(Random.Range(0, totAnimation)));
		}
		//randomize mirror
		int randMirror = Mathf.FloorToInt(Random.Range(0, 2));
		if (randomMirror)
		{
			if (randMirror == 0)
			{
				myEnemy.transform.localScale = new Vector2(-1, 1);
			}
			else
			{
				myEnemy.transform.localScale = new Vector2(1, 1);
			}
		}
		if (type == "Poleman")
		{
			// Poleman gets a random tilt of -10 to 10 degrees around z.
			myEnemy.transform.localEulerAngles = new Vector3(1, 1, Random.Range(-10f, 10f));
		}
	}
	void FixedUpdate()
	{
		// Setting phase to 0 keeps the death handling to a single pass.
		if (phase == 1 && myEnemy.hp <= 0)
		{
			// Integer Range excludes 7, so this picks one of corpse1 to corpse6.
			SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("corpse" + Random.Range(1, 7)));
			phase = 0;
			myEnemy.animator.Play("Dead");
			myEnemy.isSoulReleased = true;

			//hilangkan debuff bahan api
			if (myEnemy.GetComponent<EnemyBuff>() != null)
			{
				if (myEnemy.GetComponent<EnemyBuff>().arrFireDps.Count > 0)
				{
					foreach (GameObject item in myEnemy.GetComponent<EnemyBuff>().arrFireDps)
					{
						// Each fire effect is moved under the level vfx object before going back
						// to its pool, and the list is then emptied.
						item.transform.parent = LevelManager.instance.vfx.transform;
						FireDPSPool.Despawn(item);
					}
					myEnemy.GetComponent<EnemyBuff>().arrFireDps.Clear();
				}
			}
		}
	}
}
