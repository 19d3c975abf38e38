/*
 * Burns the sibling Enemy during each physics step in which its "fireDPS" timer runs. It also
 * returns the fire effect objects to their pool when that timer ends. A second timer,
 * "dmgFireDPS", spaces the hits: whenever it ends, damage is dealt and the timer restarts. If the
 * enemy has no hp left or isKebal is set, the burn is stopped early instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBuff : MonoBehaviour {
	public Enemy myEnemy;
	public List<GameObject> arrFireDps;
	public List<Transform> arrPosFireDps;
	void Start() {
		arrFireDps = new List<GameObject>();
		myEnemy = GetComponent<Enemy>();
	}

	void FixedUpdate() {
		if (myEnemy.duration.IsRunning("fireDPS")) {
			if (myEnemy.hp > 0 && myEnemy.isKebal == false) {
				if (myEnemy.duration.OnEnded("dmgFireDPS")) {
					// Bosses and mini-bosses burn at half the rate: one hit per 0.5 s against 0.25
					// s for other enemies.
					if (myEnemy.isBoss || myEnemy.isMiniBoss) {
						myEnemy.duration.AddDuration("dmgFireDPS", 0.5f);
					} else {
						myEnemy.duration.AddDuration("dmgFireDPS", 0.25f);
					}
					// Heroes 2 and 3 use their own fire damage; any other selection falls back to
					// hero 1's value.
					int fireDmg = GlobalCfg.instance.heroSelected == 2 ? Char2Cfg.instance.c2FireDpsDmg : GlobalCfg.instance.heroSelected == 3 ? Char3Cfg.instance.c3FireDpsDmg : Char1Cfg.instance.c1FireDpsDmg;
					myEnemy.hp -= fireDmg;
					if (myEnemy.centerPoint != null) {
						LevelManager.instance.ShowDamageNumber((Vector2)myEnemy.centerPoint.position, fireDmg, 0, false);
					} else {
                        LevelManager.instance.ShowDamageNumber(myEnemy.transform.position, fireDmg, 0, false);
					}
					myEnemy.ColorToRed(0.3f);
					myEnemy.CheckBossMiniBossDead();
					if (myEnemy.hp <= 0) {
                        AchievementCfg.instance.SubmitStats("STA_Scorcher", 1);
                        MainCamera.instance.CamShakePreset(false, "DeadShake");
						myEnemy.Dead(0);
					}
				}
			} else {
				myEnemy.duration.StopDuration("fireDPS");
			}
		}

		if (myEnemy.duration.OnEnded("fireDPS")) {
			if (arrFireDps.Count > 0) {
				foreach (GameObject fireDps in arrFireDps) {
					// Each effect is moved under the level's vfx object before despawning, so it
					// is no longer a child of this enemy.
					fireDps.transform.parent = LevelManager.instance.vfx.transform;
					FireDPSPool.Despawn(fireDps);
				}
				// Emptying the list stops a later end of the timer from despawning the same
				// effects again.
				arrFireDps.Clear();
			}
		}
	}
}
