/*
 * Sets the selected hero's base movement values at Start: speed and jump come from the hero's
 * config plus relic bonuses, and double jump and wall slide come from the config alone. The
 * Hellrisen challenge overrides the jump values. The current speed, jump and attack values are
 * then seeded from the bases.
 */
using System;
using UnityEngine;

public class SpeedManager : MonoBehaviour
{
	private void Start()
	{
		// A duplicate is destroyed only at the end of the frame, so the rest of this Start still
		// runs for it.
		if (SpeedManager.instance == null)
		{
			SpeedManager.instance = this;
		}
		else if (SpeedManager.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		// Without RelicManager, or without the hero's config, the bases keep their inspector
		// values.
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
						// Claw jump strength is taken from the double-jump value.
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
		// Fixed jump values replace the relic-adjusted ones in the Hellrisen challenge.
		if (GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Hellrisen")
		{
			this.baseJumpChar = 17.5f;
			this.baseDoubleJumpChar = 22f;
		}
		// Only speed, jump and attack get current copies; baseAttackChar is not set here, so it
		// keeps its inspector value.
		this.speedChar = this.baseSpeedChar;
		this.jumpChar = this.baseJumpChar;
		this.attackChar = this.baseAttackChar;
	}

	private void Update()
	{
	}

	public static SpeedManager instance;

	public float baseSpeedChar;

	public float baseJumpChar;

	public float baseDoubleJumpChar;

	public float baseClawJumpChar;

	public float baseAttackChar;

	public float baseWallSpeed;

	public float speedChar;

	public float jumpChar;

	public float attackChar;
}
