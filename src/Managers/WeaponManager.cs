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
	DamageManager damageSet;
	int damageWeapon;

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
		//the claw damage follows the weapon: a stage's DamageManager, a weapon picked up or back to normal (also at an attack's end)
		if (DamageManager.instance != null && (DamageManager.instance != damageSet || weaponType != damageWeapon))
		{
			SetDamage();
		}
	}

	int NormalWeapon()
	{
		return RelicManager.instance.defaultWeapon;
	}

	int[] CfgAmmo()
	{
		int hero = GlobalCfg.instance.heroSelected;
		if (hero == 2)
		{
			return Char2Cfg.instance.c2WpnAmmo;
		}
		if (hero == 3)
		{
			return Char3Cfg.instance.c3WpnAmmo;
		}
		if (hero == 4)
		{
			return Char4Cfg.instance.c4WpnAmmo;
		}
		return Char1Cfg.instance.c1WpnAmmo;
	}

	//the selected hero's claw damage for weaponType, as the console's "dmg" command computes it (hero 1's finisher keeps Bruteheart)
	void SetDamage()
	{
		DamageManager dm = DamageManager.instance;
		int hero = GlobalCfg.instance.heroSelected;
		int x = multiplyDamage == 0 ? 30 : multiplyDamage;
		if (hero == 1)
		{
			dm.damageCombo1 = Char1Cfg.instance.c1WpnDmg1[weaponType] * x;
			dm.damageCombo2 = Char1Cfg.instance.c1WpnDmg2[weaponType] * x;
			dm.damageCombo3 = Char1Cfg.instance.c1WpnDmg3[weaponType] * x * CharStatsManager.instance.dmgBruteheart;
		}
		else if (hero == 2)
		{
			dm.damageCombo1 = Char2Cfg.instance.c2WpnDmg1 * multiplyDamage;
		}
		else if (hero == 3)
		{
			dm.damageCombo1 = Char3Cfg.instance.c3WpnDmg1[weaponType] * multiplyDamage;
		}
		else if (hero == 4)
		{
			dm.damageCombo1 = Char4Cfg.instance.c4WpnDmg1[weaponType] * x;
			dm.damageCombo2 = Char4Cfg.instance.c4WpnDmg2[weaponType] * x;
			dm.damageCombo3 = Char4Cfg.instance.c4WpnDmg3[weaponType] * x;
		}
		damageSet = dm;
		damageWeapon = weaponType;
	}

	public void WeaponChange(int type)
	{
		weaponType = type;
		changeWeaponToNormal = false;
		int baseAmmo = CfgAmmo()[type];
		maxAmmo = baseAmmo + Mathf.RoundToInt(baseAmmo * CharStatsManager.instance.addAmmoWeapon);
		maxAmmo -= Mathf.FloorToInt(maxAmmo * GameCfg.instance.subEnergyWeapon);
		maxAmmo = Mathf.RoundToInt(maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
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
