/*
 * Tracks the player's soul count and spawns soul pickups. SpawnSoul rolls the red soul drops, a
 * green health soul held back by the DelayHealth timer, low-HP Deathcrisis health, blight at score
 * thresholds and talent bonus souls. IncreaseSoulByType credits a collected soul, advances
 * soulsGathered in ScoreManager and fires the Bloodeater, Atrocious and Grimhand rewards when a
 * soul step is crossed. Start applies relic values from RelicManager to the starting count and the
 * green-soul chances. TxtSoul shows the count.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using OPS;
using OPS.AntiCheat.Field;
using UnityEngine;
using UnityEngine.UI;

public class SoulManager : MonoBehaviour
{
	/// <summary>
	/// Only the first instance is kept; later copies are destroyed at the end of the frame. The
	/// object is marked to persist in Start, not here.
	/// </summary>
	private void Awake()
	{
		if (SoulManager.instance == null)
		{
			SoulManager.instance = this;
		}
		else if (SoulManager.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		if (RelicManager.instance.startSoul > 0)
		{
			// SetSoul does not refresh the text; the LevelManager branch below does.
			this.SetSoul(RelicManager.instance.startSoul);
		}
		if (LevelManager.instance != null)
		{
			// Preloads 45 pooled fragments so that later drops reuse objects.
			SoulFragmentPool.Preload(LevelManager.instance.soulFragment, 45);
			TxtSoul.instance.SetText(this.soul.ToString());
			// The first DelayHealth wait is 50 plus the relic bonus, and it is added only when
			// that sum is positive. A bonus of -50 gives 0, so no wait is added.
			if (50 + RelicManager.instance.longerChanceGreenSoul > 0)
			{
				LevelManager.instance.duration.AddDuration("DelayHealth", 50 + RelicManager.instance.longerChanceGreenSoul);
			}
		}
		this.chanceMiniHealth += RelicManager.instance.addChanceGreenSoul;
		// The integer division happens before rounding, so a relic chance of 5 adds 2 to the
		// big-health chance.
		this.chanceBigHealth += Mathf.RoundToInt((float)(RelicManager.instance.addChanceGreenSoul / 2));
	}

	public void SpawnGreenSoul(Vector2 spawnPos, int totMinisoul, int totBigSoul)
	{
		// Runs outside challenges, or in quest-mode challenges when the noGreenSoul relic is
		// absent. The counts act only as switches: each one spawns at most one big (type 2) or one
		// mini (type 1) green soul.
		if (!GlobalCfg.instance.isChallenge || (ChallengeCfg.instance.questMode && !RelicManager.instance.noGreenSoul))
		{
			if (totBigSoul > 0)
			{
				LevelManager.instance.duration.AddDuration("DelayHealth", 80 + RelicManager.instance.longerChanceGreenSoul);
				SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 2, false, true, false, false, true, false);
			}
			if (totMinisoul > 0)
			{
				LevelManager.instance.duration.AddDuration("DelayHealth", 80 + RelicManager.instance.longerChanceGreenSoul);
				SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 1, false, true, false, false, true, false);
			}
		}
	}

	public void SpawnTimeExtend(Vector2 spawnPos, int tipe)
	{
		// Every call advances the counter. Type 2 and above always spawn. Smaller types spawn only
		// when the counter reaches the difficulty's threshold, which resets it; with a threshold
		// of 5, every fifth call spawns one, and the larger spawns also count toward it.
		ChallengeCfg.instance.ctrSpawnTime++;
		if (tipe >= 2)
		{
			SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, tipe, false, false, false, false, false, true);
		}
		else
		{
			if (ChallengeCfg.instance.ctrSpawnTime >= DeathRushCfg.instance.ctrEnemySpawnBonus[ChallengeCfg.instance.difficultySelected])
			{
				SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, tipe, false, false, false, false, false, true);
				ChallengeCfg.instance.ctrSpawnTime = 0;
			}
		}
	}

	public void SpawnSoul(Vector2 spawnPos, int totMinisoul, int totBigSoul, bool isBossSoul = false, bool isMinion = true)
	{
		// On boss stages outside world 4, each minion drops exactly two mini souls and no big
		// ones.
		if (GameManager.instance.isBossStage && GameManager.instance.world != 4 && isMinion)
		{
			totMinisoul = 2;
			totBigSoul = 0;
		}
		if (GlobalCfg.instance.isChallenge && !ChallengeCfg.instance.questMode)
		{
			return;
		}
		// This single 0–99 roll drives both the green-soul check and the Deathcrisis check.
		int rdmHealth = UnityEngine.Random.Range(0, 100);
		if (totMinisoul > 0)
		{
			for (int i = 0; i < totMinisoul; i++)
			{
				// The roll is 1–99, so a big-red chance of 10 upgrades rolls 1–9, 9 in 99; a
				// chance of 0 never upgrades.
				int rdmBigRedsoul = UnityEngine.Random.Range(1, 100);
				if (CharStatsManager.instance.addChanceBigRedsoul > rdmBigRedsoul)
				{
					SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 3, this.isMultiply, false, isBossSoul, false, true, false);
				}
				else
				{
					SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 1, this.isMultiply, false, isBossSoul, false, true, false);
				}
			}
		}
		if (totBigSoul > 0)
		{
			for (int j = 0; j < totBigSoul; j++)
			{
				int rdmBigRedsoul = UnityEngine.Random.Range(1, 100);
				if (CharStatsManager.instance.addChanceBigRedsoul > rdmBigRedsoul)
				{
					SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 3, this.isMultiply, false, isBossSoul, false, true, false);
				}
				else
				{
					SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 2, this.isMultiply, false, isBossSoul, false, true, false);
				}
			}
		}
		// No green soul while DelayHealth is running. The big chance is tested first, so with big
		// 3 and mini 10, rolls 0–3 give a big soul and rolls 4–10 give a mini.
		if (!LevelManager.instance.duration.IsRunning("DelayHealth") && !RelicManager.instance.noGreenSoul)
		{
			if (rdmHealth <= this.chanceBigHealth)
			{
				LevelManager.instance.duration.AddDuration("DelayHealth", 80 + RelicManager.instance.longerChanceGreenSoul);
				SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 2, false, true, isBossSoul, false, true, false);
			}
			else if (rdmHealth <= this.chanceMiniHealth)
			{
				LevelManager.instance.duration.AddDuration("DelayHealth", 80 + RelicManager.instance.longerChanceGreenSoul);
				SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 1, false, true, isBossSoul, false, true, false);
			}
		}
		// The Deathcrisis check ignores DelayHealth. With the talent's 0.2 and 10, at 200 full HP
		// any HP of 40 or less turns rolls 0–10 into a mini green soul.
		if (HPManager.instance.GetHp() <= HPManager.instance.GetFullHp() * CharStatsManager.instance.limitDeathcrisis && !RelicManager.instance.noGreenSoul && rdmHealth <= CharStatsManager.instance.chanceDeathcrisis)
		{
			LevelManager.instance.duration.AddDuration("DelayHealth", 80 + RelicManager.instance.longerChanceGreenSoul);
			SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 1, false, true, isBossSoul, false, true, false);
		}
		if (totMinisoul > 0 || totBigSoul > 0)
		{
			// One blight spawns per score threshold. With a threshold of 1000, no reduction and a
			// score of 2500, the result is 2, above a counter of 1, so one blight drops and the
			// counter becomes 2; skipping several thresholds at once still drops only one.
			if (!RelicManager.instance.noBlight && Mathf.FloorToInt(ScoreManager.instance.GetScore() / (ScoreManager.instance.scoreBlight - RelicManager.instance.subtractScoreBlight)) > ScoreManager.instance.ctrBlight && !GlobalCfg.instance.expoBuildRelease)
			{
				ScoreManager.instance.ctrBlight = Mathf.FloorToInt(ScoreManager.instance.GetScore() / (ScoreManager.instance.scoreBlight - RelicManager.instance.subtractScoreBlight));
				SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 1, false, false, false, true, true, false);
			}
		}
		// The roll is 1–100, so a chance of 25 means 25%. Each success spawns buffTalentTotSoul
		// mini souls with the multiply flag set.
		if (CharStatsManager.instance.buffTalentChanceSoul > 0 && UnityEngine.Random.Range(1, 101) <= CharStatsManager.instance.buffTalentChanceSoul)
		{
			for (int k = 0; k < CharStatsManager.instance.buffTalentTotSoul; k++)
			{
				SoulFragmentPool.Spawn(LevelManager.instance.soulFragment, spawnPos, 1, true, false, isBossSoul, false, false, false);
			}
		}
	}

	public int GetSoul()
	{
		return this.soul;
	}

	public void SetSoul(int value)
	{
		this.soul = value;
	}

	/// <summary>
	/// Unlike SetSoul, this refreshes the counter text.
	/// </summary>
	public void AddSoul(int value)
	{
		this.soul += value;
		TxtSoul.instance.SetText(this.GetSoul().ToString());
	}

	/// <summary>
	/// Adds 1, 2 or 3 × value for type 1, 2 or 3, and double that when isSoulMultiply is set. Any
	/// other type adds nothing but still refreshes the text.
	/// </summary>
	public void IncreaseSoulByType(int tipe, bool isSoulMultiply, int value = 1)
	{
		int ctrBloodEater = 0;
		int ctrAtrocious = 0;
		int ctrGrimhand = 0;
		if (CharStatsManager.instance.bloodEaterSoul > 0)
		{
			// Each counter starts as the progress into its current step, soulsGathered mod step,
			// and then takes the gain. With a step of 100, 99 gathered and one type-1 soul, the
			// counter reaches 100 and triggers. At most one reward per talent fires in each call,
			// even if the gain crosses several steps.
			ctrBloodEater = ScoreManager.instance.soulsGathered % CharStatsManager.instance.bloodEaterSoul;
		}
		if (CharStatsManager.instance.atrociousSoul > 0)
		{
			ctrAtrocious = ScoreManager.instance.soulsGathered % CharStatsManager.instance.atrociousSoul;
		}
		if (CharStatsManager.instance.grimhandTalentSoul > 0)
		{
			ctrGrimhand = ScoreManager.instance.soulsGathered % CharStatsManager.instance.grimhandTalentSoul;
		}
		if (tipe == 1)
		{
			this.soul += value;
			ctrBloodEater += value;
			ctrAtrocious += value;
			ctrGrimhand += value;
			if (isSoulMultiply)
			{
				this.soul += value;
				ctrBloodEater += value;
				ctrAtrocious += value;
				ctrGrimhand += value;
				ScoreManager.instance.soulsGathered += value;
			}
			ScoreManager.instance.soulsGathered += value;
		}
		else if (tipe == 2)
		{
			this.soul += 2 * value;
			ctrBloodEater += 2 * value;
			ctrAtrocious += 2 * value;
			ctrGrimhand += 2 * value;
			if (isSoulMultiply)
			{
				this.soul += 2 * value;
				ctrBloodEater += 2 * value;
				ctrAtrocious += 2 * value;
				ctrGrimhand += 2 * value;
				ScoreManager.instance.soulsGathered += 2 * value;
			}
			ScoreManager.instance.soulsGathered += 2 * value;
		}
		else if (tipe == 3)
		{
			this.soul += 3 * value;
			ctrBloodEater += 3 * value;
			ctrAtrocious += 3 * value;
			ctrGrimhand += 3 * value;
			if (isSoulMultiply)
			{
				this.soul += 3 * value;
				ctrBloodEater += 3 * value;
				ctrAtrocious += 3 * value;
				ctrGrimhand += 3 * value;
				ScoreManager.instance.soulsGathered += 3 * value;
			}
			ScoreManager.instance.soulsGathered += 3 * value;
		}
		if (CharStatsManager.instance.bloodEaterSoul > 0 && ctrBloodEater >= CharStatsManager.instance.bloodEaterSoul)
		{
			HPManager.instance.RestoreHp(HPManager.instance.GetFullHp() * CharStatsManager.instance.bloodEaterRestore, false);
			LevelManager.instance.GreenFlashing(1f, 1f);
		}
		if (CharStatsManager.instance.atrociousSoul > 0 && ctrAtrocious >= CharStatsManager.instance.atrociousSoul)
		{
			CharStatsManager.instance.atrociousDmg += 0.01f;
		}
		if (CharStatsManager.instance.grimhandTalentSoul > 0 && ctrGrimhand >= CharStatsManager.instance.grimhandTalentSoul)
		{
			CharManager.instance.duration.AddDuration("GrimhandAtk", (float)CharStatsManager.instance.durGrimhand);
		}
		// The counter text is punched to 3× scale and then shrunk back over 0.1 s.
		if (TxtSoul.instance != null)
		{
			TxtSoul.instance.SetText(this.GetSoul().ToString());
			TxtSoul.instance.gameObject.GetComponent<RectTransform>().DOKill(false);
			TxtSoul.instance.gameObject.GetComponent<RectTransform>().DOScale(3f, 0f);
			TxtSoul.instance.gameObject.GetComponent<RectTransform>().DOScale(1.021702f, 0.1f);
		}
	}

	public void DecreaseSoul(int subtractSoul)
	{
		// Subtracts the amount and refreshes the counter text.
		this.soul -= subtractSoul;
		TxtSoul.instance.SetText(this.GetSoul().ToString());
	}

	public static SoulManager instance;

	/// <summary>
	/// Stored as an OPS anti-cheat ProtectedInt32 and used as an int through implicit conversion.
	/// </summary>
	private ProtectedInt32 soul;

	/// <summary>
	/// Passed to every red soul spawn from SpawnSoul.
	/// </summary>
	public bool isMultiply;

	public bool isTimeExtend;

	/// <summary>
	/// Percent thresholds compared with the 0–99 roll in SpawnSoul; Start raises both from relics.
	/// </summary>
	public int chanceMiniHealth;

	public int chanceBigHealth;

	public int tempSoul;
}
