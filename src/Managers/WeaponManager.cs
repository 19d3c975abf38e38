using DG.Tweening;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
	public static WeaponManager instance;

	//weaponType: 0 normal, 1 lightning, 2 fire, 3 behemoth (index of the Char*Cfg weapon tables)
	public static class WeaponType
	{
		public const int MELEE = 0;
		public const int Hunter = 0;
	}

	public int weaponType;
	public int ammo;
	public int maxAmmo;
	public int attackType = 1;
	public int multiplyDamage = 1;
	public bool changeWeaponToNormal;

	GameManager runGame;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		weaponType = NormalWeapon();
	}

	void Update()
	{
		//a new GameManager is a new run: back to the normal weapon
		if (GameManager.instance != null && GameManager.instance != runGame)
		{
			if (!ReferenceEquals(runGame, null))
			{
				weaponType = NormalWeapon();
				ammo = 0;
				maxAmmo = 0;
				changeWeaponToNormal = false;
			}
			runGame = GameManager.instance;
		}
	}

	int NormalWeapon()
	{
		return RelicManager.instance != null ? RelicManager.instance.defaultWeapon : 0;
	}

	int[] CfgAmmo()
	{
		int hero = GlobalCfg.instance != null ? GlobalCfg.instance.heroSelected : 1;
		if (hero == 2 && Char2Cfg.instance != null)
		{
			return Char2Cfg.instance.c2WpnAmmo;
		}
		if (hero == 3 && Char3Cfg.instance != null)
		{
			return Char3Cfg.instance.c3WpnAmmo;
		}
		if (hero == 4 && Char4Cfg.instance != null)
		{
			return Char4Cfg.instance.c4WpnAmmo;
		}
		return Char1Cfg.instance != null ? Char1Cfg.instance.c1WpnAmmo : new int[4];
	}

	public void WeaponChange(int type)
	{
		weaponType = type;
		changeWeaponToNormal = false;
		int baseAmmo = CfgAmmo()[type];
		float addAmmo = CharStatsManager.instance != null ? CharStatsManager.instance.addAmmoWeapon : 0f;
		maxAmmo = baseAmmo + Mathf.RoundToInt(baseAmmo * addAmmo);
		if (GameCfg.instance != null)
		{
			maxAmmo -= Mathf.FloorToInt(maxAmmo * GameCfg.instance.subEnergyWeapon);
		}
		if (RelicManager.instance != null)
		{
			maxAmmo = Mathf.RoundToInt(maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
		}
		ammo = maxAmmo;
		UpdateBar(0.3f);
	}

	public void AddAmmo(int value)
	{
		if (weaponType == NormalWeapon() || changeWeaponToNormal)
		{
			return;
		}
		ammo = Mathf.Min(ammo + value, maxAmmo);
		UpdateBar(0.3f);
	}

	public void SubtractAmmo(int value)
	{
		if (weaponType == NormalWeapon() || changeWeaponToNormal)
		{
			return;
		}
		ammo -= value;
		if (ammo <= 0)
		{
			ammo = 0;
			UpdateBar(0.3f);
			BackToNormal();
			return;
		}
		UpdateBar(0.3f);
	}

	//out of ammo: the weapon power up ends; an attack in progress finishes with the old weapon
	//(CharMelee, CharRange, Char3Attack, CharHellbreak switch at its end through changeWeaponToNormal)
	void BackToNormal()
	{
		int oldType = weaponType;
		changeWeaponToNormal = true;
		if (UIManager.instance != null && UIManager.instance.frameAmmo != null)
		{
			UIManager.instance.frameAmmo.SetActive(false);
		}
		if (PowerUpManager.instance != null && PowerUpManager.instance.GetComponent("PUArokWeapon" + oldType) != null)
		{
			PowerUpManager.instance.RemovePowerUp("Weapon" + oldType, "Weapon");
		}
		bool attacking = CharManager.instance != null && CharManager.instance.platform != null && (CharManager.instance.platform.isAttacking || (CharManager.instance.hellbreak != null && CharManager.instance.hellbreak.isHellbreak));
		if (!attacking)
		{
			weaponType = NormalWeapon();
			changeWeaponToNormal = false;
		}
	}

	void UpdateBar(float dur)
	{
		if (BarAmmo.instance == null)
		{
			return;
		}
		float ratio = maxAmmo > 0 ? (float)ammo / maxAmmo : 0f;
		BarAmmo.instance.transform.DOKill(false);
		BarAmmo.instance.transform.DOScaleX(ratio * BarAmmo.instance.maxWidth, dur);
	}
}
