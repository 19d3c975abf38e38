using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BallChar3 : MonoBehaviour
{
	public Transform ballPost;

	public Transform ballPost2;

	public Transform ballPost3;

	public bool rotation = true;

	public bool idle = true;

	public bool isExplode;

	public DurationObj duration;

	public Enemy stickEnemy;

	public GameObject explodeEffect;

	public float dmgExplode = 20f;

	public float posX;

	public float posy;

	public GameObject impact;

	public Animator ballAnim;

	private void Start()
	{
		duration = GetComponent<DurationObj>();
		idle = true;
		rotation = true;
		stickEnemy = null;
		if (WeaponManager.instance.weaponType == 3)
		{
			GetComponent<CircleCollider2D>().enabled = true;
		}
		else
		{
			GetComponent<CircleCollider2D>().enabled = false;
		}
		base.transform.parent = CharManager.instance.transform.parent;
		if (RelicManager.instance.invisibleChar)
		{
			ballAnim.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	private void FixedUpdate()
	{
		if (rotation && stickEnemy == null)
		{
			if (WeaponManager.instance.weaponType == 3)
			{
				base.transform.position = ballPost2.position;
			}
			else if (CharManager.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Char1IdleBack"))
			{
				base.transform.position = ballPost3.position;
			}
			else
			{
				base.transform.position = ballPost.position;
			}
		}
	}

	private void Update()
	{
		if (duration.OnEnded("FinishThrow"))
		{
			ballAnim.Play("Weapon" + WeaponManager.instance.weaponType);
			GetComponent<BulletBehavior>().enabled = false;
			if (WeaponManager.instance.weaponType != 3)
			{
				GetComponent<CircleCollider2D>().enabled = false;
			}
			base.transform.DOKill();
			if (CharManager.instance.GetComponent<Char3Attack>().ctrIdle <= 0 && CharManager.instance.GetComponent<Char3Attack>().ctrStick >= 1)
			{
				int ctrDly = 0;
				for (int i = 0; i < CharManager.instance.GetComponent<Char3Attack>().totBullet; i++)
				{
					if (CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].stickEnemy != null)
					{
						CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].duration.StopDuration("FinishThrow");
						CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].duration.AddDuration("Explode", (float)ctrDly * 0.1f);
						CharManager.instance.GetComponent<Char3Attack>().arrBallChar3[i].isExplode = true;
					}
					ctrDly++;
				}
			}
			duration.StopDuration("Explode");
			stickEnemy = null;
			base.transform.parent = null;
			explodeEffect.SetActive(false);
			base.transform.DOScale(0f, 0.3f).OnComplete(delegate
			{
				SetBall1();
			});
		}
		if (duration.OnEnded("Explode"))
		{
			Explode();
		}
	}

	public void Explode()
	{
		ballAnim.Play("Weapon" + WeaponManager.instance.weaponType);
		explodeEffect.GetComponent<OverlapEnemy>().damage = Char3Cfg.instance.c3WpnDmg2[WeaponManager.instance.weaponType];
		explodeEffect.SetActive(false);
		explodeEffect.SetActive(true);
		explodeEffect.GetComponent<Animator>().Play("ExplodeWeapon" + WeaponManager.instance.weaponType);
		explodeEffect.transform.position = base.transform.position;
		if (WeaponManager.instance.weaponType == 3)
		{
			int startAngle = Random.Range(0, 45);
			for (int i = 0; i < 3; i++)
			{
				float angle = ((float)startAngle + (float)(i * 120)) / 180f * Mathf.PI;
				GameObject bullet = BulletCharPool.Spawn(LevelManager.instance.bulletChar, new Vector2(base.transform.position.x, base.transform.position.y), angle, 1, 1.2f, true, false);
				bullet.GetComponent<BulletChar>().damage = 2;
				bullet.GetComponent<BulletBehavior>().speed = Char2Cfg.instance.c2WpnSpeed0;
				bullet.GetComponent<BulletBehavior>().tipe = 1;
				if (stickEnemy != null)
				{
					bullet.GetComponent<BulletBehavior>().cannotTarget = stickEnemy.myID;
				}
				bullet.GetComponent<BulletBehavior>().animator.Play("Bullet" + bullet.GetComponent<BulletBehavior>().tipe);
				bullet.GetComponent<BulletBehavior>().duration.AddDuration("fade", 0.3f + CharStatsManager.instance.increaseRange);
			}
		}
		else
		{
			GetComponent<CircleCollider2D>().enabled = false;
		}
		GetComponent<BulletBehavior>().enabled = false;
		stickEnemy = null;
		base.transform.parent = null;
		base.transform.DOKill();
		duration.StopDuration("FinishThrow");
		duration.StopDuration("Explode");
		MainCamera.instance.CamShakePreset(false, "HitShake");
		LevelManager.instance.whiteFlashGame.enabled = true;
		LevelManager.instance.whiteFlashGame.color = new Color(1f, 1f, 1f, 0.03f);
		LevelManager.instance.whiteFlashGame.DOFade(0f, 0.5f).SetAutoKill();
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("ShieldOver"), 0f);
		isExplode = false;
		impact.SetActive(false);
		SetBall1();
	}

	private void SetBall1()
	{
		base.transform.DOKill();
		GetComponent<BallChar3>().rotation = true;
		base.transform.DOScale(1f, 0.3f).OnComplete(delegate
		{
			SetBall2();
		});
		if (RelicManager.instance.invisibleChar)
		{
			ballAnim.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	public void SetBall2()
	{
		base.transform.DOKill();
		GetComponent<BallChar3>().idle = true;
		if (WeaponManager.instance.weaponType == 3)
		{
			GetComponent<CircleCollider2D>().enabled = true;
		}
		else
		{
			GetComponent<CircleCollider2D>().enabled = false;
		}
	}
}
