using UnityEngine;

public class ColPlatBulletBoss1 : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Returns this effect to ColPlatBulletPool so that Spawn can reuse it.
	/// </summary>
	private void EndAnimation()
	{
		ColPlatBulletPool.Despawn(gameObject);
	}

}
