/*
 * Builds the playable level when the scene loads, then serves the rest of the scene through a
 * static instance. Awake spawns the selected hero, sets the stage sizes and calls InitGame.
 * InitGame advances the run state held in GameManager and SaveDataGame, fills the enemy tables and
 * preloads the effect pools. It then hands off to RandomGenerateNormal or RandomGenerateChallenge,
 * which stack Resources chunk prefabs upward in 16-unit steps. Next, GenerateEnemy swaps spawner
 * markers for enemies and GeneratePortal prunes the portals. Other scripts later call the flash,
 * damage-number and KillAllEnemy helpers, which rely on the arrEnemy list built during generation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AmplifyBloom;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// The public GameObject fields hold prefabs and scene objects. Generation, the pools and the UI
/// helpers read them, so any prefab passed to a Preload call below must be assigned before Awake
/// runs.
/// </summary>
public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake. Every other script reaches this object through it, and some lines
	/// inside this class also go through it instead of through this.
	/// </summary>
	public static LevelManager instance;

	public GameObject explodeBrick;
	public GameObject impactClawHit;
	public GameObject bloodSplat;
	public GameObject deadEnemyExplosion;
	public GameObject clawSide;
	public GameObject bulletEnemy;
	public GameObject bulletChar;
	public GameObject damageNumber;
	public GameObject vfx;
	public GameObject bulletEnemies;
	public GameObject initChunk;
	public Transform initChunkSecret;
	public GameObject soulFragment;
	public GameObject chainLightning;

	public GameObject txtTalentName, txtTalentDesc, txtTalentPrice, uiTalentPress;
	public GameObject txtPriceTalent1;
	public GameObject txtCategoryTalent1, txtCategoryTalent2, txtCategoryTalent3;

	public GameObject shockwave;
	public SpriteRenderer shockwaveRenderer;

	public GameObject obtainPU;
	public GameObject fireDps;

	public GameObject partDoorRubbles, partDoorDest;
	public GameObject partRootDest, partSoulCage, partPillarDest;

	public GameObject impactLightning;

	public GameObject portalEnemyPart;
	public GameObject gearPart1, gearPart2;

	/// <summary>
	/// Filled by GenerateEnemy with each registered Enemy. KillAllEnemy clears it after it starts
	/// the fade-outs.
	/// </summary>
	public List<Enemy> arrEnemy = new List<Enemy>();
	/// <summary>
	/// Holds the chunks in creation order: the start chunk, the middle or mini-boss chunks, the
	/// talent chunk, the finish chunk and then the secret chunk, or only the boss chunk on a boss
	/// stage.
	/// </summary>
	public List<GameObject> arrChunk = new List<GameObject>();
	/// <summary>
	/// GeneratePortal adds the two world portals it keeps first and every PortalBack object after
	/// them, then deactivates index 1.
	/// </summary>
	public List<GameObject> arrPortalObject = new List<GameObject>();
	/// <summary>
	/// Holds the chunk numbers that can still be drawn. It starts as 1..n, and RemoveAray shrinks
	/// it after each draw, so a number is never placed twice in one stage.
	/// </summary>
	public int[] arrNumChunk;
	public GameObject bgStage1, bgStage2, bgStage3, bgStage4;

	/// <summary>
	/// Both tables are indexed [world, stage]. Each entry is a comma-separated list of enemy
	/// numbers that becomes a Resources path "Enemies/Enemy&lt;n&gt;". InitEnemiesLevel only writes
	/// worlds 1-4 and stages 1-6, so row 0 and column 0 stay null.
	/// </summary>
	public string[,] enemiesFlyWorld = new string[5, 7];
	public string[,] enemiesGroundWorld = new string[5, 7];

	public GameObject bossDeadShine;
	public Image whiteFlashUI;
	public Image greenFlash, whiteFlashGame;
	public GameObject whiteDead;
	public Image bloodScreen, blackTransitionUI;
	/// <summary>
	/// totalChunkPerStage is set in Awake and lowered by RandomGenerateNormal on some stages.
	/// totalChunks is the size of the normal chunk pool.
	/// </summary>
	public int totalChunkPerStage, totalChunks, maxStage;
	public Animator iconWeaponAnim;

	public Transform parentEnemies;
	public Transform parentChunk;
	public Transform canvasWorld;

	public GameObject colPlatBullet, fireExplosion;

	public int ctrEnemyID;

	public DurationObj duration;

	/// <summary>
	/// rdmSecret is drawn as 0-2 in InitGame and picks the secret chunk variant. tipeMiniBoss is
	/// copied only when the show-only-mini-boss setting is on.
	/// </summary>
	public int rdmSecret, rdmSecretPortal, tipeMiniBoss;

	private void Awake()
	{
		// The usual singleton guard: the first instance claims the static field, and a later one
		// destroys its own GameObject.
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

		duration = GetComponent<DurationObj>();

		// The black transition image is turned on first, so the level is covered while the chunks
		// below are built.
		instance.blackTransitionUI.gameObject.SetActive(true);
		// Skin 1 loads the base prefab "Char/Char<hero>". Any other skin appends one character
		// from skinList, taken at the skin's index.
		if(GlobalCfg.instance.skin == 1)
        {
			Instantiate(Resources.Load("Char/Char" + GlobalCfg.instance.heroSelected, typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion());
		}else
        {
			// Example: skin 3 gives Substring(3,1) = "b", so hero 2 loads "Char/Char2b". The skin
			// value must be below 8, the string's length, or Substring throws.
			string skinList = "00abcdef";
			Instantiate(Resources.Load("Char/Char" + GlobalCfg.instance.heroSelected+skinList.Substring(GlobalCfg.instance.skin,1), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion());
		}
		// The int overload of Random.Range excludes its upper bound, so this is 0 or 1.
		rdmSecretPortal = Random.Range(0, 2); 
		maxStage = GlobalCfg.instance.totalStagePerWorld;
		// Example: totChunkPerLevel 8 gives 5. RandomGenerateNormal may lower this by one more,
		// and its loop places this value minus one random chunks.
		totalChunkPerStage = GameCfg.instance.totChunkPerLevel - 3;
		totalChunks = 8;

		// InitGame must run after maxStage, totalChunkPerStage and totalChunks are set, because
		// the generators read all three.
		InitGame();
		// Unity resolves this call by the method name string, so renaming SortingObject would stop
		// the call without a compile error.
		InvokeRepeating("SortingObject", 1, 1);

		// Bloom on the main camera stays on only when the graphics option is 2. Any other setting
		// turns it off.
		if (SaveDataGame.instance.optionData.graphic != 2)
		{
			MainCamera.instance.GetComponent<AmplifyBloomEffect>().enabled = false;
		}
		

		shockwaveRenderer = shockwave.GetComponent<SpriteRenderer>();

		// The reap-kill counter restarts at every level, but only when that talent's limit is
		// above zero.
		if (CharStatsManager.instance.limitEnemyTLReapkill > 0)
		{
			CharStatsManager.instance.ctrEnemyTLReapkill = 0;
		}
		Debug.Log("World = " + GameManager.instance.world);
		Debug.Log("Stage = " + GameManager.instance.stage);
		

		// These localisation keys log the current realm name. They follow the same
		// "path<world>-<path><suffix>" pattern that the exit labels in RandomGenerateNormal use.
		if (GameManager.instance.isBossStage)
        {
			Debug.Log("Realm = " + I2.Loc.LocalizationManager.GetTranslation("path" + GameManager.instance.world + "-Boss"));
        }
		else
        {
			if (GameManager.instance.stagePath == "M")
            {
				Debug.Log("Realm = " + I2.Loc.LocalizationManager.GetTranslation("path" + GameManager.instance.world + "-" + GameManager.instance.stagePath + "1"));
            }else
            {
				if (GameManager.instance.difficultyPath == 0)
				{
					Debug.Log("Realm = " + I2.Loc.LocalizationManager.GetTranslation("path" + GameManager.instance.world + "-" + GameManager.instance.stagePath + "a"));
				}
				else
				{
					Debug.Log("Realm = " + I2.Loc.LocalizationManager.GetTranslation("path" + GameManager.instance.world + "-" + GameManager.instance.stagePath + "b"));
				}
			}
        }
			
	}

	void InitGame()
    {
		// The mode is cleared on every load. It is assigned again further down from stagePath and
		// world, and the chunk and background choices branch on it.
		GameManager.instance.mode = "" ;
        // Stage 1 starts a world, so the per-world run state in GameManager is reset here. Later
        // stages keep what earlier loads set.
        if (GameManager.instance.stage == 1)
        {
			GameManager.instance.stagePath = "1";

			// Forces the mini-boss path "M" on stage 1, taking the type from GlobalCfg. This is a
			// setting for showing a mini-boss level directly.
			if (GlobalCfg.instance.showOnlyLevelMiniBoss)
            {
				GameManager.instance.stagePath = "M";
				GameManager.instance.miniBossStage = GameManager.instance.stage;
				GameManager.instance.minibossType = GlobalCfg.instance.showOnlyMiniBossType;
				tipeMiniBoss = GlobalCfg.instance.showOnlyMiniBossType;
			}

			// liststagePath holds the path letters that the two-exit portal choice draws from. No
			// list is set for world 4 here.
			if (GameManager.instance.world == 1) {
				GameManager.instance.liststagePath = "234AB";
			}
			else if (GameManager.instance.world == 2)
			{
				GameManager.instance.liststagePath = "234AB";
			}else if (GameManager.instance.world == 3)
            {
				GameManager.instance.liststagePath = "234A";
			}
			// worldPath (0 or 1) decides which stages get two exits and a Finish1 chunk.
			GameManager.instance.worldPath = Random.Range(0, 2);

			// In the expo build the list becomes "234A" with one of its first three letters
			// removed. For example, index 1 leaves "24A".
			if(GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.prologueRelease)
            {
				GameManager.instance.worldPath = 1;
				GameManager.instance.liststagePath = "234A";
				GameManager.instance.liststagePath = GameManager.instance.liststagePath.Remove(Mathf.FloorToInt(Random.Range(0, 3)), 1);
			}

			GameManager.instance.difficultyPath = 0;
			ScoreManager.instance.SetScoreWorld(0);

			// The int ranges exclude the maximum: the shop stage is 1-4 and the mini-boss stage is
			// 2 or 3.
			GameManager.instance.shopStage = Random.Range(1, 5);
			GameManager.instance.miniBossStage = Random.Range(2, 4);

			AchievementCfg.instance.ctrHellbreak = 0;

			// The grimmoire is a string of '0'/'1' characters. Strings are immutable, so Remove
			// plus Insert replaces one character in place. For example, "010..." with index 0
			// becomes "110...".
			if (GameManager.instance.world == 1)
			{
				bool ctrEmpty = false;
				for (int i = 0; i < 3; i++)
				{
					if (SaveDataGame.instance.gameData.grimmoire[i] == '0')
					{
						ctrEmpty = true;
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Remove(i, 1);
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Insert(i, "1");
					}
				}
				// The notification flag at index 1 is set, and the game is saved only when at
				// least one character changed from '0' to '1'.
				if (ctrEmpty)
                {
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "1");
					SaveDataGame.instance.SaveGameData();
				}
					
			}
			else if (GameManager.instance.world == 2)
			{
				bool ctrEmpty = false;
				// World 2, stage 1 sets indices 8-9. The range ends are exclusive here but
				// inclusive in the stage 3 loops further down.
				for (int i = 8; i < 10; i++)
				{
					if (SaveDataGame.instance.gameData.grimmoire[i] == '0')
					{
						ctrEmpty = true;
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Remove(i, 1);
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Insert(i, "1");
					}
				}
				if (ctrEmpty)
				{
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "1");
					SaveDataGame.instance.SaveGameData();
				}
			}
			else if (GameManager.instance.world == 3)
			{
				bool ctrEmpty = false;
				for (int i = 16; i < 18; i++)
				{
					if (SaveDataGame.instance.gameData.grimmoire[i] == '0')
					{
						ctrEmpty = true;
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Remove(i, 1);
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Insert(i, "1");
					}
				}
				if (ctrEmpty)
				{
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "1");
					SaveDataGame.instance.SaveGameData();
				}
			}
		}
        else if (GameManager.instance.stage == 3)
        {
			// Stage 3 sets a second range for each world: 3-4 in world 1, 9-12 in world 2 and
			// 18-20 in world 3. Index 9 is shared with the world 2 stage 1 range.
			if (GameManager.instance.world == 1)
            {
				
				bool ctrEmpty = false;
				for (int i = 3; i < 5; i++)
				{
					if (SaveDataGame.instance.gameData.grimmoire[i] == '0')
					{
						ctrEmpty = true;
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Remove(i, 1);
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Insert(i, "1");
					}
				}
				if (ctrEmpty)
				{
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "1");
					SaveDataGame.instance.SaveGameData();
				}
			}
			else if (GameManager.instance.world == 2)
			{
				bool ctrEmpty = false;
				for (int i = 9; i <= 12; i++)
				{
					if (SaveDataGame.instance.gameData.grimmoire[i] == '0')
					{
						ctrEmpty = true;
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Remove(i, 1);
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Insert(i, "1");
					}
				}
				if (ctrEmpty)
				{
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "1");
					SaveDataGame.instance.SaveGameData();
				}
			}
			else if (GameManager.instance.world == 3)
			{
				bool ctrEmpty = false;
				for (int i = 18; i <= 20; i++)
				{
					if (SaveDataGame.instance.gameData.grimmoire[i] == '0')
					{
						ctrEmpty = true;
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Remove(i, 1);
						SaveDataGame.instance.gameData.grimmoire = SaveDataGame.instance.gameData.grimmoire.Insert(i, "1");
					}
				}
				if (ctrEmpty)
				{
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Remove(1, 1);
					SaveDataGame.instance.gameData.notifikasi = SaveDataGame.instance.gameData.notifikasi.Insert(1, "1");
					SaveDataGame.instance.SaveGameData();
				}
			}
		}

		// Chooses secret chunk variant 0, 1 or 2. This is redrawn on every stage, not only on
		// stage 1.
		rdmSecret = Random.Range(0, 3);

		// Only these five pairs of path and world get a named mode. Every other case keeps the
		// empty mode set above.
		if (GameManager.instance.stagePath == "A" && GameManager.instance.world == 1)
		{
			GameManager.instance.mode = "Firelift";
		}
		if (GameManager.instance.stagePath == "B" && GameManager.instance.world == 1)
		{
			GameManager.instance.mode = "Hellrisen";
		}
		if (GameManager.instance.stagePath == "A" && GameManager.instance.world == 2)
		{
			GameManager.instance.mode = "ToxinStage";
		}
		if (GameManager.instance.stagePath == "B" && GameManager.instance.world == 2)
		{
			GameManager.instance.mode = "ToxinBall";
		}
		if (GameManager.instance.stagePath == "A" && GameManager.instance.world == 3)
		{
			GameManager.instance.mode = "LaserStage";
		}


		// Keeps one of the four backgrounds active and destroys the other three. When testing a
		// chunk in the scene, or in world 4, all four are left as they are.
		if (!GlobalCfg.instance.testingChunkInScene && GameManager.instance.world != 4 ) {
			// The first matching branch wins. Mini-boss and Firelift levels use background 4,
			// except world 3, which uses background 2.
			if (GameManager.instance.stagePath == "M" || GameManager.instance.mode == "Firelift") { //mini
				if (GameManager.instance.world == 3)
                {
					bgStage2.SetActive(true);
					Destroy(bgStage1);
					Destroy(bgStage3);
					Destroy(bgStage4);
				}else
                {
					bgStage4.SetActive(true);
					Destroy(bgStage2);
					Destroy(bgStage1);
					Destroy(bgStage3);
				}
			}
			else if (GameManager.instance.stagePath == "1" || GameManager.instance.mode == "Hellrisen" || GameManager.instance.mode == "ToxinBall" || (GameManager.instance.stage == 5 && GameManager.instance.world == 2) ) {
				if (GameManager.instance.world == 3 && GameManager.instance.mode == "Hellrisen")
				{
					bgStage3.SetActive(true);
					Destroy(bgStage2);
					Destroy(bgStage1);
					Destroy(bgStage4);
				} else
				{
					bgStage1.SetActive(true);
					Destroy(bgStage2);
					Destroy(bgStage3);
					Destroy(bgStage4);
				}
			} else if (GameManager.instance.stagePath == "2" ) {

				bgStage2.SetActive(true);
				Destroy(bgStage1);
				Destroy(bgStage3);
				Destroy(bgStage4);
			} else if (GameManager.instance.stagePath == "3" || GameManager.instance.mode == "ToxinStage" || GameManager.instance.mode == "LaserStage") {
				bgStage3.SetActive(true);
				Destroy(bgStage2);
				Destroy(bgStage1);
				Destroy(bgStage4);
			}
			else if (GameManager.instance.stagePath == "4" || (GameManager.instance.stage == 5 && GameManager.instance.world == 1)) {

				bgStage4.SetActive(true);
				Destroy(bgStage2);
				Destroy(bgStage1);
				Destroy(bgStage3);
			}
		}

		// The enemy tables must be filled before generation, because GenerateEnemy reads them
		// while it converts spawners.
		InitEnemiesLevel();

		// These two fields are replaced by a scene lookup by name, so whatever was assigned to
		// them before is discarded.
		vfx = GameObject.Find("VFX");
		bulletEnemies = GameObject.Find("BulletEnemies");
		// Each pool is filled with a fixed number of instances up front: 10, 8, 8, 30, 5, 10, 12,
		// 12, 15, 30 and 10 in the order below.
		ImpactClawHitPool.Preload(impactClawHit, 10);
		BloodSplatPool.Preload(bloodSplat, 8);
		DeadEnemyExplosionPool.Preload(deadEnemyExplosion, 8);
		BulletEnemyPool.Preload(bulletEnemy, 30);
		ExplodeBrickPool.Preload(explodeBrick, 5);
		DamageNumberPool.Preload(damageNumber, 10);
		ChainLightningPool.Preload(chainLightning, 12);
		FireDPSPool.Preload(fireDps, 12);
		ImpactLightningPool.Preload(impactLightning, 15);
		BulletCharPool.Preload(bulletChar, 30);
		ColPlatBulletPool.Preload(colPlatBullet, 10);

		// Quest-mode challenges use normal generation. Other challenges use the challenge chunk
		// lists.
		if (GlobalCfg.instance.isChallenge)
		{
			if (ChallengeCfg.instance.questMode)
            {
				RandomGenerateNormal();
			}
			else
            {
				RandomGenerateChallenge();
			}
		}
		else
		{
			// With a chunk already in the scene, no chunks are loaded, and only that scene's
			// spawners are turned into enemies.
			if (GlobalCfg.instance.testingChunkInScene)
			{
				ProCamera2D.Instance.RemoveCameraTarget(CamObject2.instance.transform, 0);
				GenerateEnemy();
			}else
            {
				RandomGenerateNormal();
			}
		}

		// The combo score and the soul multiplier reset each time a level loads.
		ScoreManager.instance.scoreCombo = 0;
		SoulManager.instance.isMultiply = false;
	}

    private void FixedUpdate()
    {
		
	}

    void RandomGenerateNormal()
	{
		// total chunks
		arrNumChunk = new int[totalChunks];
		// Builds the pool 1..totalChunks. With the value 8 set in Awake, that is {1,...,8}.
		for (int i = 0; i < totalChunks; i++)
		{
			arrNumChunk[i] = i + 1;
		}

		// The expo build always makes stage 4 the boss stage. Otherwise the boss comes one stage
		// after maxStage. For example, maxStage 4 gives a boss on stage 5.
		if(GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.prologueRelease)
        {
			if (GameManager.instance.stage == 4)
			{
				GameManager.instance.isBossStage = true;
			}
			else
			{
				GameManager.instance.isBossStage = false;
			}
		}else
        {
			if (GameManager.instance.stage == maxStage + 1)
			{
				GameManager.instance.isBossStage = true;
			}
			else
			{
				GameManager.instance.isBossStage = false;
			}
		}

			

		if (!GameManager.instance.isBossStage)
		{
			// On a normal stage, CamObject2 is removed from the ProCamera2D targets before the
			// chunks are placed.
			ProCamera2D.Instance.RemoveCameraTarget(CamObject2.instance.transform, 0);

			// The start chunk sits at initChunk. The world is zero-padded, so world 1 on path "2"
			// loads "World1/Chunk01-02-Start".
			if (GameManager.instance.stagePath == "M")
            {
                if (GameManager.instance.world == 3)
                {
					// Mini-boss start chunks use pattern number 02 in world 3 and 04 elsewhere.
					// The same number selects the talent and finish chunks further down.
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-02-Start", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);

				}else
                {
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-04-Start", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
				}

			} else if(GameManager.instance.stagePath == "A" || GameManager.instance.stagePath == "B")
            {
                arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-" + GameManager.instance.stagePath + "-Start", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			} else if(GameManager.instance.stage == 2 && GameManager.instance.stagePath == "1"){
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-01-Start2", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
			else if (GameManager.instance.stage == 1 && GameManager.instance.world == 1)
			{
				// World 1, stage 1 picks one of five start variants, "...-Start 0" to "...-Start
				// 4". Note the space before the number.
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-Start "+Random.Range(0,5), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
			else
			{
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-Start", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
				
			// -1 never equals a loop index, so no battle chunk is placed. Stage 1, the mini-boss
			// stage and world 3 and above also drop one middle chunk.
			int indexBattleChunk;
			if (GameManager.instance.world <= 2)
            {
				if (GameManager.instance.stage == 1 || GameManager.instance.stage == GameManager.instance.miniBossStage)
				{
					indexBattleChunk = -1;
					totalChunkPerStage--;
				}
				else if (GameManager.instance.stagePath == "A" || GameManager.instance.stagePath == "B")
				{
					indexBattleChunk = -1;
				}
				else
				{
					// Random.Range(0, n-1) gives 0..n-2, which is exactly the loop's index range
					// below. For example, n 5 gives 0..3, so the battle chunk always lands inside
					// the stack.
					indexBattleChunk = Random.Range(0, totalChunkPerStage - 1);
				}
			}else
            {
				indexBattleChunk = -1;
				totalChunkPerStage--;
			}
			// This offset is added to y. Chunks stack upward, with the first middle chunk 16 units
			// above the start chunk.
			int posChunkX = 16;

			if (GameManager.instance.stagePath == "M")
            {
				// The mini-boss level has only one middle chunk, at +16. Type 2 loads
				// "...ChunkMiniBoss01-01-01", because the index is minibossType-1.
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/MiniBoss/ChunkMiniBoss" + GameManager.instance.world.ToString("00") + "-01-0"+(GameManager.instance.minibossType-1), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX), new Quaternion(), parentChunk) as GameObject);
            }else
            {
				// Places totalChunkPerStage-1 chunks at +16, +32, and so on. For example, n 5 puts
				// chunks at +16, +32, +48 and +64.
				for (int i = 0; i < totalChunkPerStage - 1; i++)
				{
					if (i == indexBattleChunk && GameManager.instance.stagePath != "A" && GameManager.instance.stagePath != "B")
					{
						// The battle chunk number is the numeric path minus one. For example,
						// stagePath "3" loads "ChunkBattle01-2". This branch is only reached when
						// stagePath is a digit.
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Battle/ChunkBattle" + GameManager.instance.world.ToString("00") + "-" + (int.Parse(GameManager.instance.stagePath) - 1), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (i * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						// Draws a position in the shrinking pool and reads the chunk number stored
						// there, so each number is used at most once per stage.
						int rdmChunkNumber = Mathf.RoundToInt(Mathf.Floor(Random.Range(0, arrNumChunk.Length)));
						if (GameManager.instance.stagePath == "A" || GameManager.instance.stagePath == "B")
						{
							arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Stg" + GameManager.instance.stagePath + "/Chunk" + arrNumChunk[rdmChunkNumber], typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (i * 16)), new Quaternion(), parentChunk) as GameObject);
						}
						else
						{
							// Example: world 1, path "2", difficultyPath 0, drawn number 5 loads
							// "World1/Stg2-0/Chunk01-02-05".
							arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Stg" + GameManager.instance.stagePath + "-" + GameManager.instance.difficultyPath + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-" + arrNumChunk[rdmChunkNumber].ToString("00"), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (i * 16)), new Quaternion(), parentChunk) as GameObject);
						}
						// At most 8 draws are possible from the pool of 8, so the loop count must
						// not exceed the pool size.
						RemoveAray(rdmChunkNumber);
					}
				}
			}
				
			// Mini-boss tail: the talent chunk goes at +32 and the finish chunk at +48, directly
			// above the single mini-boss chunk.
			if (GameManager.instance.stagePath == "M")
            {
				int PowerUpNumber = 0;
				if(GameManager.instance.world == 3)
                {
					PowerUpNumber = 2;
                }
                else
                {
					PowerUpNumber = 4;
				}
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Talent/ChunkTalent0" + PowerUpNumber, typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + 16), new Quaternion(), parentChunk) as GameObject);
					// Finish0 is used on stage 4 or in the expo build. Finish2 is used on every
					// other mini-boss stage.
					if(GameManager.instance.stage == 4 || (GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.prologueRelease))
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + PowerUpNumber + "-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + 32), new Quaternion(), parentChunk) as GameObject);
					}else
                    {
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + PowerUpNumber + "-Finish2", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + 32), new Quaternion(), parentChunk) as GameObject);
					}
				
			}
			else if (GameManager.instance.mode == "Firelift")
            {

				// On every non-mini-boss path, the talent chunk goes at +16+(n-1)*16, right above
				// the last middle chunk, and the finish chunk goes one step higher at +16+n*16.
				// For example, n 5 gives +80 and +96.
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Talent/ChunkTalentA", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + ((totalChunkPerStage - 1) * 16)), new Quaternion(), parentChunk) as GameObject);

				// Finish1 is chosen on exactly those stages among 1-4 where the path-choice block
				// below sets up two exits: stage 2 for worldPath 0, and stages 1 and 3 for
				// worldPath 1.
				if (GameManager.instance.worldPath == 0)
				{
					if (GameManager.instance.stage == 1 || GameManager.instance.stage == 3 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-04-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-04-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}
				else
				{

					if (GameManager.instance.stage == 2 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-04-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-04-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}
			}
			else if (GameManager.instance.mode == "ToxinStage" || GameManager.instance.mode == "ToxinBall")
			{
				// ToxinStage uses talent chunk A with finish pattern 03. ToxinBall uses talent
				// chunk B with finish pattern 01.
				int finishChunkNumber = 0;

				if (GameManager.instance.mode == "ToxinStage")
				{
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Talent/ChunkTalentA", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + ((totalChunkPerStage - 1) * 16)), new Quaternion(), parentChunk) as GameObject);

					finishChunkNumber = 3;
				}
				else if (GameManager.instance.mode == "ToxinBall")
				{
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Talent/ChunkTalentB", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + ((totalChunkPerStage - 1) * 16)), new Quaternion(), parentChunk) as GameObject);

					finishChunkNumber = 1;
				}

				if (GameManager.instance.worldPath == 0)
				{
					if (GameManager.instance.stage == 1 || GameManager.instance.stage == 3 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + finishChunkNumber + "-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + finishChunkNumber + "-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}else
                {
					if (GameManager.instance.stage == 2 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + finishChunkNumber + "-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + finishChunkNumber + "-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}
			}
			else if (GameManager.instance.mode == "Hellrisen")
			{
				// Hellrisen uses talent chunk B and the 01 finish chunks, with the same
				// Finish0/Finish1 rule by worldPath and stage.
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Talent/ChunkTalentB", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + ((totalChunkPerStage - 1) * 16)), new Quaternion(), parentChunk) as GameObject);
				if (GameManager.instance.worldPath == 0)
				{
					if (GameManager.instance.stage == 1 || GameManager.instance.stage == 3 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-01-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-01-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}else
                {
					if (GameManager.instance.stage == 2 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-01-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-01-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}

			}
			else if (GameManager.instance.mode == "LaserStage")
			{
				// LaserStage uses talent chunk A and the 03 finish chunks.
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Talent/ChunkTalentA", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + ((totalChunkPerStage - 1) * 16)), new Quaternion(), parentChunk) as GameObject);
				if (GameManager.instance.worldPath == 0)
				{
					if(GameManager.instance.stage == 1 || GameManager.instance.stage == 3 || GameManager.instance.stage == 4)
                    {
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-03-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}else
                    {
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-03-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}
				else
				{
					if (GameManager.instance.stage == 2 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-03-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-03-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}
			}else
            {
				// Numeric paths load talent and finish chunks named after the path digit. For
				// example, path "3" loads "Talent/ChunkTalent03" and "Chunk01-03-Finish0" or
				// "Chunk01-03-Finish1".
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Talent/ChunkTalent0" + GameManager.instance.stagePath, typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + ((totalChunkPerStage - 1) * 16)), new Quaternion(), parentChunk) as GameObject);

				if (GameManager.instance.worldPath == 0)
				{
					if (GameManager.instance.stage == 1 || GameManager.instance.stage == 3 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}else
                {
					if (GameManager.instance.stage == 2 || GameManager.instance.stage == 4)
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-Finish0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Chunk" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-Finish1", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunkPerStage * 16)), new Quaternion(), parentChunk) as GameObject);
					}
				}
			}

			// Set again after placement. The boss check at the top is what routed execution into
			// this branch.
			GameManager.instance.isBossStage = false;

			// Only numeric paths get a secret chunk, placed at initChunkSecret rather than in the
			// vertical stack.
			if (GameManager.instance.stagePath != "M" && GameManager.instance.stagePath != "A" && GameManager.instance.stagePath != "B")
			{
				if (GameManager.instance.shopStage == GameManager.instance.stage)
				{
					// On the shop stage the secret chunk is the shop for this path. The portal
					// label term switches between "SecretPortal1" (shop) and "SecretPortal0"
					// (secret).
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Secret/SecretShop01-0" + GameManager.instance.stagePath, typeof(GameObject)), new Vector3(initChunkSecret.transform.position.x, initChunkSecret.transform.position.y), new Quaternion(), parentChunk) as GameObject);

					UIManager.instance.txtPortal.SetActive(true);
					UIManager.instance.txtPortal.GetComponent<I2.Loc.Localize>().SetTerm("SecretPortal1");
				}else
                {
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Secret/ChunkSecret" + GameManager.instance.world.ToString("00") + "-0" + GameManager.instance.stagePath + "-0" + rdmSecret, typeof(GameObject)), new Vector3(initChunkSecret.transform.position.x, initChunkSecret.transform.position.y), new Quaternion(), parentChunk) as GameObject);

					UIManager.instance.txtPortal.SetActive(true);
					UIManager.instance.txtPortal.GetComponent<I2.Loc.Localize>().SetTerm("SecretPortal0");
				}
			}else
            {
				// Mini-boss and A/B paths have no shop, so a shop that falls on such a stage moves
				// to the next stage.
				if(GameManager.instance.shopStage == GameManager.instance.stage)
                {
					GameManager.instance.shopStage++;
                }
            }
				
		}
		else
		{
			// Normal runs and quest-mode challenges choose the boss by world and quest difficulty.
			// Other challenges use the selected difficulty directly.
			if (!GlobalCfg.instance.isChallenge || (GlobalCfg.instance.isChallenge && ChallengeCfg.instance.questMode))
			{
				if (GameManager.instance.world == 4)
				{
					if (GameManager.instance.showBoss4)
					{
						// C# integer division happens before FloorToInt. For example,
						// questDifficulty 5 gives (4/3)+1 = 2, so the level loads "ChunkBoss4-2".
						// When showBoss4 is off, the variant is "-0".
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Boss/ChunkBoss" + GameManager.instance.world + "-" + Mathf.FloorToInt(((GlobalCfg.instance.questDifficulty - 1) / 3) + 1), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
					}
					else
					{
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Boss/ChunkBoss" + GameManager.instance.world + "-0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
					}
				}
				else if(GlobalCfg.instance.isWeeklyChallenge)
				{
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Boss/ChunkBoss" + GameManager.instance.world + "-0", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
				}else
                {
					// Example: questDifficulty 7 gives 6/3 = 2, so the level loads
					// "ChunkBoss<world>-2". Difficulties 1-3 map to variant 0.
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Boss/ChunkBoss" + GameManager.instance.world + "-" + Mathf.FloorToInt(((GlobalCfg.instance.questDifficulty - 1) / 3)), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
				}
			}else
            {
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Boss/ChunkBoss" + GameManager.instance.world + "-" + ChallengeCfg.instance.difficultySelected, typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}

			GameManager.instance.isBossStage = true;
		}

		// Enemies are generated after all chunks exist, because GenerateEnemy finds the spawner
		// markers inside the new chunks by tag.
		GenerateEnemy();
		if (!GameManager.instance.isBossStage)
		{
			// Boss stages skip GeneratePortal, so their portals are neither pruned nor recorded.
			GeneratePortal();
		}

		//FIND TALENT
		int ctrTalent = 0;
		GameObject[] objTalent1 = GameObject.FindGameObjectsWithTag("ObjTalent");

		// InitTalent runs before the loop, because the loop reads arrTalentShow to choose each
		// talent's animation.
		TalentManager.instance.InitTalent(true);

		foreach (var item in objTalent1)
		{
			
				// The hide-talent relic plays "HideTalent" on every talent object. Otherwise each
				// object named Talent1-3 plays the state named after its shown talent.
				if (RelicManager.instance.hideTalent)
				{
					item.GetComponent<Animator>().Play("HideTalent");
				}

				else
				{
					if (item.name == "Talent1")
					{
						item.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[0]].talentName);
					}
					else if (item.name == "Talent2")
					{
						item.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[1]].talentName);
					}
					else if (item.name == "Talent3")
					{
						item.GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentShow[2]].talentName);
					}
				}
				
			

			ctrTalent++;
		}
		

		ctrTalent = 0;
		// Secret-room talents are hidden the same way. Their normal animations are set only in the
		// block below.
		GameObject[] objTalent2 = GameObject.FindGameObjectsWithTag("ObjTalentSecret");
		foreach (var item in objTalent2)
		{
			if (RelicManager.instance.hideTalent)
			{
				item.GetComponent<Animator>().Play("HideTalent");
			}
			ctrTalent++;
		}

		// When TalentSecret1 is found, TalentSecret2 and TalentSecret3 are expected to exist too.
		// They are looked up and used without a null check.
		if (GameObject.Find("TalentSecret1") != null)
		{
			GameObject.Find("TalentSecret1").GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[0]].talentName);
			GameObject.Find("TalentSecret2").GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[1]].talentName);
			GameObject.Find("TalentSecret3").GetComponent<Animator>().Play(TalentManager.instance.arrTalent[TalentManager.instance.arrTalentSecret[2]].talentName);
		}

		//PORTAL PATH
		bool validProcess = false;
		// Two exits appear on stage 2 when worldPath is 0, and on stages 1 and 3 when worldPath is
		// 1. The expo build below overrides this so only stage 1 has them.
		if (GameManager.instance.worldPath == 0)
		{
			if (GameManager.instance.stage == 2)
			{
				validProcess = true;
			}
		}
		else
		{
			if (GameManager.instance.stage == 1 || GameManager.instance.stage == 3)
			{
				validProcess = true;
			}
		}

		if(GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.prologueRelease)
        {
			if (GameManager.instance.stage == 1)
			{
				validProcess = true;
			}else
            {
				validProcess = false;
			}
		}

		if (validProcess)
		{
			// Draws from a local copy of the path list. Each letter taken is removed so the second
			// exit differs, but GameManager's list itself is not changed here.
			string pathIDs = GameManager.instance.liststagePath;

			int pathlistNumber = Random.Range(0, pathIDs.Length);

			// An empty list falls back to "M", so an exit whose list ran out leads to a mini-boss.
			if (pathIDs.Length>0)
			{
				pathlistNumber = Random.Range(0, pathIDs.Length);
			}
			else
			{
				pathIDs = "M";
				pathlistNumber = Random.Range(0, pathIDs.Length);
			}

			// Example: list "234AB" with pathlistNumber 3 gives exit 1 path "A" and label term
			// "path1-Aa" in world 1. Path "M" uses the "...-M1" term and the M line animations
			// instead.
			GameObject.Find("BoxFinishGame").GetComponent<BoxSceneFinishGame1>().stagePath = pathIDs[pathlistNumber].ToString();

			if (pathIDs[pathlistNumber].ToString() == "M")
			{
				UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + pathIDs[pathlistNumber].ToString() + "1");
				UIManager.instance.lineTopPath1.GetComponent<Animator>().Play("LineTopPathM");
				UIManager.instance.lineBotPath1.GetComponent<Animator>().Play("LineBotPathM");
			}
			else
			{
				UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + pathIDs[pathlistNumber].ToString() + "a");
			}
			pathIDs = pathIDs.Remove(pathlistNumber, 1);


			// Each label is moved to its exit box and then raised 3.5 units above it.
			UIManager.instance.path1.transform.position = GameObject.Find("BoxFinishGame").transform.position;
			UIManager.instance.path1.transform.position = new Vector2(UIManager.instance.path1.transform.position.x, UIManager.instance.path1.transform.position.y + 3.5f);
			
			if (pathIDs.Length>0)
			{
				pathlistNumber = Random.Range(0, pathIDs.Length);
			}
			else
			{
				pathIDs = "M";
				pathlistNumber = Random.Range(0, pathIDs.Length);
			}

			// The second draw comes from what remains. For example, "234B" after "A" was taken, or
			// "M" if nothing is left.
			GameObject.Find("BoxFinishGame2").GetComponent<BoxSceneFinishGame1>().stagePath = pathIDs[pathlistNumber].ToString();

			if (pathIDs[pathlistNumber].ToString() == "M")
			{
				UIManager.instance.textPath2.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + pathIDs[pathlistNumber].ToString() + "1");
				UIManager.instance.lineTopPath2.GetComponent<Animator>().Play("LineTopPathM");
				UIManager.instance.lineBotPath2.GetComponent<Animator>().Play("LineBotPathM");
			}else
            {
				UIManager.instance.textPath2.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + pathIDs[pathlistNumber].ToString() + "a");
			}
				
			pathIDs = pathIDs.Remove(pathlistNumber, 1);

			UIManager.instance.path2.transform.position = GameObject.Find("BoxFinishGame2").transform.position;
			UIManager.instance.path2.transform.position = new Vector2(UIManager.instance.path2.transform.position.x, UIManager.instance.path2.transform.position.y + 3.5f);

			// Both "press" prompts start hidden, whichever branch placed the labels.
			UIManager.instance.path1.GetComponent<PathInfo>().infoPress.SetActive(false);
			UIManager.instance.path2.GetComponent<PathInfo>().infoPress.SetActive(false);
		}else
        {
			// Single-exit stages use only the first exit and label.
			if (!GameManager.instance.isBossStage)
			{
				UIManager.instance.path1.transform.position = GameObject.Find("BoxFinishGame").transform.position;
				UIManager.instance.path1.transform.position = new Vector2(UIManager.instance.path1.transform.position.x, UIManager.instance.path1.transform.position.y + 3.5f);
				if (!GlobalCfg.instance.expoBuildRelease || GlobalCfg.instance.prologueRelease)
				{
					// Outside the expo build, stages 2 and 3 lead to a mini-boss, stage 1 shows
					// the "b" variant of the current path, and stage 4 is labelled as the boss
					// exit.
					if (GameManager.instance.stage != 4)
					{
						if (GameManager.instance.stage >= 2)
						{
							GameObject.Find("BoxFinishGame").GetComponent<BoxSceneFinishGame1>().stagePath = "M";
							if (GameManager.instance.world == 1)
							{
								// Every world draws a mini-boss type from 1-3, because the int
								// range excludes 4. A nonzero show-only type then overrides the
								// draw.
								GameManager.instance.minibossType = Random.Range(1, 4);
							}else if (GameManager.instance.world == 2)
							{
								GameManager.instance.minibossType = Random.Range(1, 4);
							}
							else
							{
								GameManager.instance.minibossType = Random.Range(1, 4);
							}

							if(GlobalCfg.instance.showOnlyMiniBossType != 0)
                            {
								GameManager.instance.minibossType = GlobalCfg.instance.showOnlyMiniBossType;
							}

							GameObject.Find("BoxFinishGame").GetComponent<BoxSceneFinishGame1>().miniBossType = GameManager.instance.minibossType;
							// Example: world 1 with type 2 sets the term "path1-M2".
							UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + "M" + GameObject.Find("BoxFinishGame").GetComponent<BoxSceneFinishGame1>().miniBossType);

							UIManager.instance.lineTopPath1.GetComponent<Animator>().Play("LineTopPathM");
							UIManager.instance.lineBotPath1.GetComponent<Animator>().Play("LineBotPathM");
						}
						else
						{
							UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + GameManager.instance.stagePath + "b");
						}
					}
					else
					{
						UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + "Boss");
						UIManager.instance.lineTopPath1.GetComponent<Animator>().Play("LineTopPathBoss");
						UIManager.instance.lineBotPath1.GetComponent<Animator>().Play("LineBotPathBoss");
					}
				}

				// The expo build places the boss one stage earlier: stage 3 gets the boss label,
				// matching the stage-4 boss chosen at the top.
				if(GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.prologueRelease)
                {
					if (GameManager.instance.stage != 3)
					{
						if (GameManager.instance.stage >= 2)
						{
							GameObject.Find("BoxFinishGame").GetComponent<BoxSceneFinishGame1>().stagePath = "M";
							if (GameManager.instance.world == 1)
							{
								GameManager.instance.minibossType = Random.Range(1, 4);
							}
							else if (GameManager.instance.world == 2)
							{
								GameManager.instance.minibossType = Random.Range(1, 4);
							}
							else
							{
								GameManager.instance.minibossType = Random.Range(1, 4);
							}

							if (GlobalCfg.instance.showOnlyMiniBossType != 0)
							{
								GameManager.instance.minibossType = GlobalCfg.instance.showOnlyMiniBossType;
							}

							GameObject.Find("BoxFinishGame").GetComponent<BoxSceneFinishGame1>().miniBossType = GameManager.instance.minibossType;
							UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + "M" + GameObject.Find("BoxFinishGame").GetComponent<BoxSceneFinishGame1>().miniBossType);

							UIManager.instance.lineTopPath1.GetComponent<Animator>().Play("LineTopPathM");
							UIManager.instance.lineBotPath1.GetComponent<Animator>().Play("LineBotPathM");
						}
						else
						{
							UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + GameManager.instance.stagePath + "b");
						}
					}else
                    {
						UIManager.instance.textPath1.GetComponent<I2.Loc.Localize>().SetTerm("path" + GameManager.instance.world + "-" + "Boss");
						UIManager.instance.lineTopPath1.GetComponent<Animator>().Play("LineTopPathBoss");
						UIManager.instance.lineBotPath1.GetComponent<Animator>().Play("LineBotPathBoss");
					}
				}

				UIManager.instance.path1.GetComponent<PathInfo>().infoPress.SetActive(false);
				UIManager.instance.path2.GetComponent<PathInfo>().infoPress.SetActive(false);
			}
		}
	}

	void RandomGenerateChallenge()
	{
		// totalChunk is the number of challenge middle chunks, chosen by title and difficulty 0-7.
		// Any other title or difficulty leaves it 0, so only the start and finish chunks are
		// placed.
		int totalChunk = 0;
		// Bloodlust uses 4, 5, 6, 6, 7, 7, 8 and 8 chunks for difficulties 0-7. That count also
		// becomes the goal shown as "0 / n".
		if(ChallengeCfg.instance.challengeTitle == "Bloodlust")
        {
            if (ChallengeCfg.instance.difficultySelected == 0)
            {
				totalChunk = 4;
			}
            else if (ChallengeCfg.instance.difficultySelected == 1)
            {
				totalChunk = 5;
			}
			else if (ChallengeCfg.instance.difficultySelected == 2)
			{
				totalChunk = 6;
			}
			else if (ChallengeCfg.instance.difficultySelected == 3)
			{
				totalChunk = 6;
			}
			else if (ChallengeCfg.instance.difficultySelected == 4)
			{
				totalChunk = 7;
			}
			else if (ChallengeCfg.instance.difficultySelected == 5)
			{
				totalChunk = 7;
			}
			else if (ChallengeCfg.instance.difficultySelected == 6)
			{
				totalChunk = 8;
			}
			else if (ChallengeCfg.instance.difficultySelected == 7)
			{
				totalChunk = 8;
			}
			

			ChallengeCfg.instance.totGoal = totalChunk;
			ChallengeCfg.instance.goal = 0;
			UIManager.instance.txtChallenge.GetComponent<Text>().text = ChallengeCfg.instance.goal + " / " + ChallengeCfg.instance.totGoal;
		}
		else if (ChallengeCfg.instance.challengeTitle == "Hellrisen")
        {
			if (ChallengeCfg.instance.difficultySelected == 0)
			{
				totalChunk = 5;
			}
			else if (ChallengeCfg.instance.difficultySelected == 1)
			{
				totalChunk = 6;
			}
			else if (ChallengeCfg.instance.difficultySelected == 2)
			{
				totalChunk = 7;
			}
			else if (ChallengeCfg.instance.difficultySelected == 3)
			{
				totalChunk = 8;
			}
			else if (ChallengeCfg.instance.difficultySelected == 4)
			{
				totalChunk = 9;
			}
			else if (ChallengeCfg.instance.difficultySelected == 5)
			{
				totalChunk = 10;
			}
			else if (ChallengeCfg.instance.difficultySelected == 6)
			{
				totalChunk = 11;
			}
			else if (ChallengeCfg.instance.difficultySelected == 7)
			{
				totalChunk = 12;
			}
		}
		else if (ChallengeCfg.instance.challengeTitle == "Madhell")
		{
			if (ChallengeCfg.instance.difficultySelected == 0)
			{
				totalChunk = 5;
			}
			else if (ChallengeCfg.instance.difficultySelected == 1)
			{
				totalChunk = 6;
			}
			else if (ChallengeCfg.instance.difficultySelected == 2)
			{
				totalChunk = 7;
			}
			else if (ChallengeCfg.instance.difficultySelected == 3)
			{
				totalChunk = 8;
			}
			else if (ChallengeCfg.instance.difficultySelected == 4)
			{
				totalChunk = 9;
			}
			else if (ChallengeCfg.instance.difficultySelected == 5)
			{
				totalChunk = 10;
			}
			else if (ChallengeCfg.instance.difficultySelected == 6)
			{
				totalChunk = 11;
			}
			else if (ChallengeCfg.instance.difficultySelected == 7)
			{
				totalChunk = 12;
			}
		}

		// total chunks
		arrNumChunk = new int[totalChunk];
		// Builds the pool 1..totalChunk. Only Madhell draws from it.
		for (int i = 0; i < totalChunk; i++)
		{
			arrNumChunk[i] = i + 1;
		}
		if (!GameManager.instance.isBossStage)
		{
			ProCamera2D.Instance.RemoveCameraTarget(CamObject2.instance.transform, 0);

		
			// Hellrisen and Madhell have their own start chunks. Every other title shares
			// ChallengeStart.
			if (ChallengeCfg.instance.challengeTitle == "Hellrisen")
			{
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/ChallengeStartHellrisen", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
			else if (ChallengeCfg.instance.challengeTitle == "Madhell")
			{
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/ChallengeStartMadhell", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
			else
			{
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/ChallengeStart", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
			
			int posChunkX = 16;
			// Titles other than Madhell place their chunks in fixed order, "Chunk0" to
			// "Chunk<n-1>". Madhell places a random order of "Chunk1" to "Chunk<n>".
			if (ChallengeCfg.instance.challengeTitle != "Madhell")
            {
				for (int i = 0; i < totalChunk; i++)
				{
						// Example: 7 chunks sit at +16 through +112, and the finish chunk at
						// +16+7*16 = +128.
						arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/" + ChallengeCfg.instance.challengeTitle + "/Chunk" + (i), typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (i * 16)), new Quaternion(), parentChunk) as GameObject);
				}
			}else
            {
				for (int i = 0; i < totalChunk; i++)
				{
					// Each draw removes its number, so all n chunks appear exactly once, in
					// shuffled order.
					int rdmChunkNumber = Mathf.RoundToInt(Mathf.Floor(Random.Range(0, arrNumChunk.Length)));
					arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/" + ChallengeCfg.instance.challengeTitle +  "/Chunk" + arrNumChunk[rdmChunkNumber], typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (i * 16)), new Quaternion(), parentChunk) as GameObject);
					RemoveAray(rdmChunkNumber);
				}
			}

            if (ChallengeCfg.instance.challengeTitle == "Hellrisen")
            {
				// Only Hellrisen has its own finish chunk. Every other title shares
				// ChallengeFinish.
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/ChallengeFinishHellrisen", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunk * 16)), new Quaternion(), parentChunk) as GameObject);
			}else
            {
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/ChallengeFinish", typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y + posChunkX + (totalChunk * 16)), new Quaternion(), parentChunk) as GameObject);
			}
				

			GameManager.instance.isBossStage = false;
		}
		else
		{
			// A challenge boss stage loads the boss chunk chosen by the selected difficulty.
			if(ChallengeCfg.instance.challengeTitle == "Godslayer")
            {
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Boss/ChunkBoss" + GameManager.instance.world + "-" + ChallengeCfg.instance.difficultySelected, typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
            else
            {
				arrChunk.Add(Instantiate(Resources.Load("World" + GameManager.instance.world + "/Boss/ChunkBoss" + GameManager.instance.world + "-" + ChallengeCfg.instance.difficultySelected, typeof(GameObject)), new Vector3(initChunk.transform.position.x, initChunk.transform.position.y), new Quaternion(), parentChunk) as GameObject);
			}
				

			GameManager.instance.isBossStage = true;
		}

		// Enemies are placed after the chunks, as in normal generation.
		GenerateEnemy();
	}

	void GenerateEnemy()
	{
		// Fly spawners are collected once, so the power-up positions below can be chosen from
		// their indices.
		GameObject[] arrFlyEnemySpawn = GameObject.FindGameObjectsWithTag("EnemyFly");

		// One power-up carrier by default, plus talent and relic bonuses. Non-quest challenges
		// have none.
		int totalEnemyPU = 1;
		totalEnemyPU = totalEnemyPU + CharStatsManager.instance.addTotalEnemyPU + RelicManager.instance.addPU;

		if(GlobalCfg.instance.isChallenge && !ChallengeCfg.instance.questMode)
        {
			totalEnemyPU = 0;
		}

		int enemySpawnerPowerUp = -1;
		int enemySpawnerPowerUp2 = -1;
		int enemySpawnerPowerUp3 = -1;
		
		// Carrier indices use integer division before rounding. With 7 spawners: 1 carrier sits at
		// index 2, 2 carriers at 4 and 2, and 3 or more at 5, 3 and 1.
		if(totalEnemyPU == 1)
        {
			enemySpawnerPowerUp = Mathf.RoundToInt(arrFlyEnemySpawn.Length/3);
		}else if(totalEnemyPU == 2)
        {
			enemySpawnerPowerUp = Mathf.RoundToInt((arrFlyEnemySpawn.Length*2)/3);
			enemySpawnerPowerUp2 = Mathf.RoundToInt(arrFlyEnemySpawn.Length / 3);
		}else if(totalEnemyPU > 2)
        {
			enemySpawnerPowerUp = Mathf.RoundToInt((arrFlyEnemySpawn.Length * 3) / 4);
			enemySpawnerPowerUp2 = Mathf.RoundToInt((arrFlyEnemySpawn.Length * 2 ) / 4);
			enemySpawnerPowerUp3 = Mathf.RoundToInt(arrFlyEnemySpawn.Length / 4);
		}

		int index = 0;
        foreach (GameObject spawner in arrFlyEnemySpawn)
        {
			// The enemy list is picked by the current world and stage. Each spawner draws one
			// entry uniformly, so listing an enemy twice would double its chance.
			string[] arrRandomEnemy = enemiesFlyWorld[GameManager.instance.world, GameManager.instance.stage].Split(',');
			int rdmEnemyProb = Random.Range(0, arrRandomEnemy.Length);
			if (enemySpawnerPowerUp == index || enemySpawnerPowerUp2 == index || enemySpawnerPowerUp3 == index)
            {
				// A carrier index spawns "Enemies/EnemyPU" instead of a table enemy, under the
				// spawner's parent so it moves with its chunk.
				Instantiate(Resources.Load("Enemies/EnemyPU"), spawner.transform.position, new Quaternion(), spawner.transform.parent);
			}else
            {
				GameObject newEnemy = Instantiate(Resources.Load("Enemies/Enemy" + arrRandomEnemy[rdmEnemyProb]), spawner.transform.position, new Quaternion(), spawner.transform.parent) as GameObject;
				// Spawners that carry an EnemySpawner pass their stay and no-attack flags to the
				// enemy they create.
				if (spawner.GetComponent<EnemySpawner>() != null)
				{
					newEnemy.GetComponent<Enemy>().isStay = spawner.GetComponent<EnemySpawner>().isStay;
					newEnemy.GetComponent<Enemy>().isCannotAttack = spawner.GetComponent<EnemySpawner>().isCannotAttack;
				}
			}
		
			// Each marker is destroyed after use, so a marker is turned into an enemy only once.
			Destroy(spawner);
			index++;
		}
		arrFlyEnemySpawn = null;

		// Ground spawners never carry a power-up. Each just becomes a random enemy from the ground
		// table.
		foreach (GameObject spawner in GameObject.FindGameObjectsWithTag("EnemyGround"))
		{
			// random enemy spawn
			string[] arrRandomEnemy = enemiesGroundWorld[GameManager.instance.world, GameManager.instance.stage].Split(',');
			int rdmEnemyProb = Random.Range(0, arrRandomEnemy.Length);

			Instantiate(Resources.Load("Enemies/Enemy" + arrRandomEnemy[rdmEnemyProb]), spawner.transform.position, new Quaternion(), spawner.transform.parent);
			Destroy(spawner);
		}

		// Registers every object tagged Enemies whose ignoreArray is false. That includes enemies
		// already placed in the chunks as well as those just spawned.
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Enemies"))
		{
			Enemy e = item.GetComponent<Enemy>();
			if (e.ignoreArray == false)
			{

				// The condition reduces to: not a challenge, or quest mode, or not breakable.
				// Non-quest challenges therefore leave breakable objects out of arrEnemy.
				if (!GlobalCfg.instance.isChallenge || ((GlobalCfg.instance.isChallenge) && (((GlobalCfg.instance.isChallenge && (!e.isBreakableObject) ) || (ChallengeCfg.instance.questMode)))))
				{
					
						// With the no-artifact relic, power-up carriers are destroyed instead of
						// registered.
						if (RelicManager.instance.noArtifact && e.isSpawnPU) //no artifact
						{
							Destroy(e.gameObject);
						}
						else
						{
							instance.arrEnemy.Add(e);
						}
				}

			}
		}
	}

	void GeneratePortal()
	{
		bool noPortalToCrucio = false;

		// On the shop stage, the no-portal-shop relic removes the world portals just as the
		// no-portal relic does.
		if (GameManager.instance.shopStage == GameManager.instance.stage && RelicManager.instance.noPortalShop)
		{
			noPortalToCrucio = true;
		}

		if (GameManager.instance.stagePath != "M")
		{
			// World 1 stage 1, the relic cases and the A/B paths remove every world portal.
			// Mini-boss paths keep all of theirs untouched.
			if ((GameManager.instance.world == 1 && GameManager.instance.stage == 1) || noPortalToCrucio || RelicManager.instance.noPortal || GameManager.instance.stagePath == "A" || GameManager.instance.stagePath == "B")
			{
				foreach (GameObject item in GameObject.FindGameObjectsWithTag("PortalWorld"))
				{
					Destroy(item);
				}
			}
			else
			{
				int ctrPortal = 0;
				GameObject[] arrObjPortalWorld = GameObject.FindGameObjectsWithTag("PortalWorld");
				// Keeps two neighbouring portals, at indices r and r+1, where r is 0..length-3.
				// For example, 5 portals give r in 0-2, and r 1 keeps indices 1 and 2.
				int rdmPortalSpawn = Random.Range(0, arrObjPortalWorld.Length - 2);
				ctrPortal = 0;
				foreach (GameObject item in arrObjPortalWorld)
				{
					if (rdmPortalSpawn != ctrPortal && rdmPortalSpawn + 1 != ctrPortal)
					{
						Destroy(item);
					}
					else
					{
						arrPortalObject.Add(item);
					}
					ctrPortal++;
				}

				arrObjPortalWorld = null;
				// PortalBack objects are always kept and appended after the two world portals.
				arrObjPortalWorld = GameObject.FindGameObjectsWithTag("PortalBack");
				foreach (GameObject item in arrObjPortalWorld)
				{
					arrPortalObject.Add(item);
				}

				// Index 1 is the second world portal kept above, so it starts inactive.
				arrPortalObject[1].SetActive(false);

				arrObjPortalWorld = null;
			}
		}
		
	}

	public void GreenFlashing(float opacity, float duration)
	{
		// Stops any running tween on the image first, so a new flash restarts at the given opacity
		// rather than blending with the old fade. It then fades to zero over the duration.
		greenFlash.DOKill(false);
		greenFlash.enabled = true;
		greenFlash.color = new Color(1, 1, 1, opacity);
		greenFlash.DOFade(0, duration).SetAutoKill();
	}

	/// <summary>
	/// Same pattern on the in-game white image: jump to the given opacity, then fade to zero.
	/// </summary>
	public void WhiteFlash(float opacity, float duration)
	{
		whiteFlashGame.DOKill(false);
		whiteFlashGame.enabled = true;
		whiteFlashGame.color = new Color(1, 1, 1, opacity);
		whiteFlashGame.DOFade(0, duration).SetAutoKill();
	}

	public void WhiteFlashTo(float opacity, float duration, float delay)
	{
		whiteFlashGame.DOKill(false);
		whiteFlashGame.enabled = true;

		// Unlike WhiteFlash, the colour is not reset. After the delay, the fade runs from the
		// current alpha to the target opacity.
		whiteFlashGame.DOFade(opacity, duration).SetAutoKill().SetDelay(delay);
	}

	/// <summary>
	/// Removes one entry by shifting the later ones left and shrinking by one. For example,
	/// [1,2,3,4] at index 1 becomes [1,3,4]. The index must be within 0..Length-1.
	/// </summary>
	public void RemoveAray(int index)
	{
		for (int i = index; i < arrNumChunk.Length - 1; i++)
		{
			arrNumChunk[i] = arrNumChunk[i + 1];
		}
		System.Array.Resize(ref arrNumChunk, arrNumChunk.Length - 1);
	}

	public void ShowDamageNumber(Vector2 pos, int dmgNumber, float jumpNumber, bool oneHitNumber = true)
	{
		// With the one-hit relic, the number shown is 999 instead of the real damage, unless the
		// caller passes false.
		if(RelicManager.instance.oneHit && oneHitNumber)
        {
			DamageNumberPool.Spawn(damageNumber, pos, 999, jumpNumber);
		}else
        {
			DamageNumberPool.Spawn(damageNumber, pos, dmgNumber, jumpNumber);
		}

		
	}

	/// <summary>
	/// The damage shown on the hero uses the same 999 rule, but always applies it and passes true
	/// as the extra pool flag.
	/// </summary>
	public void ShowDamageNumberChar(Vector2 pos, int dmgNumber, float jumpNumber)
	{
		if (RelicManager.instance.oneHit)
		{
			DamageNumberPool.Spawn(damageNumber, pos, 999, jumpNumber, true);
		}
		else
		{
			DamageNumberPool.Spawn(damageNumber, pos, dmgNumber, jumpNumber, true);
		}
	}

	public void ShowHealNumberChar(Vector2 pos, int healNumber, float jumpNumber)
	{
		// Heal numbers reuse the damage-number pool, passing false and true for the two extra
		// flags.
		DamageNumberPool.Spawn(damageNumber, pos, healNumber, jumpNumber,false,true);
	}

	/// <summary>
	/// Clears the enemy's children before destroying it. KillAllEnemy calls this at the end of each
	/// fade.
	/// </summary>
	public void EnemyDestroyed(GameObject obj)
	{
		obj.GetComponent<Enemy>().ClearChildren();
		Destroy(obj);
	}

	/// <summary>
	/// Fades out and destroys the ordinary enemies, can grant their souls, then saves and empties
	/// arrEnemy.
	/// </summary>
	public void KillAllEnemy(bool getSoul = false, bool killEnemyPU = true)
	{
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Enemies"))
		{
			Enemy enemy = item.GetComponent<Enemy>();
			// For hero 3, balls stuck to this enemy are released first, so they are not destroyed
			// with it.
			if(GlobalCfg.instance.heroSelected == 3)
            {
				Char3Attack char3Attack = CharManager.instance.GetComponent<Char3Attack>();
				for (int i = 0; i < 6; i++)
				{
					if (char3Attack.arrBallChar3[i] != null)
					{
						if(char3Attack.arrBallChar3[i].transform.parent == enemy.transform)
						{
							// Ball 0 explodes at once. Ball i explodes i*0.15 seconds later, so
							// ball 5 goes at 0.75 seconds.
							if (i == 0)
							{
								char3Attack.arrBallChar3[i].Explode();
							}
							else
							{
								char3Attack.arrBallChar3[i].duration.AddDuration("Explode", i * 0.15f);
							}
							char3Attack.arrBallChar3[i].stickEnemy = null;
							// Each ball is reparented to the hero's parent and its stuck enemy is
							// cleared before the enemy's fade starts.
							char3Attack.arrBallChar3[i].transform.parent = CharManager.instance.transform.parent;
						}
					}

				}
			}

			// Power-up carriers, speaking enemies and breakable objects are skipped, so they stay
			// in the scene even though arrEnemy is cleared below.
			if (enemy != null && !enemy.isSpawnPU && !enemy.isSpeaking && !enemy.isBreakableObject)
			{
				// The enemy is destroyed only after its 0.7-second fade finishes, through
				// EnemyDestroyed.
				enemy.myRender.DOFade(0, 0.7f).OnComplete(()=> {
					EnemyDestroyed(enemy.gameObject);
				});

				// Souls are granted only when getSoul is set, and never for a mini-boss. Bosses
				// also get nothing from the blocks below.
				if (getSoul && !enemy.isMiniBoss)
				{
					// With the Darkgreed talent, a power-up-spawning enemy gives its souls once
					// here, and may give them again below when its souls were not yet released.
					if (enemy.isSpawnPowerUp && !enemy.isBoss && CharStatsManager.instance.haveTLDarkgreed)
					{
						SoulManager.instance.IncreaseSoulByType(1, false, enemy.spawnMiniSoul);
						SoulManager.instance.IncreaseSoulByType(2, false, enemy.spawnBigSoul);
					}

					if (!enemy.isSoulReleased && !enemy.isBoss)
					{
						// Soulstrike counts kills. Every everyEnemy-th kill pays a scaled amount
						// and resets the counter, and other kills pay the normal amount.
						if (CharStatsManager.instance.everyEnemyTLSoulstrike > 0)
						{
							CharStatsManager.instance.ctrEnemyTLSoulstrike++;
							if (CharStatsManager.instance.ctrEnemyTLSoulstrike >= CharStatsManager.instance.everyEnemyTLSoulstrike)
							{
								SoulManager.instance.IncreaseSoulByType(1, false, Mathf.RoundToInt(enemy.spawnMiniSoul*CharStatsManager.instance.increaseSpawnSoulstrike));
								SoulManager.instance.IncreaseSoulByType(2, false, Mathf.RoundToInt(enemy.spawnBigSoul + 1*CharStatsManager.instance.increaseSpawnSoulstrike));
								CharStatsManager.instance.ctrEnemyTLSoulstrike = 0;
							}
							else
							{
								SoulManager.instance.IncreaseSoulByType(1, false, enemy.spawnMiniSoul);
								SoulManager.instance.IncreaseSoulByType(2, false, enemy.spawnBigSoul);
							}
						}
						else
						{
							SoulManager.instance.IncreaseSoulByType(1, false, enemy.spawnMiniSoul);
							SoulManager.instance.IncreaseSoulByType(2, false, enemy.spawnBigSoul);
						}
					}
				}
			}
		}
		// From stage 2 on, getSoul also adds eight rounds of one type-1 call with 3 and one type-2
		// call with 2.
		if (getSoul && GameManager.instance.stage >= 2)
		{
			for (int i = 0; i < 8; i++)
			{
				SoulManager.instance.IncreaseSoulByType(1, false, 3);
				SoulManager.instance.IncreaseSoulByType(2, false, 2);
			}
		}
		// Progress is saved after every call, whether or not souls were granted.
		SaveDataGame.instance.SaveGameData();

		instance.arrEnemy.Clear();
	}

	/// <summary>
	/// Fills the enemy tables. Non-quest challenges fill only stages 1 and 5 of worlds 1-3, and
	/// every other run fills stages 1-6 of worlds 1-4.
	/// </summary>
	void InitEnemiesLevel()
    {
		//INIT ENEMY LIST
		if (GlobalCfg.instance.isChallenge && !ChallengeCfg.instance.questMode)
        {
			//chorus
			enemiesFlyWorld[1, 1] = "1,3,5";
			enemiesFlyWorld[1, 5] = "1,3,5";

			enemiesGroundWorld[1, 1] = "2,4";
			enemiesGroundWorld[1, 5] = "2,4";

			//pleasure
			enemiesFlyWorld[2, 1] = "3,6,9";
			enemiesFlyWorld[2, 5] = "3,6,9";

			enemiesGroundWorld[2, 1] = "2,4,10";
			enemiesGroundWorld[2, 5] = "2,4,10";

			// Bloodlust adds enemy 12 to the world 3 fly list. Other challenges use "6,14,9".
			if (ChallengeCfg.instance.challengeTitle == "Bloodlust")
            {
				//hell
				enemiesFlyWorld[3, 1] = "6,12,14,9";
				enemiesFlyWorld[3, 5] = "6,12,14,9";
			}else
            {
				//hell
				enemiesFlyWorld[3, 1] = "6,14,9";
				enemiesFlyWorld[3, 5] = "6,14,9";
			}

			enemiesGroundWorld[3, 1] = "11,4,13";
			enemiesGroundWorld[3, 5] = "11,4,13";
		}
        else
        {
			//chorus
			if (GlobalCfg.instance.expoBuildRelease && !GlobalCfg.instance.prologueRelease)
            {
				// The expo build gives world 1's first two stages the full lists. Otherwise stage
				// 1 has a smaller fly list and only enemy 2 on the ground.
				enemiesFlyWorld[1, 1] = "1,3,5";
				enemiesFlyWorld[1, 2] = "1,3,5";

				enemiesGroundWorld[1, 1] = "2,4";
				enemiesGroundWorld[1, 2] = "2,4";
			}else
            {
				enemiesFlyWorld[1, 1] = "1,3";
				enemiesFlyWorld[1, 2] = "1,3";

				enemiesGroundWorld[1, 1] = "2";
				enemiesGroundWorld[1, 2] = "2,4";
			}

			// World 1 stages 3-6 always use the full lists.
			enemiesFlyWorld[1, 3] = "1,3,5";
			enemiesFlyWorld[1, 4] = "1,3,5";
			enemiesFlyWorld[1, 5] = "1,3,5";
			enemiesFlyWorld[1, 6] = "1,3,5";

			enemiesGroundWorld[1, 3] = "2,4";
			enemiesGroundWorld[1, 4] = "2,4";
			enemiesGroundWorld[1, 5] = "2,4";
			enemiesGroundWorld[1, 6] = "2,4";

			//pleasure
			enemiesFlyWorld[2, 1] = "3,6,9";
			enemiesFlyWorld[2, 2] = "3,6,9";
			enemiesFlyWorld[2, 3] = "3,6,9";
			enemiesFlyWorld[2, 4] = "3,6,9";
			enemiesFlyWorld[2, 5] = "3,6,9";
			enemiesFlyWorld[2, 6] = "3,6,9";

			enemiesGroundWorld[2, 1] = "2,4,10";
			enemiesGroundWorld[2, 2] = "2,4,10";
			enemiesGroundWorld[2, 3] = "2,4,10";
			enemiesGroundWorld[2, 4] = "2,4,10";
			enemiesGroundWorld[2, 5] = "2,4,10";
			enemiesGroundWorld[2, 6] = "2,4,10";

			//hell
			enemiesFlyWorld[3, 1] = "12,9";
			enemiesFlyWorld[3, 2] = "12,9";
			enemiesFlyWorld[3, 3] = "12,14,9";
			enemiesFlyWorld[3, 4] = "12,14,9";
			enemiesFlyWorld[3, 5] = "12,14,9";
			enemiesFlyWorld[3, 6] = "12,14,9";


			enemiesGroundWorld[3, 1] = "4,13";
			enemiesGroundWorld[3, 2] = "4,13";
			enemiesGroundWorld[3, 3] = "4,11,13";
			enemiesGroundWorld[3, 4] = "4,11,13";
			enemiesGroundWorld[3, 5] = "4,11,13";
			enemiesGroundWorld[3, 6] = "4,11,13";

			//madhell

			enemiesFlyWorld[4, 1] = "6,12,9";
			enemiesFlyWorld[4, 2] = "6,12,9";
			enemiesFlyWorld[4, 3] = "6,12,9";
			enemiesFlyWorld[4, 4] = "6,12,9";
			enemiesFlyWorld[4, 5] = "6,12,9";
			enemiesFlyWorld[4, 6] = "6,12,9";

			enemiesGroundWorld[4, 1] = "4,13";
			enemiesGroundWorld[4, 2] = "4,13";
			enemiesGroundWorld[4, 3] = "4,11,13";
			enemiesGroundWorld[4, 4] = "4,11,13";
			enemiesGroundWorld[4, 5] = "4,11,13";
			enemiesGroundWorld[4, 6] = "4,11,13";
		}
			

	}

	void SortingObject()
	{
	}
}
