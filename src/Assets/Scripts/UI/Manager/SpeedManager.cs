using System;
using UnityEngine;

// Token: 0x020000F7 RID: 247
public class SpeedManager : MonoBehaviour
{
	// Token: 0x0600093B RID: 2363 RVA: 0x0005AF74 File Offset: 0x00059174
	private void Start()
	{
		if (SpeedManager.instance == null)
		{
			SpeedManager.instance = this;
		}
		else if (SpeedManager.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (RelicManager.instance != null)
		{
			if (GlobalCfg.instance.heroSelected == 1)
			{
				if (Char1Cfg.instance != null)
				{
					if (GlobalCfg.instance.heroSelected == 1)
					{
						this.baseSpeedChar = Char1Cfg.instance.speed + RelicManager.instance.addSpeed;
						this.baseJumpChar = Char1Cfg.instance.jumpStr + RelicManager.instance.addJumpStr;
						this.baseDoubleJumpChar = Char1Cfg.instance.dblJumpStr;
						this.baseClawJumpChar = Char1Cfg.instance.dblJumpStr;
						this.baseWallSpeed = Char1Cfg.instance.wallSlideSpeed;
					}
				}
			}
			else if (GlobalCfg.instance.heroSelected == 2)
			{
				if (Char2Cfg.instance != null)
				{
					this.baseSpeedChar = Char2Cfg.instance.speed + RelicManager.instance.addSpeed;
					this.baseJumpChar = Char2Cfg.instance.jumpStr + RelicManager.instance.addJumpStr;
					this.baseDoubleJumpChar = Char2Cfg.instance.dblJumpStr;
					this.baseClawJumpChar = Char2Cfg.instance.dblJumpStr;
					this.baseWallSpeed = Char2Cfg.instance.wallSlideSpeed;
				}
			}
			else if (GlobalCfg.instance.heroSelected == 3)
			{
				if (Char3Cfg.instance != null)
				{
					this.baseSpeedChar = Char3Cfg.instance.speed + RelicManager.instance.addSpeed;
					this.baseJumpChar = Char3Cfg.instance.jumpStr + RelicManager.instance.addJumpStr;
					this.baseDoubleJumpChar = Char3Cfg.instance.dblJumpStr;
					this.baseClawJumpChar = Char3Cfg.instance.dblJumpStr;
					this.baseWallSpeed = Char3Cfg.instance.wallSlideSpeed;
				}
			}
			else if (GlobalCfg.instance.heroSelected == 4 && Char4Cfg.instance != null)
			{
				this.baseSpeedChar = Char4Cfg.instance.speed + RelicManager.instance.addSpeed;
				this.baseJumpChar = Char4Cfg.instance.jumpStr + RelicManager.instance.addJumpStr;
				this.baseDoubleJumpChar = Char4Cfg.instance.dblJumpStr;
				this.baseClawJumpChar = Char4Cfg.instance.dblJumpStr;
				this.baseWallSpeed = Char4Cfg.instance.wallSlideSpeed;
			}
		}
		if (GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Hellrisen")
		{
			this.baseJumpChar = 17.5f;
			this.baseDoubleJumpChar = 22f;
		}
		this.speedChar = this.baseSpeedChar;
		this.jumpChar = this.baseJumpChar;
		this.attackChar = this.baseAttackChar;
	}

	// Token: 0x0600093C RID: 2364 RVA: 0x000113D1 File Offset: 0x0000F5D1
	private void Update()
	{
	}

	// Token: 0x040009BB RID: 2491
	public static SpeedManager instance;

	// Token: 0x040009C0 RID: 2496
	public float baseSpeedChar;

	// Token: 0x040009C1 RID: 2497
	public float baseJumpChar;

	// Token: 0x040009C2 RID: 2498
	public float baseDoubleJumpChar;

	// Token: 0x040009C3 RID: 2499
	public float baseClawJumpChar;

	// Token: 0x040009C4 RID: 2500
	public float baseAttackChar;

	// Token: 0x040009C5 RID: 2501
	public float baseWallSpeed;

	// Token: 0x040009C8 RID: 2504
	public float speedChar;

	// Token: 0x040009C9 RID: 2505
	public float jumpChar;

	// Token: 0x040009CA RID: 2506
	public float attackChar;
}
