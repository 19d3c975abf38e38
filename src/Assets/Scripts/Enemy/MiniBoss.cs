/*
 * Scales a mini-boss's stats once at Start and keeps a boss health frame above it on each physics
 * step. Awake caches the Enemy so Start can use it. With isHaveConfig, base values come from
 * MiniBossCfg tables indexed by tipe; otherwise the Inspector values are scaled. A Deathrush
 * challenge then cuts health further in worlds 2 and 3.
 */
using UnityEngine;

public class MiniBoss : MonoBehaviour {
	public Enemy myEnemy;
	public bool isHaveConfig;

    void Awake() {
        myEnemy = GetComponent<Enemy>();
    }

    void Start() {
		if (isHaveConfig) {
			// Health scales by 0.5 + 0.5 × gameCycle, so cycle 1 gives 100% and cycle 3 gives
			// 200%. Damage scales linearly with the cycle. The fullHp set here is replaced after
			// the bonus below.
			myEnemy.hp = MiniBossCfg.instance.hp[myEnemy.tipe] * (0.5f + GlobalCfg.instance.gameCycle * 0.5f);
			myEnemy.fullHp = MiniBossCfg.instance.hp[myEnemy.tipe];
			myEnemy.maxSpeed = MiniBossCfg.instance.speed[myEnemy.tipe];
			myEnemy.damage = MiniBossCfg.instance.damage[myEnemy.tipe] * GlobalCfg.instance.gameCycle;
			myEnemy.damage2 = MiniBossCfg.instance.damage2[myEnemy.tipe] * GlobalCfg.instance.gameCycle;
			// Bonuses are fractions: addBossHp 0.2 turns 1000 hp into 1200. Damage bonuses are
			// floored before they are added.
			myEnemy.hp += myEnemy.hp * GameCfg.instance.addBossHp;
			myEnemy.fullHp = myEnemy.hp;
			myEnemy.damage += Mathf.FloorToInt(myEnemy.damage * GameCfg.instance.addBossDmg);
			myEnemy.damage2 += Mathf.FloorToInt(myEnemy.damage2 * GameCfg.instance.addBossDmg);

			// Tipes 4 and 5 drop 80% of the configured soul counts, rounded.
			if (myEnemy.tipe == 4 || myEnemy.tipe == 5) {
				myEnemy.spawnMiniSoul = Mathf.RoundToInt(MiniBossCfg.instance.miniSoul * 0.8f);
				myEnemy.spawnBigSoul = Mathf.RoundToInt(MiniBossCfg.instance.largeSoul * 0.8f);
			}
		} else {
			// Without config, health gets only the bonus and not the cycle factor, while damage is
			// multiplied by the cycle.
			myEnemy.hp += myEnemy.hp * GameCfg.instance.addBossHp;
			myEnemy.fullHp = myEnemy.hp;
			myEnemy.damage = myEnemy.damage * GlobalCfg.instance.gameCycle;
			myEnemy.damage2 = myEnemy.damage2 * GlobalCfg.instance.gameCycle;
		}

        // fullHp is reset together with hp so the bar starts full after the cut.
        if (GlobalCfg.instance.isChallenge && ChallengeCfg.instance.challengeTitle == "Deathrush") {
            if (GameManager.instance.world == 2) {
                myEnemy.hp = Mathf.RoundToInt(myEnemy.hp * 0.75f);
                myEnemy.fullHp = myEnemy.hp;
            } else if (GameManager.instance.world == 3) {
                // In world 3, tipe 6 keeps 25% of its health, tipe 10 keeps 40%, and the rest keep
                // 45%.
                if (myEnemy.tipe == 6) {
                    myEnemy.hp = Mathf.RoundToInt(myEnemy.hp * 0.25f);
                } else if (myEnemy.tipe == 10) {
                    myEnemy.hp = Mathf.RoundToInt(myEnemy.hp * 0.4f);
                } else {
                    myEnemy.hp = Mathf.RoundToInt(myEnemy.hp * 0.45f);
                }
                myEnemy.fullHp = myEnemy.hp;
            }
        }
    }

    void FixedUpdate() {
        // idxBoss 1 moves the primary frame and any other index moves the second. Tipe 9 anchors
        // 1.8 units above centerPoint; the rest anchor 1.4 above the transform.
        if (myEnemy.idxBoss == 1) {
            if (myEnemy.tipe == 9) {
                UIManager.instance.frameHpBoss.transform.position = new Vector2(myEnemy.centerPoint.position.x, myEnemy.centerPoint.position.y + 1.8f);
            } else {
                UIManager.instance.frameHpBoss.transform.position = new Vector2(transform.position.x, transform.position.y + 1.4f);
            }
        } else {
            UIManager.instance.frameHpBoss2.transform.position = new Vector2(transform.position.x, transform.position.y + 1.4f);
        }
    }
}
