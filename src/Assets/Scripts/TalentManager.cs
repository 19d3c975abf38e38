/*
 * Builds and runs the talent shop: a persistent singleton draws three normal talents and three
 * secret talents from a price-sorted pool, then plays the pick sequence and applies the chosen
 * upgrade. InitTalent fills arrTalent once from TalentCfg, then on each call picks slots into
 * arrTalentShow and arrTalentSecret as indices into that pool. OnStartUpgrade is a coroutine that
 * records the pick in choosing and stages the camera and character. OnUpgrade then reads choosing
 * to attach the talent component, apply combo buffs through CheckTalentBuff and clear the doors,
 * and WaitingDone hands control back. Update lets the player skip straight from the staged
 * sequence to OnUpgrade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using DG.Tweening;
using System.Linq;
using I2.Loc;

/// <summary>
/// Singleton reached through instance; the lists and index arrays below are shared by the draw, the
/// pick sequence and the skip handler, so they must stay consistent with arrTalent's order.
/// </summary>
public class TalentManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; every member here reads state through it.
	/// </summary>
	public static TalentManager instance;

	/// <summary>
	/// Talent components added to this GameObject, in pick order; its Count is also the next free
	/// slot in UIManager.arrBuffTalent.
	/// </summary>
	public List<Component> arrTalentComponent = new List<Component>();
	/// <summary>
	/// Names of picked talents, kept parallel to arrTalentComponent.
	/// </summary>
	public List<string> arrTalentName       = new List<string>();

	/// <summary>
	/// Pool of offerable talents, one entry per stack copy; re-sorted by price on every InitTalent,
	/// so indices stored elsewhere are only valid until the next InitTalent call.
	/// </summary>
	public List<TalentChild> arrTalent = new List<TalentChild>();
	/// <summary>
	/// Three arrTalent indices for the normal doors, in shuffled order; door n shows
	/// arrTalentShow[n-1].
	/// </summary>
	public int[] arrTalentShow;
	/// <summary>
	/// Three arrTalent indices for the secret doors, in pick order.
	/// </summary>
	public int[] arrTalentSecret;
	/// <summary>
	/// Scratch list of arrTalent indices still available to draw; entries are removed as slots are
	/// filled, so positions shift after each pick.
	/// </summary>
	public List<int> arrTempTalentShow = new List<int>();

	/// <summary>
	/// Slot the player picked: 0 to 2 are talent doors, and in the secret room 3 is the soul trade
	/// and 4 the health trade.
	/// </summary>
	public int choosing;
	/// <summary>
	/// Count of candidates at the cheap end of arrTempTalentShow whose price is at most souls +
	/// 120; because candidates are price-sorted they form a prefix.
	/// </summary>
	public int idxBelowSoul;
	/// <summary>
	/// Position in arrTempTalentShow of the first candidate priced 250 or more, splitting cheap
	/// slots from the expensive slot.
	/// </summary>
	public int idxGold;

	/// <summary>
	/// Guards the one-time build of arrTalent, so later InitTalent calls only redraw.
	/// </summary>
	public bool initialized;
	public bool initialized2;
	/// <summary>
	/// True from OnStartUpgrade until WaitingDone finishes.
	/// </summary>
	public bool upgrading;

	/// <summary>
	/// Door positions cached by InitTalent outside boss stages.
	/// </summary>
	public Vector2 posTalent1;
	public Vector2 posTalent2;
	public Vector2 posTalent3;
	public GameObject talent1;
	public GameObject talent2;
	public GameObject talent3;
	public GameObject talentScr1;
	public GameObject talentScr2;
	public GameObject talentScr3;

	public Vector2 posTalentSecret1;
	public Vector2 posTalentSecret2;
	public Vector2 posTalentSecret3;

	/// <summary>
	/// Update's skip path stops this enumerator, so skipping only halts the staged sequence if it
	/// holds the running OnStartUpgrade.
	/// </summary>
	public IEnumerator courStartUpgrade;

	/// <summary>
	/// Keeps the first instance across scene loads; a later copy destroys its own GameObject.
	/// </summary>
	void Awake()
    {
        if (instance == null){
            instance = this;}
        else if (instance != this){
            Destroy(this.gameObject);}
        DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Swaps each position with a random position anywhere in the array, so the on-screen door
	/// order no longer tells which slot rule picked each talent.
	/// </summary>
	public void ShuffleTalent() {
		for (int i = 0; i < arrTalentShow.Length; i++) {
			int rnd = Random.Range(0, arrTalentShow.Length);
			int temp = arrTalentShow[rnd];
			arrTalentShow[rnd] = arrTalentShow[i];
			arrTalentShow[i] = temp;
		}
	}

	/// <summary>
	/// withSecret also looks up the door objects and draws the secret row; it is the only path that
	/// assigns talent1 to talent3, which the non-boss position caching below reads.
	/// </summary>
	public void InitTalent(bool withSecret = true) {
		int rnd = 0;
		
		//mencari list Talent yg available, lalu itu gw masukin ke array baru
		if (!initialized) {
			initialized = true;
			// Keeps talents that are available, enabled in code, and either unrestricted (warrior
			// 0) or bound to the selected hero; each is added stackingTalent times as separate
			// copies.
			for (int i = 0; i < TalentCfg.instance.totTalent; i++) {
				if (TalentCfg.instance.availableTalent[i] == true && TalentCfg.instance.code[i] == true) {
					if (TalentCfg.instance.warrior[i] == 0 || TalentCfg.instance.warrior[i] == GlobalCfg.instance.heroSelected) {
						for (int j = 0; j < TalentCfg.instance.stackingTalent[i]; j++) {
							arrTalent.Add(new TalentChild(
								TalentCfg.instance.nameTalent[i], 
								TalentCfg.instance.priceTalent[i], 
								TalentCfg.instance.typeTalent[i],
								TalentCfg.instance.gachaWorld[i]
							));
							// Applies the global surcharge and relic discount, each floored
							// separately: price 100 with addTalentCost 0.2 and discountTalent 0.1
							// gives 100 + 20 - 10 = 110.
							arrTalent[arrTalent.Count-1].price += 
								Mathf.FloorToInt(arrTalent[arrTalent.Count-1].price * GameCfg.instance.addTalentCost)
								- Mathf.FloorToInt(arrTalent[arrTalent.Count-1].price * RelicManager.instance.discountTalent);
						}
					}
				}
			}

			// Runs once, after the pool is first built.
			LevelCfg.instance.CheckRewardTalent();
		}

		// With prologueRelease set, rerolling is removed on every stage except 5.
		if(GlobalCfg.instance.prologueRelease == true)
		if(GameManager.instance.stage != 5)
		{
			Destroy(GameObject.Find("BlightReRoll"));
			GameObject.Find("ReRoll").GetComponent<BoxCollider2D>().enabled = false;
		}

		// OrderBy is a stable sort, so copies of one talent, which share name and price and were
		// added together, stay next to each other; the name check below depends on that.
		arrTalent = (arrTalent.OrderBy(varz => varz.price)).ToList();

		// harus diremove satu satu karena ga ada unique object, kalo ngeremove menggunakan object person, yg keremove adalah yg pertama karena menggunakan compareTo
		arrTempTalentShow.Clear();
		arrTalentShow = null;
		idxBelowSoul = 0;
		idxGold = -1;
		// Rebuilds the normal candidate list in ascending price order.
		for (int i = 0; i < arrTalent.Count; i++) {
			arrTalent[i].showing = false;
			// Only non-gacha, unused entries qualify, and only the first entry of a run with the
			// same name; later copies are skipped whatever their state.
			if (arrTalent[i].isUsed == false && arrTalent[i].gachaWorld == 0) 
			if (i == 0 || (i >= 1 && arrTalent[i-1].talentName != arrTalent[i].talentName)) {
				arrTempTalentShow.Add(i);

				//ambil index jika dibawah conditional entaran random between 0 - yg bawahnya (soul)
				if (SoulManager.instance != null)
				if (arrTalent[i].price <= (SoulManager.instance.GetSoul() + 120)) {
					// Counts affordable candidates; this check is skipped when no SoulManager
					// exists, leaving idxBelowSoul at 0 so slot 0 draws from the whole list.
					idxBelowSoul++;
				}

				//ambil index untuk gold, data pertama dengan gold
				if (idxGold == -1)
				if (arrTalent[i].price >= 250) {
					// Stores the list position, not the arrTalent index, of the first candidate at
					// 250 or more.
					idxGold = arrTempTalentShow.Count-1;				
				}
			}
		}

		// kalo ga ketemu yg gold itu sama aja dengan data paling terakhir (ngambil semua)
		if (idxGold == -1) {
			// With no candidate at 250 or more, the expensive slot falls back to the last position
			// only.
			idxGold = arrTempTalentShow.Count-1;
		}
		
		if (withSecret) {
			talent1 = GameObject.Find("Talent1");
			talent2 = GameObject.Find("Talent2");
			talent3 = GameObject.Find("Talent3");
			talentScr1 = GameObject.Find("TalentSecret1");
			talentScr2 = GameObject.Find("TalentSecret2");
			talentScr3 = GameObject.Find("TalentSecret3");
		}

		//ambil 3 talent random
		rnd = 0;
		// Needs at least three candidates; with fewer, arrTempTalentShow[rnd] reads past the end
		// and throws. Example: prices 50, 80, 120, 200, 260, 300 with 100 souls give idxBelowSoul
		// 4 and idxGold 4; slot 0 draws from [0,4), slot 1 from the three cheap ones left, slot 2
		// from the two expensive ones.
		arrTalentShow = new int[3];
		for (int i = 0; i < 3; i++) {
			// Slot 0, and on world 1 stage 1 slot 1 as well, favours affordable talents, limited
			// to below idxGold when more are affordable than cheap.
			if (i == 0 || (i == 1 && GameManager.instance.world == 1 && GameManager.instance.stage == 1)) {
				if (idxBelowSoul >= 1) {
					//tengah-tengah
					if (idxBelowSoul > idxGold) {
						// Random.Range with int bounds excludes the upper bound, so this stays
						// strictly below the expensive boundary.
						rnd = Random.Range(0, idxGold);
					}
					//slot pertama - idx below soul
					else {
						rnd = Random.Range(0, idxBelowSoul);}} 
				//keluarkan semua random
				else {
					rnd = Random.Range(0, arrTempTalentShow.Count);
				}
				// The removal below shifts later positions down by one, so this counter and
				// idxGold are decremented to keep marking the same boundary.
				idxBelowSoul--;
			}
			//slot kedua - index gold
			else if (i == 1) {
				// Slot 1 draws only from the cheap side of the boundary.
				rnd = Random.Range(0, idxGold);
			}
			//slot ketiga - index gold - data terakhir
			else if (idxGold >= arrTempTalentShow.Count) {
				// If the boundary lies at or past the end of the list, slot 2 draws from anything
				// left; otherwise only from the expensive tail.
				rnd = Random.Range(0, arrTempTalentShow.Count);}
			else {
				rnd = Random.Range(idxGold, arrTempTalentShow.Count);}
			idxGold--;

			// showing marks normal picks so the secret row below can skip them.
			arrTalent[arrTempTalentShow[rnd]].showing = true;
			arrTalentShow[i] = arrTempTalentShow[rnd];
			arrTempTalentShow.RemoveAt(rnd);
		}
		// Shuffles only after all three slots are filled, since slot rules depend on fill order.
		ShuffleTalent();

		// Boss stages skip caching, so positions keep the values from an earlier call.
		if (GameManager.instance.isBossStage == false) {
			posTalent1 = talent1.transform.position;
			posTalent2 = talent2.transform.position;
			posTalent3 = talent3.transform.position;
		}



		//SECRET TALENTS
		if (withSecret) {
			//hapus talent yg terpilih tadi, terus ambil data diluarnya (talent secret)
			for (int i = 0; i < arrTalent.Count; i++) {
				// Appends gacha, unused entries to the leftovers of the normal draw, so the secret
				// row can also offer unpicked normal talents; each appended entry moves the
				// boundary up by one.
				if (arrTalent[i].isUsed == false && arrTalent[i].gachaWorld != 0) 
				if (i == 0 || (i >= 1 && arrTalent[i-1].talentName != arrTalent[i].talentName && arrTalent[i].showing == false)) {
					arrTempTalentShow.Add(i);
					idxGold++;
				}
			}

			rnd = 0;
			// In 70 of 100 rolls the boundary moves to the end of the list, so slot 1 may draw any
			// candidate and slot 2 takes the whole-list branch.
			if (Random.Range(0, 100) < 70) {
				idxGold = arrTempTalentShow.Count;
			}
			arrTalentSecret = new int[3];
			// Same three slot rules as the normal row, except only slot 0 favours affordable
			// talents; secret picks are not marked as showing and the row is not shuffled.
			for (int i = 0; i < 3; i++) {
				if (i == 0) {
					if (idxBelowSoul >= 1) {
						//tengah-tengah
						if (idxBelowSoul > idxGold) {
							rnd = Random.Range(0, idxGold);
						}
						//slot pertama - idx below soul
						else {
							rnd = Random.Range(0, idxBelowSoul);}} 
					//keluarkan semua random
					else {
						rnd = Random.Range(0, arrTempTalentShow.Count);
					}
					idxBelowSoul--;
				}
				//slot kedua - index gold
				else if (i == 1) {
					rnd = Random.Range(0, idxGold);
				}
				//slot ketiga - index gold - data terakhir
				else if (idxGold >= arrTempTalentShow.Count) {
					rnd = Random.Range(0, arrTempTalentShow.Count);}
				else {
					rnd = Random.Range(idxGold, arrTempTalentShow.Count);}
				idxGold--;

				arrTalentSecret[i] = arrTempTalentShow[rnd];
				arrTempTalentShow.RemoveAt(rnd);
			}

			// Positions are read only while the first secret door exists in the scene.
			if (GameManager.instance.isBossStage == false)
			if (GameObject.Find("TalentSecret1") != null) {
				posTalentSecret1 = talentScr1.transform.position;
				posTalentSecret2 = talentScr2.transform.position;
				posTalentSecret3 = talentScr3.transform.position;
			}
		}
	}

	/// <summary>
	/// idx is the picked slot; for the soul and health trades it becomes 3 or 4 and the door
	/// lookups by slot number are bypassed.
	/// </summary>
	public IEnumerator OnStartUpgrade(int idx, bool isSecret, bool isSoul, bool isHealth) {
		InputGameManager.instance.VibrateGamepad(1, 0.3f, 2, 0, 0.2f);
		
		MainCamera.instance.CamShakePreset(true, "PortalIn");
		// The secret room skips the black bar close-in; WaitingDone later scales both bars back to
		// 1.
		if (isSecret == false) {
			InGameManager.instance.blackScene1.transform.DOKill();
			InGameManager.instance.blackScene2.transform.DOKill();
			InGameManager.instance.blackScene1.transform.DOScaleY(70, 1);
			InGameManager.instance.blackScene2.transform.DOScaleY(70, 1);
		}
		InGameManager.instance.controlEnable = false;
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("door_open"), 0);
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);

		// choosing must be set here because OnUpgrade and CheckTalentBuff read it instead of
		// taking the slot as a parameter.
		instance.upgrading = true;
		instance.choosing = idx;

		//tutup talent upgrade manager
		UIManager.instance.uiUpgradeTalent.SetActive(false);

		//animasi talentnya
		if (RelicManager.instance.hideTalent && !isSoul && !isHealth) {
			// Reveal path for the hideTalent relic; indexing arrShown by choosing requires a
			// talent slot from 0 to 2, which the soul and health exclusion ensures.
			int[] arrShown = isSecret ? instance.arrTalentSecret : instance.arrTalentShow;
			if (!isSecret) {
			talent1.GetComponent<Animator>().Play(instance.arrTalent[instance.arrTalentShow[0]].talentName);
			talent2.GetComponent<Animator>().Play(instance.arrTalent[instance.arrTalentShow[1]].talentName);
			talent3.GetComponent<Animator>().Play(instance.arrTalent[instance.arrTalentShow[2]].talentName);
			}

			UIManager.instance.frameTalentShow.SetActive(true);
			// Localization terms are the talent name and the name prefixed with Dsc.
			UIManager.instance.titleTalentShow.GetComponent<Localize>().SetTerm(arrTalent[arrShown[choosing]].talentName);
			UIManager.instance.descTalentShow.GetComponent<Localize>().SetTerm("Dsc" + arrTalent[arrShown[choosing]].talentName);

			// Snaps the backdrop's height to zero then tweens it back to its previous height over
			// 0.2 seconds.
			float sizeTarget = UIManager.instance.blackTalentShow.transform.localScale.y;
			UIManager.instance.blackTalentShow.transform.DOScaleY(0, 0);
			UIManager.instance.blackTalentShow.transform.DOScaleY(sizeTarget, 0.2f);
		}

		//jalan ke pintu / brief transition
		Vector2 posChoosing;

		// Door objects are found by name, numbered from 1, so slot 0 maps to Talent1 or
		// TalentSecret1.
		if (isSoul)
			posChoosing = GameObject.Find("SoulSecretShop").transform.position;
		else if (isHealth)
			posChoosing = GameObject.Find("GreenSecretShop").transform.position;
		else if(isSecret)
			posChoosing = GameObject.Find("TalentSecret" + Mathf.RoundToInt(idx+1)).transform.position;
		else
			posChoosing = GameObject.Find("Talent" + Mathf.RoundToInt(idx+1)).transform.position;

		// Walks the character to one unit below the door over 0.8 seconds, starting after 1.5
		// seconds; the skip path completes this tween instantly.
		CharManager.instance.transform.DOMove(
			new Vector2(posChoosing.x, posChoosing.y-1), 
			0.8f).SetDelay(1.5f);
		//habis itu jalan ke pintu sambil camera move dan zoom

		yield return new WaitForSeconds(0.5f);
		MainCamera.instance.CamShakePreset(true, "PortalIn");
		CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Kinematic;
		MainCamera.instance.ZoomTransitionScene(0.5f, 2);
		MainCamera.instance.PosTransition(new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 1.5f), 2);

		yield return new WaitForSeconds(1);

		CharManager.instance.animator.Play("Char1Upgrade");
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar"), 0);
		InputGameManager.instance.VibrateGamepad(1, 0.7f, 2, 0, 0.5f);

		// Clearing sceneName ends the window in which Update accepts a skip.
		InGameManager.instance.sceneName = "";

		// Closes the reveal panel two seconds after the upgrade animation starts, when the
		// sequence runs to the end.
		if (RelicManager.instance.hideTalent) {
			yield return new WaitForSeconds(2);
			UIManager.instance.frameTalentShow.SetActive(false);
		}
	}

	/// <summary>
	/// Applies the pick stored in choosing; wait values other than 1 give WaitingDone a zero-second
	/// delay.
	/// </summary>
	public void OnUpgrade(bool isInSecret, int wait = 1) {
		UIManager.instance.framePressSkip.SetActive(false);
		Debug.Log("START UPGRADE");

		//animasi sound
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("playerRoar2"), 0);
		InputGameManager.instance.VibrateGamepad(1, 1, 0, 0, 0);

		//animasi white flash
		LevelManager.instance.WhiteFlash(0.5f, 0.2f);
		// Shockwave is made opaque, centred 1.5 units above the character, snapped to 0.01 scale,
		// then grown to 3 while fading out over one second.
		LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().DOFade(1, 0);
		LevelManager.instance.shockwave.transform.position = new Vector2(
			CharManager.instance.transform.position.x, 
			CharManager.instance.transform.position.y + 1.5f);
		LevelManager.instance.shockwave.transform.DOScale(0.01f, 0);
		LevelManager.instance.shockwave.transform.DOScale(3, 1);
		LevelManager.instance.shockwave.GetComponent<SpriteRenderer>().DOFade(0, 1);
		
		UIManager.instance.framePressSkip.SetActive(false);

		Debug.Log("IS IN SECRET = " + isInSecret);
		Debug.Log("Choosing = " + choosing);
		// Inside the secret room choosing 0 to 2 buys a secret talent, 3 takes the soul trade and
		// 4 the health trade; other values apply nothing but still run the camera reset and
		// WaitingDone.
		if (isInSecret) {
			if (choosing <= 2) {
				// RelicScenario1 - kurangi full hp 10% setiap upgrade talent
				if (RelicManager.instance.upgradeTalentDecLife) {
					// Removes 10 percent of full HP, floored, from both current and full HP: full
					// HP 250 loses 25.
					int hpSub = Mathf.FloorToInt(HPManager.instance.GetFullHp() * 0.1f);
					HPManager.instance.SubtractHp(hpSub, 0, false, true);
					HPManager.instance.AddFullHp(-hpSub);
					HPManager.instance.RestoreHp(0, false);
				}

				// Combo counters are updated before the talent is recorded, with the category
				// passed explicitly because CheckTalentBuff's default reads the normal row.
				CheckTalentBuff(arrTalent[arrTalentSecret[choosing]].kategori);
				// The buff icon slot equals the number of talents already owned, so the first
				// talent uses slot 0; this read must come before the Add below.
				UIManager.instance.arrBuffTalent[arrTalentComponent.Count].SetActive(true);
				// Marking the entry used keeps it and, through the same-name rule, its later
				// copies out of future draws.
				arrTalent[arrTalentSecret[choosing]].isUsed = true;
				UIManager.instance.arrBuffTalent[arrTalentComponent.Count].GetComponent<Animator>().Play("Buff" + arrTalent[arrTalentSecret[choosing]].talentName);
				// The component class is resolved by name, so each talent needs a type named
				// exactly talentName followed by Talent.
				arrTalentComponent.Add(this.gameObject.AddComponent(
					System.Type.GetType(arrTalent[arrTalentSecret[choosing]].talentName + "Talent") 
				));
				Debug.Log("Beli Talent " + arrTalent[arrTalentSecret[choosing]].talentName);
				arrTalentName.Add(arrTalent[arrTalentSecret[choosing]].talentName);

				// Only the picked secret door and its trigger box are removed; the other two stay
				// available.
				int xyz = choosing + 1;
				Destroy(GameObject.Find("BoxUpgradeTalentSecret"+xyz));
				Destroy(GameObject.Find("TalentSecret"+xyz));

				// Each of these stats restores that fraction of full HP on every talent pick.
				if (CharStatsManager.instance.valueNethergift > 0) {
					HPManager.instance.RestoreHp(CharStatsManager.instance.valueNethergift * HPManager.instance.GetFullHp(), false);
					LevelManager.instance.GreenFlashing(1f, 1f);
				}				
				if (CharStatsManager.instance.valueSoulsyphon > 0) {
					HPManager.instance.RestoreHp(CharStatsManager.instance.valueSoulsyphon * HPManager.instance.GetFullHp(), false);
					LevelManager.instance.GreenFlashing(1f, 1f);
				}
			}
			else if (choosing == 3) {
				// Soul trade grants the configured bonus souls and removes its own shop objects.
				SoulManager.instance.IncreaseSoulByType(1, false, GlobalCfg.instance.bonusSoulSecret);
				Destroy(GameObject.Find("BoxTradeSoul"));
				Destroy(GameObject.Find("SoulSecretShop"));
				
				Debug.Log("Tukar Soul dengan HP");
			}
			else if (choosing == 4) {
				// Health trade restores the configured HP; only the Soulsyphon bonus applies on
				// this path.
				HPManager.instance.RestoreHp(GlobalCfg.instance.restoreHPSecret, true);
				Destroy(GameObject.Find("BoxTradeGreen"));
				Destroy(GameObject.Find("GreenSecretShop"));

				if (CharStatsManager.instance.valueSoulsyphon > 0) {
					HPManager.instance.RestoreHp(CharStatsManager.instance.valueSoulsyphon * HPManager.instance.GetFullHp(), false);
					LevelManager.instance.GreenFlashing(1f, 1f);
				}
				Debug.Log("Tukar HP dengan Soul");
			}
		}
		else {
			// RelicScenario1 - kurangi full hp 10% setiap upgrade talent
			if (RelicManager.instance.upgradeTalentDecLife) {
				int hpSub = Mathf.FloorToInt(HPManager.instance.GetFullHp() * 0.1f);
				HPManager.instance.SubtractHp(hpSub, 0, false, true);
				HPManager.instance.AddFullHp(-hpSub);
				HPManager.instance.RestoreHp(0, false);
			}

			CheckTalentBuff(arrTalent[arrTalentShow[choosing]].kategori);
			UIManager.instance.arrBuffTalent[arrTalentComponent.Count].SetActive(true);
			arrTalent[arrTalentShow[choosing]].isUsed = true;
			UIManager.instance.arrBuffTalent[arrTalentComponent.Count].GetComponent<Animator>().Play("Buff" + arrTalent[arrTalentShow[choosing]].talentName);
			arrTalentComponent.Add(this.gameObject.AddComponent(
				System.Type.GetType(arrTalent[arrTalentShow[choosing]].talentName + "Talent") 
			));
			arrTalentName.Add(arrTalent[arrTalentShow[choosing]].talentName);

			// A normal pick removes all three doors, their trigger boxes and the reroll, so only
			// one normal talent can be taken per draw.
			Destroy(GameObject.Find("BoxUpgradeTalent1"));
			Destroy(GameObject.Find("BoxUpgradeTalent2"));
			Destroy(GameObject.Find("BoxUpgradeTalent3"));
			Destroy(GameObject.Find("BoxUpgradeTalentIn"));
			Destroy(GameObject.Find("Talent1"));
			Destroy(GameObject.Find("Talent2"));
			Destroy(GameObject.Find("Talent3"));
			Destroy(GameObject.Find("BlightReRoll"));
			GameObject.Find("ReRoll").GetComponent<BoxCollider2D>().enabled = false;

			if (CharStatsManager.instance.valueNethergift > 0) {
				HPManager.instance.RestoreHp(CharStatsManager.instance.valueNethergift * HPManager.instance.GetFullHp(), false);
				LevelManager.instance.GreenFlashing(1f, 1f);
			}				
			if (CharStatsManager.instance.valueSoulsyphon > 0) {
				HPManager.instance.RestoreHp(CharStatsManager.instance.valueSoulsyphon * HPManager.instance.GetFullHp(), false);
				LevelManager.instance.GreenFlashing(1f, 1f);
			}
		}

		//gunain intro time buat wait thingy
		MainCamera.instance.camFollowChar = true;
		// Returns the camera to following the character and cancels the position and zoom tweens
		// started in OnStartUpgrade before zooming back.
		MainCamera.instance.camZoomChar = true;
		MainCamera.instance.KillPosTransition();
		MainCamera.instance.KillZoomTransition();
		MainCamera.instance.ZoomTransitionScene(1, 0.1f);
		MainCamera.instance.CamShakePreset(false, "UpgradingTalent2");
		//JALAN KEATAS SAMBIL ANIMASI FADE HITAM MENUTUPI, DAN HILANGKAN IS TALENT UPGRADING

		if (wait == 1)
			StartCoroutine(WaitingDone(1));
		else
			StartCoroutine(WaitingDone(0));
	}

	/// <summary>
	/// With no argument the category comes from the normal row at choosing, so secret picks must
	/// pass theirs explicitly.
	/// </summary>
	public void CheckTalentBuff(string categoryName = "") {
		if(categoryName == "")categoryName = arrTalent[arrTalentShow[choosing]].kategori;
		//Menentukan UI Combo talent, masih di jalan keatas

		if (categoryName == "Vigor") {
			// Counters are compared with ==, so each tier fires once as the count reaches it;
			// totTalentCombo only rises at the first tier of each category.
			CharStatsManager.instance.totComboTalent[0]++;
			//Talent Combo Pertama
			//Berlaku juga untuk str manager
			if (CharStatsManager.instance.totComboTalent[0] == 2) {
				CharStatsManager.instance.totTalentCombo++;
				//Advanced Upgrades
				//setiap 2 level dari talent tsb, add total hp take up
				if (GameCfg.instance.decComboTalent) {
					// The HP bonus is assigned, not accumulated, and added to both full and
					// current HP: tier 2 gives 25 and tier 4 another 35, or 15 each with
					// decComboTalent.
					CharStatsManager.instance.buffTalentAddHp = 15;}
				else {
					CharStatsManager.instance.buffTalentAddHp = 25;}
				HPManager.instance.AddFullHp(CharStatsManager.instance.buffTalentAddHp);
				HPManager.instance.RestoreHp(CharStatsManager.instance.buffTalentAddHp, false);
				CharStatsManager.instance.arrComboTalent[0] = 1;
			}
			if (CharStatsManager.instance.totComboTalent[0] == 4) {
				//Advanced Upgrades
				//setiap 2 level dari talent tsb, add total hp take up
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentAddHp = 15;}
				else {
					CharStatsManager.instance.buffTalentAddHp = 35;}
				HPManager.instance.AddFullHp(CharStatsManager.instance.buffTalentAddHp);
				HPManager.instance.RestoreHp(CharStatsManager.instance.buffTalentAddHp, false);
				CharStatsManager.instance.arrComboTalent[0] = 2;
			}
		}
		// Defence and damage bonuses accumulate: Durability without decComboTalent reaches 0.10 +
		// 0.15 = 0.25 at four talents.
		if (categoryName == "Durability") {
			CharStatsManager.instance.totComboTalent[1]++;
			//Talent Combo Kedua
			//Berlaku juga untuk str manager
			if (CharStatsManager.instance.totComboTalent[1] == 2) {
				CharStatsManager.instance.totTalentCombo++;
				CharStatsManager.instance.arrComboTalent[1] = 1;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentAddDef += 0.05f;}
				else {
					CharStatsManager.instance.buffTalentAddDef += 0.10f;}
			}
			//4
			if (CharStatsManager.instance.totComboTalent[1] == 4) {
				CharStatsManager.instance.arrComboTalent[1] = 2;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentAddDef += 0.10f;}
				else {
					CharStatsManager.instance.buffTalentAddDef += 0.15f;}
			}
		}
		if (categoryName == "Assault") {
			CharStatsManager.instance.totComboTalent[2]++;
			if (CharStatsManager.instance.totComboTalent[2] == 2) {
				CharStatsManager.instance.totTalentCombo++;
				CharStatsManager.instance.arrComboTalent[2] = 1;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentAddDmg += 0.05f;}
				else {
					CharStatsManager.instance.buffTalentAddDmg += 0.10f;}
			}
			//4
			if (CharStatsManager.instance.totComboTalent[2] == 4) {
				CharStatsManager.instance.arrComboTalent[2] = 2;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentAddDmg += 0.05f;}
				else {
					CharStatsManager.instance.buffTalentAddDmg += 0.15f;}
			}
			//6
			if (CharStatsManager.instance.totComboTalent[2] == 6) {
				CharStatsManager.instance.arrComboTalent[2] = 3;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentAddDmg += 0.1f;}
				else {
					CharStatsManager.instance.buffTalentAddDmg += 0.25f;}
			}
		}
		if (categoryName == "Souls") {
			CharStatsManager.instance.totComboTalent[3]++;
			if (CharStatsManager.instance.totComboTalent[3] == 2) {
				CharStatsManager.instance.totTalentCombo++;
				CharStatsManager.instance.arrComboTalent[3] = 1;
				CharStatsManager.instance.buffTalentChanceSoul = 100;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentTotSoul = 1;}
				else {
					CharStatsManager.instance.buffTalentTotSoul = 2;}
			}
			//4
			if (CharStatsManager.instance.totComboTalent[3] == 4) {
				CharStatsManager.instance.arrComboTalent[3] = 2;
				CharStatsManager.instance.buffTalentChanceSoul = 100;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentTotSoul = 2;}
				else {
					CharStatsManager.instance.buffTalentTotSoul = 3;}
			}
		}
		if (categoryName == "Ability") {
			CharStatsManager.instance.totComboTalent[4]++;
			// Ability needs three talents for its only tier, unlike the two of the other
			// categories.
			if (CharStatsManager.instance.totComboTalent[4] == 3) {
				CharStatsManager.instance.totTalentCombo++;
				CharStatsManager.instance.arrComboTalent[4] = 1;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.revivePercent2 = 0.25f;}
				else {
					CharStatsManager.instance.revivePercent2 = 0.50f;}
			}
		}

		if (categoryName == "Blight") {
			CharStatsManager.instance.totComboTalent[5]++;
			if (CharStatsManager.instance.totComboTalent[5] == 2) {
				CharStatsManager.instance.totTalentCombo++;
				CharStatsManager.instance.arrComboTalent[5] = 1;
				if (GameCfg.instance.decComboTalent) {
					CharStatsManager.instance.buffTalentChanceBlight += 50f;
					RelicManager.instance.subtractScoreBlight += 45;}
				else {
					CharStatsManager.instance.buffTalentChanceBlight += 100f;
					RelicManager.instance.subtractScoreBlight += 90;}
			}
		}

		// Arsenals raises energy, power-up duration and ammo bonuses, then rebuilds the weapon's
		// ammo cap from the selected hero's base value.
		if (categoryName == "Arsenals") {
			CharStatsManager.instance.totComboTalent[6]++;
			if (CharStatsManager.instance.totComboTalent[6] == 2) {
				CharStatsManager.instance.totTalentCombo++;
				CharStatsManager.instance.arrComboTalent[6] = 1;
				CharStatsManager.instance.buffTalentAddEnergy += 0.20f;
				CharStatsManager.instance.increaseDurationPU += 0.20f;
				CharStatsManager.instance.addAmmoWeapon += 0.20f;
				if (GlobalCfg.instance.heroSelected == 1) {
					// Cap = base + round(base × bonus), minus floor of cap × subEnergyWeapon, then
					// rounded after the relic multiplier: base 100, bonus 0.2, subEnergyWeapon
					// 0.1, multiplier 1 gives 120, then 108, then 108.
					WeaponManager.instance.maxAmmo = Char1Cfg.instance.c1WpnAmmo[WeaponManager.instance.weaponType] + Mathf.RoundToInt(Char1Cfg.instance.c1WpnAmmo[WeaponManager.instance.weaponType] * CharStatsManager.instance.addAmmoWeapon);
					WeaponManager.instance.maxAmmo -= Mathf.FloorToInt(WeaponManager.instance.maxAmmo * GameCfg.instance.subEnergyWeapon);
					WeaponManager.instance.maxAmmo = Mathf.RoundToInt(WeaponManager.instance.maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
				}
				else if (GlobalCfg.instance.heroSelected == 2) {
					WeaponManager.instance.maxAmmo = Char2Cfg.instance.c2WpnAmmo[WeaponManager.instance.weaponType] + Mathf.RoundToInt(Char2Cfg.instance.c2WpnAmmo[WeaponManager.instance.weaponType] * CharStatsManager.instance.addAmmoWeapon);
					WeaponManager.instance.maxAmmo -= Mathf.FloorToInt(WeaponManager.instance.maxAmmo * GameCfg.instance.subEnergyWeapon);
					WeaponManager.instance.maxAmmo = Mathf.RoundToInt(WeaponManager.instance.maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
				}
				if (GlobalCfg.instance.heroSelected == 3) {
					WeaponManager.instance.maxAmmo = Char3Cfg.instance.c3WpnAmmo[WeaponManager.instance.weaponType] + Mathf.RoundToInt(Char3Cfg.instance.c3WpnAmmo[WeaponManager.instance.weaponType] * CharStatsManager.instance.addAmmoWeapon);
					WeaponManager.instance.maxAmmo -= Mathf.FloorToInt(WeaponManager.instance.maxAmmo * GameCfg.instance.subEnergyWeapon);
					WeaponManager.instance.maxAmmo = Mathf.RoundToInt(WeaponManager.instance.maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
				}
				// Also grants the bonus fraction of the new cap as ammo right away: floor(108 ×
				// 0.2) = 21.
				WeaponManager.instance.AddAmmo(Mathf.FloorToInt(WeaponManager.instance.maxAmmo * CharStatsManager.instance.addAmmoWeapon));
			}
			//4
			if (CharStatsManager.instance.totComboTalent[6] == 4) {
				CharStatsManager.instance.arrComboTalent[6] = 2;
				CharStatsManager.instance.buffTalentAddEnergy += 0.30f;
				CharStatsManager.instance.increaseDurationPU += 0.30f;
				CharStatsManager.instance.addAmmoWeapon += 0.30f;
				if (GlobalCfg.instance.heroSelected == 1) {
					WeaponManager.instance.maxAmmo = Char1Cfg.instance.c1WpnAmmo[WeaponManager.instance.weaponType] + Mathf.RoundToInt(Char1Cfg.instance.c1WpnAmmo[WeaponManager.instance.weaponType] * CharStatsManager.instance.addAmmoWeapon);
					WeaponManager.instance.maxAmmo -= Mathf.FloorToInt(WeaponManager.instance.maxAmmo * GameCfg.instance.subEnergyWeapon);
					WeaponManager.instance.maxAmmo = Mathf.RoundToInt(WeaponManager.instance.maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
				}
				else if (GlobalCfg.instance.heroSelected == 2) {
					WeaponManager.instance.maxAmmo = Char2Cfg.instance.c2WpnAmmo[WeaponManager.instance.weaponType] + Mathf.RoundToInt(Char2Cfg.instance.c2WpnAmmo[WeaponManager.instance.weaponType] * CharStatsManager.instance.addAmmoWeapon);
					WeaponManager.instance.maxAmmo -= Mathf.FloorToInt(WeaponManager.instance.maxAmmo * GameCfg.instance.subEnergyWeapon);
					WeaponManager.instance.maxAmmo = Mathf.RoundToInt(WeaponManager.instance.maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
				}
				if (GlobalCfg.instance.heroSelected == 3) {
					WeaponManager.instance.maxAmmo = Char3Cfg.instance.c3WpnAmmo[WeaponManager.instance.weaponType] + Mathf.RoundToInt(Char3Cfg.instance.c3WpnAmmo[WeaponManager.instance.weaponType] * CharStatsManager.instance.addAmmoWeapon);
					WeaponManager.instance.maxAmmo -= Mathf.FloorToInt(WeaponManager.instance.maxAmmo * GameCfg.instance.subEnergyWeapon);
					WeaponManager.instance.maxAmmo = Mathf.RoundToInt(WeaponManager.instance.maxAmmo * RelicManager.instance.multiplyCapacityWeapon);
				}
				WeaponManager.instance.AddAmmo(Mathf.FloorToInt(WeaponManager.instance.maxAmmo * CharStatsManager.instance.addAmmoWeapon));
			}
		}

		ShowUITalentCombo();
	}

	/// <summary>
	/// Packs active combo icons to the front of UIManager.arrComboTalent in category order; an
	/// inactive category hides the slot at the current position, which the next active category may
	/// then reuse. Example: only Vigor and Assault active puts Vigor in slot 0 and Assault in slot
	/// 1.
	/// </summary>
	public void ShowUITalentCombo() {
		int idx = 0;

		//vigor, durability, assault, souls, ability, blight, arsenals
		for(int i = 0; i < 7; i++) {
			// Categories missing from arrComboTalent are skipped without touching any slot.
			if (CharStatsManager.instance.arrComboTalent.Count > i) {
				if (CharStatsManager.instance.arrComboTalent[i] > 0) {
					UIManager.instance.arrComboTalent[idx].SetActive(true);
					if (i == 0) {
						UIManager.instance.arrComboTalent[idx].GetComponent<Animator>().Play("Vigor");
					}
					else if (i == 1) {
						UIManager.instance.arrComboTalent[idx].GetComponent<Animator>().Play("Durability");
					}
					else if (i == 2) {
						UIManager.instance.arrComboTalent[idx].GetComponent<Animator>().Play("Assault");
					}
					else if (i == 3) {
						UIManager.instance.arrComboTalent[idx].GetComponent<Animator>().Play("Souls");
					}
					else if (i == 4) {
						UIManager.instance.arrComboTalent[idx].GetComponent<Animator>().Play("Ability");
					}
					else if (i == 5) {
						UIManager.instance.arrComboTalent[idx].GetComponent<Animator>().Play("Blight");
					}
					else if (i == 6) {
						UIManager.instance.arrComboTalent[idx].GetComponent<Animator>().Play("Arsenals");
					}
					idx++;
				}
				else {
					// idx is not advanced here, so the hidden slot is the one the next active
					// category would fill.
					UIManager.instance.arrComboTalent[idx].SetActive(false);}
			}
		}
	}

	/// <summary>
	/// Skip handling: Skip, or Submit on a keyboard, works only while the skip prompt is showing
	/// and sceneName is Talent.
	/// </summary>
	void Update()
	{
		if (UIManager.instance != null)
		if (UIManager.instance.framePressSkip != null)
		{
			if (InputGameManager.instance.action.Skip || (InputGameManager.instance.action.Submit && InputGameManager.instance.deviceType == "Keyboard"))
			{
				if (UIManager.instance.framePressSkip.activeSelf)
				if (InGameManager.instance.sceneName == "Talent")
				{
					// The pause delay keeps the same press from reaching the pause menu.
					InGameManager.instance.duration.AddDuration("PauseDelay", 2);
					InGameManager.instance.sceneName = "";
					UIManager.instance.framePressSkip.SetActive(false);
					SoundManagerScript.instance.StopSFX();

					// Stopping the staged sequence means its later camera, animation and
					// hideTalent steps are replaced by the calls below.
					instance.StopCoroutine(instance.courStartUpgrade);

					CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Kinematic;
					// Completing the walk tween places the character at the door at once.
					CharManager.instance.transform.DOComplete();
					// Starts the upgrade animation halfway through to match the skipped time.
					CharManager.instance.animator.Play("Char1Upgrade", 0, 0.5f);
					instance.OnUpgrade(CharManager.instance.inSecretRoom, 1);

					if (RelicManager.instance.hideTalent) {
						// Replaces the panel close-out that the stopped coroutine would have done.
						StartCoroutine(HideTalentDesc());
					}
				}
			}
		}
	}

	IEnumerator HideTalentDesc() {
		yield return new WaitForSeconds(2);

		UIManager.instance.frameTalentShow.SetActive(false);
	}

	/// <summary>
	/// Restores the scene after the given delay: bars open, control, attacks and physics return,
	/// and upgrading clears.
	/// </summary>
	IEnumerator WaitingDone(int wait = 1) {
		yield return new WaitForSeconds(wait);
		InGameManager.instance.blackScene1.transform.DOScaleY(1, 2);
		InGameManager.instance.blackScene2.transform.DOScaleY(1, 2);
		upgrading = false;
		InGameManager.instance.controlEnable = true;
		CharManager.instance.attackEnable = true;
		// Undoes the kinematic body set during the staged sequence and by the skip path.
		CharManager.instance.myRigidbody.bodyType = RigidbodyType2D.Dynamic;

		InGameManager.instance.controlEnable = true;

		//trigger char buat keluar dari secret (timer)
		if(GameObject.Find("BoxUpgradeTalentSecretIn") != null)
			GameObject.Find("BoxUpgradeTalentSecretIn").GetComponent<BoxSceneUpgradeTalent>().charActive = false;
	}
}
