/*
 * Turns typed text commands into direct changes to game state and save data. Update waits for the
 * Return key and sends the input field's text to CheckCodeInGame or CheckCodeHome, depending on
 * ingame. Each of those matches the text by prefix, calls into the relevant singleton managers,
 * sets success, and finally passes the raw text to AddLineConsole for the on-screen history.
 * Update then reads success to decide whether to close the console and return control, or keep the
 * field focused for another try.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ConsoleInGame : MonoBehaviour
{
    public static ConsoleInGame instance;
    public InputField textInput;
    public Text textArea;
    /// <summary>
    /// Command history shown in textArea; AddLineConsole keeps at most 27 entries.
    /// </summary>
    public List<string> arrCommand = new List<string>();
    /// <summary>
    /// Set by CheckCodeInGame or CheckCodeHome, then read by Update to decide whether to close the
    /// console and by AddLineConsole to choose the tag.
    /// </summary>
    public bool success;
    /// <summary>
    /// Keeps the unmodified input, because the check methods strip prefixes and signs from their
    /// local str while parsing.
    /// </summary>
    public string command;
    /// <summary>
    /// Chooses which command set Update uses: true for CheckCodeInGame, false for CheckCodeHome.
    /// </summary>
    public bool ingame = true;


    /// <summary>
    /// The first instance becomes the shared instance; any later duplicate destroys its own
    /// GameObject, so only one console answers Return.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);   
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (ingame)
            {
                CheckCodeInGame(textInput.text);
            }
            else
            {
                CheckCodeHome(textInput.text);

            }

            // The field is cleared whatever the result, so a failed command has to be typed again.
            textInput.text = "";
            if (success)
            {
                // InGameManager can be absent (for example on the home screen), hence the null
                // check before giving control back.
                if(InGameManager.instance != null) InGameManager.instance.controlEnable = true;

                Cursor.visible = false;
                textInput.text = "";
                textInput.DeactivateInputField();
                // Deactivating the GameObject also stops this Update, so Return is ignored until
                // something activates the console again.
                gameObject.SetActive(false);
            }
            else
            {
                // On failure the field is focused again so the user can type straight away.
                textInput.Select();
                textInput.ActivateInputField();
            }
        }
    }

    /// <summary>
    /// The first branch whose prefix sits at index 0 wins, and any trailing text is ignored by
    /// fixed commands, so "invinciblex" still matches. Unmatched text leaves success false. A
    /// non-numeric number part makes int.Parse throw, which leaves the method before AddLineConsole
    /// records the line.
    /// </summary>
    public void CheckCodeInGame(string str)
    {
        success = false;
        command = str;
        if (str.IndexOf("hp") == 0)
        {
            // Example: "hp+20" becomes "+20", then "20", and RestoreHp(20) is called. "hp20"
            // matches neither sign, so success stays false.
            str = str.Replace("hp", "");
            if (str.IndexOf("+") == 0)
            {
                str = str.Replace("+", "");
                HPManager.instance.RestoreHp(int.Parse(str));
                success = true;
            }
            if (str.IndexOf("-") == 0)
            {
                str = str.Replace("-", "");
                HPManager.instance.SubtractHp(int.Parse(str));
                success = true;
            }

        }
        else if(str.IndexOf("world2") == 0)
        {
            // The scene-loading branches never set success, so Update keeps the console open and
            // the line is tagged [Incorrect].
            GameManager.instance.stage = 1;
            GameManager.instance.world = 2;
            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
        else if (str.IndexOf("world3") == 0)
        {
            GameManager.instance.stage = 1;
            GameManager.instance.world = 3;
            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
        else if (str.IndexOf("boss1") == 0)
        {
            GameManager.instance.stage = 5;
            GameManager.instance.world = 1;
            // Boss commands jump straight to stage 5 of the chosen world and flag the stage as a
            // boss stage before loading that world's scene.
            GameManager.instance.isBossStage = true;
            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
        else if (str.IndexOf("boss2") == 0)
        {
            GameManager.instance.stage = 5;
            GameManager.instance.world = 2;
            GameManager.instance.isBossStage = true;

            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
        else if (str.IndexOf("boss3") == 0)
        {
            GameManager.instance.stage = 5;
            GameManager.instance.world = 3;
            GameManager.instance.isBossStage = true;
            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
        else if (str.IndexOf("boss4") == 0)
        {
            GameManager.instance.stage = 5;
            GameManager.instance.world = 4;
            GameManager.instance.showBoss4 = true;
            GameManager.instance.isBossStage = true;

            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
        }
        else if (str.IndexOf("ending") == 0)
        {
            GameManager.instance.stage = 5;
            GameManager.instance.world = 4;
            GameManager.instance.isBossStage = true;
            GameManager.instance.isWin = true;

            // Sets the state of a won final boss run, then loads the ending scene instead of a
            // world scene.
            SceneManager.LoadScene("Scene_Ending");
        }
        else if (str.IndexOf("invincible") == 0)
        {
            CharManager.instance.invincible = true;
            success = true;
        }
        else if (str.IndexOf("disableUI") == 0)
        {

            // Hides the frame canvas and the three black overlay images, and records the choice in
            // GlobalCfg.uiEnable; "enableUI" restores the same four pieces.
            UIManager.instance.frameUI.GetComponent<Canvas>().enabled = false;
            InGameManager.instance.blackScene1.GetComponent<Image>().enabled = false;
            InGameManager.instance.blackScene2.GetComponent<Image>().enabled = false;
            LevelManager.instance.blackTransitionUI.GetComponent<Image>().enabled = false;
            GlobalCfg.instance.uiEnable = false;
            success = true;
        }
        else if (str.IndexOf("enableUI") == 0)
        {
            UIManager.instance.frameUI.GetComponent<Canvas>().enabled = true;
            InGameManager.instance.blackScene1.GetComponent<Image>().enabled = true;
            InGameManager.instance.blackScene2.GetComponent<Image>().enabled = true;
            LevelManager.instance.blackTransitionUI.GetComponent<Image>().enabled = true;
            GlobalCfg.instance.uiEnable = true;

            success = true;
        }
        else if (str.IndexOf("die") == 0)
        {
            // Subtracting the current HP brings HP to zero.
            HPManager.instance.SubtractHp(HPManager.instance.GetHp());
            success = true;
        }
        //Max Hp
        else if (str.IndexOf("maxhp") == 0)
        {
            // "maxhp+N" raises full HP by N and heals N. "maxhp-N" lowers full HP and clamps the
            // current HP to the new maximum.
            str = str.Replace("maxhp", "");
            if (str.IndexOf("+") == 0)
            {
                str = str.Replace("+", "");
                HPManager.instance.AddFullHp(int.Parse(str));
                HPManager.instance.RestoreHp(int.Parse(str));
                success = true;
            }
            if (str.IndexOf("-") == 0)
            {
                str = str.Replace("-", "");
                HPManager.instance.AddFullHp(-int.Parse(str));
                // Without this clamp, lowering the maximum could leave HP above full HP.
                if (HPManager.instance.GetFullHp() < HPManager.instance.GetHp())
                {
                    HPManager.instance.SetHp(HPManager.instance.GetFullHp());
                }
                // The second bar is resized at once, while BarHp tweens to the same width over 0.3
                // seconds; both widths are the HP ratio times maxWidth.
                UIManager.instance.barHp2.transform.localScale = new Vector2(HPManager.instance.GetHp() / HPManager.instance.GetFullHp() * BarHp.instance.maxWidth, UIManager.instance.barHp2.transform.localScale.y);
                BarHp.instance.transform.DOScaleX(HPManager.instance.GetHp() / HPManager.instance.GetFullHp() * BarHp.instance.maxWidth, 0.3f);
                UIManager.instance.txtHpChar.text = HPManager.instance.GetHp() + "/" + HPManager.instance.GetFullHp();
                success = true;
            }

        }
        else if (str.IndexOf("soul") == 0)
        {
            str = str.Replace("soul", "");
            if (str.IndexOf("+") == 0)
            {
                str = str.Replace("+", "");
                SoulManager.instance.AddSoul(int.Parse(str));
                success = true;
            }
            if (str.IndexOf("-") == 0)
            {
                str = str.Replace("-", "");
                SoulManager.instance.DecreaseSoul(int.Parse(str));
                success = true;
            }

        }
        else if (str.IndexOf("blight") == 0)
        {
            // Changes the saved blight count, refreshes the home label when HomeManager exists,
            // and saves immediately; the minus form passes a negated amount to the same AddBLight.
            str = str.Replace("blight", "");
            if (str.IndexOf("+") == 0)
            {
                str = str.Replace("+", "");
                SaveDataGame.instance.AddBLight(int.Parse(str));
                if (HomeManager.instance != null) HomeManager.instance.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
                SaveDataGame.instance.SaveGameData();
                success = true;
            }
            if (str.IndexOf("-") == 0)
            {
                str = str.Replace("-", "");
                SaveDataGame.instance.AddBLight(-int.Parse(str));
                if (HomeManager.instance != null) HomeManager.instance.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
                SaveDataGame.instance.SaveGameData();
                success = true;
            }
        }
        else if (str.IndexOf("weapon0") == 0)
        {
            // Switching back to weapon 0 first removes all remaining ammo of the current weapon;
            // nothing is removed if weapon 0 is already equipped.
            if(WeaponManager.instance.weaponType != 0) WeaponManager.instance.SubtractAmmo(WeaponManager.instance.ammo);
            WeaponManager.instance.weaponType = 0;
            success = true;
        }
        else if (str.IndexOf("weapon1") == 0)
        {
            // Weapon and item commands grant power-ups by name and category through
            // PowerUpManager.
            PowerUpManager.instance.AddPowerUp("Weapon1", "Weapon");
            success = true;
        }
        else if (str.IndexOf("weapon2") == 0)
        {
            PowerUpManager.instance.AddPowerUp("Weapon2", "Weapon");
            success = true;
        }
        else if (str.IndexOf("weapon3") == 0)
        {
            PowerUpManager.instance.AddPowerUp("Weapon3", "Weapon");
            success = true;
        }
        else if (str.IndexOf("shield") == 0)
        {
            PowerUpManager.instance.AddPowerUp("Shield", "Item");
            success = true;
        }
        else if (str.IndexOf("timestop") == 0)
        {
            // "timestop" grants the power-up named "Speed".
            PowerUpManager.instance.AddPowerUp("Speed", "Item");
            success = true;
        }
        else if (str.IndexOf("regen") == 0)
        {
            PowerUpManager.instance.AddPowerUp("Health", "Item");
            success = true;
        }
        else if (str.IndexOf("multiply") == 0)
        {
            PowerUpManager.instance.AddPowerUp("Multiply", "Item");
            success = true;
        }
        else if (str.IndexOf("dmg") == 0)
        {
            // Reads only the single character after "dmg", so "dmg5" gives a multiplier of 5 and
            // "dmg12" gives 1. Bare "dmg" has no index 3 and throws.
            WeaponManager.instance.multiplyDamage = int.Parse(str[3].ToString());
            if (GlobalCfg.instance.heroSelected == 1)
            {
                DamageManager.instance.damageCombo1 = Char1Cfg.instance.c1WpnDmg1[WeaponManager.instance.weaponType] * WeaponManager.instance.multiplyDamage;
                DamageManager.instance.damageCombo2 = Char1Cfg.instance.c1WpnDmg2[WeaponManager.instance.weaponType] * WeaponManager.instance.multiplyDamage;
                DamageManager.instance.damageCombo3 = Char1Cfg.instance.c1WpnDmg3[WeaponManager.instance.weaponType] * WeaponManager.instance.multiplyDamage;
                // A multiplier of 0 is treated as a ×30 boost instead of zero damage, for heroes 1
                // and 4.
                if (WeaponManager.instance.multiplyDamage == 0)
                {
                    DamageManager.instance.damageCombo1 = Char1Cfg.instance.c1WpnDmg1[WeaponManager.instance.weaponType] * 30;
                    DamageManager.instance.damageCombo2 = Char1Cfg.instance.c1WpnDmg2[WeaponManager.instance.weaponType] * 30;
                    DamageManager.instance.damageCombo3 = Char1Cfg.instance.c1WpnDmg3[WeaponManager.instance.weaponType] * 30;
                }

            }
            else if(GlobalCfg.instance.heroSelected == 2)
            {
                // Hero 2 uses one damage value not indexed by weapon type, and only combo 1 is
                // updated for heroes 2 and 3.
                DamageManager.instance.damageCombo1 = Char2Cfg.instance.c2WpnDmg1 * WeaponManager.instance.multiplyDamage;
            }
            else if (GlobalCfg.instance.heroSelected == 3)
            {
                DamageManager.instance.damageCombo1 = Char3Cfg.instance.c3WpnDmg1[WeaponManager.instance.weaponType] * WeaponManager.instance.multiplyDamage;
            }
            else if (GlobalCfg.instance.heroSelected == 4)
            {
                DamageManager.instance.damageCombo1 = Char4Cfg.instance.c4WpnDmg1[WeaponManager.instance.weaponType] * WeaponManager.instance.multiplyDamage;
                DamageManager.instance.damageCombo2 = Char4Cfg.instance.c4WpnDmg2[WeaponManager.instance.weaponType] * WeaponManager.instance.multiplyDamage;
                DamageManager.instance.damageCombo3 = Char4Cfg.instance.c4WpnDmg3[WeaponManager.instance.weaponType] * WeaponManager.instance.multiplyDamage;
                if (WeaponManager.instance.multiplyDamage == 0)
                {
                    DamageManager.instance.damageCombo1 = Char4Cfg.instance.c4WpnDmg1[WeaponManager.instance.weaponType] * 30;
                    DamageManager.instance.damageCombo2 = Char4Cfg.instance.c4WpnDmg2[WeaponManager.instance.weaponType] * 30;
                    DamageManager.instance.damageCombo3 = Char4Cfg.instance.c4WpnDmg3[WeaponManager.instance.weaponType] * 30;
                }
            }
            success = true;
        }
        else if (str.IndexOf("onehit") == 0)
        {
            RelicManager.instance.oneHit = true;
            success = true;
        }
        else if (str.IndexOf("normalhit") == 0)
        {
            RelicManager.instance.oneHit = false;
            success = true;
        }
        else if (str.IndexOf("goup") == 0)
        {
            // Clears the enemies and moves the character to the object named "StatueTalent" if the
            // scene has one.
            LevelManager.instance.KillAllEnemy(true, true);
            GameObject co = GameObject.Find("StatueTalent");
            if(co != null) CharManager.instance.transform.position = co.transform.position;
            success = true;
        }
        else if (str.IndexOf("skip") == 0)
        {
            // Finishes the stage as if cleared: picks the next path, banks an HP-based score
            // bonus, advances the stage and loads the next scene.
            LevelManager.instance.KillAllEnemy(true, true);

            string srt = GameManager.instance.liststagePath;
            string letter = "M";
            if (srt.Length >0)
            {
                // Picks a random remaining letter from liststagePath; when the list is empty, "M"
                // is used.
                letter = srt[Random.Range(0, srt.Length)].ToString();
            }

            if (letter != "")
            {
                GameManager.instance.stagePath = letter;
                // Replace removes every copy of the chosen letter from the remaining list, so it
                // cannot be picked again.
                GameManager.instance.liststagePath = GameManager.instance.liststagePath.Replace(letter, "");

                // Choosing "M" flips worldPath between 0 and 1.
                if (letter == "M")
                {
                    if (GameManager.instance.worldPath == 0) GameManager.instance.worldPath = 1;
                    else GameManager.instance.worldPath = 0;

                }

                GameManager.instance.difficultyPath = 0;

            }
            else
            {
                GameManager.instance.difficultyPath++;
            }

            // The bonus is the HP ratio times 150, rounded, and added on top of initScore. The
            // result becomes both the new initScore and the new targetScore.
            ScoreManager.instance.doTotScore = ScoreManager.instance.initScore;
            ScoreManager.instance.AddScore(Mathf.RoundToInt(HPManager.instance.GetHp() / HPManager.instance.GetFullHp() * 150));
            ScoreManager.instance.initScore = ScoreManager.instance.GetScore();
            ScoreManager.instance.targetScore = ScoreManager.instance.GetScore();
            GameManager.instance.stage ++;

            // Example: with maxStage 4, going from stage 5 to 6 gives 6 > 5, so the run ends as a
            // win on the result scene.
            if (GameManager.instance.stage > LevelManager.instance.maxStage + 1)
            {
                GameManager.instance.isBossStage = false;
                GameManager.instance.isWin = true;
          
                SceneManager.LoadScene("Scene_Result");
            }
            else
            {
                SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);
            }

            success = true;
        }
        else if (str.IndexOf("miniboss") == 0)
        {
            // "minibossN" sets the miniboss type to N, flips worldPath, forces the path to "M" and
            // reloads the world. Stage 1 is moved to stage 2 first.
            str = str.Replace("miniboss", "");
            LevelManager.instance.KillAllEnemy(true, true);

            if ("M" == "M")
            {
                if (GameManager.instance.worldPath == 0) GameManager.instance.worldPath = 1;
                else GameManager.instance.worldPath = 0;

            }
            if (GameManager.instance.stage == 1) GameManager.instance.stage = 2;

            GameManager.instance.stagePath = "M";
            GameManager.instance.miniBossStage = GameManager.instance.stage;
            GlobalCfg.instance.showOnlyMiniBossType = int.Parse(str);
            GameManager.instance.minibossType = int.Parse(str);
            ScoreManager.instance.doTotScore = ScoreManager.instance.initScore;
            ScoreManager.instance.AddScore(Mathf.RoundToInt(HPManager.instance.GetHp() / HPManager.instance.GetFullHp() * 150));
            ScoreManager.instance.initScore = ScoreManager.instance.GetScore();
            SceneManager.LoadScene("Scene_InGame" + GameManager.instance.world);

            success = true;
        }
        else if (str.IndexOf("rdmTalent") == 0)
        {
            // Not random: the loop keeps overwriting check, so it ends on the last unused talent
            // whose name differs from the entry before it.
            int check = -1;
            for (int i = 0; i < TalentManager.instance.arrTalent.Count; i++)
            {
                if (!TalentManager.instance.arrTalent[i].isUsed)
                {
                    // Only the first entry of a run of equal names qualifies, so a talent listed
                    // several times in a row counts once.
                    if (i == 0 || (i >= 1 && TalentManager.instance.arrTalent[i - 1].talentName != TalentManager.instance.arrTalent[i].talentName))
                    {
                        check = i;
                        str = TalentManager.instance.arrTalent[i].talentName;
                    }
                }
            }

            if (check != -1)
            {
                // The count of added talent components is used as the index of the next free buff
                // icon slot.
                UIManager.instance.arrBuffTalent[TalentManager.instance.arrTalentComponent.Count].SetActive(true);
                UIManager.instance.arrBuffTalent[TalentManager.instance.arrTalentComponent.Count].GetComponent<Animator>().Play("Buff" + str);
                TalentManager.instance.arrTalent[check].isUsed = true;
                // The talent behaviour is added by reflection, from a type named after the talent
                // plus "Talent".
                TalentManager.instance.arrTalentComponent.Add(TalentManager.instance.gameObject.AddComponent(System.Type.GetType(str + "Talent")));
                TalentManager.instance.arrTalentName.Add(str);
                TalentManager.instance.CheckTalentBuff(TalentManager.instance.arrTalent[check].kategori);

            }

            // Reports success even when no talent qualified.
            success = true;
        }

        else if (str.IndexOf("talent") == 0)
        {
            // "talentNAME" grants the named talent. Matching ignores case, uses the same
            // first-of-run rule as rdmTalent, and reports success only when a talent was found.
            str = str.Replace("talent", "");
            int check = -1;
            for (int i = 0; i < TalentManager.instance.arrTalent.Count; i++)
            {
                if (!TalentManager.instance.arrTalent[i].isUsed)
                {
                    if (i == 0 || (i >= 1 && TalentManager.instance.arrTalent[i - 1].talentName != TalentManager.instance.arrTalent[i].talentName))
                    {
                        if (str.ToUpperInvariant()== TalentManager.instance.arrTalent[i].talentName.ToUpperInvariant())
                        {
                            check = i;
                        }
                    }
                }
            }

            if (check != -1)
            {
                UIManager.instance.arrBuffTalent[TalentManager.instance.arrTalentComponent.Count].SetActive(true);
                UIManager.instance.arrBuffTalent[TalentManager.instance.arrTalentComponent.Count].GetComponent<Animator>().Play("Buff" + TalentManager.instance.arrTalent[check].talentName);
                TalentManager.instance.arrTalent[check].isUsed = true;
                TalentManager.instance.arrTalentComponent.Add(TalentManager.instance.gameObject.AddComponent(System.Type.GetType(TalentManager.instance.arrTalent[check].talentName + "Talent")));
                TalentManager.instance.arrTalentName.Add(TalentManager.instance.arrTalent[check].talentName);

                TalentManager.instance.CheckTalentBuff(TalentManager.instance.arrTalent[check].kategori);
                success = true;
            }
        }
        else if (str.IndexOf("slow") == 0)
        {
            // Game time runs at 30% speed; no command here sets it back.
            Time.timeScale = 0.3f;
            success = true;
        }


        // Runs after every branch, so each non-empty command, matched or not, is added to the
        // history.
        AddLineConsole(command);
    }

    /// <summary>
    /// Home-screen commands, matched by prefix in the same way as CheckCodeInGame; most of them
    /// write SaveDataGame and save at once.
    /// </summary>
    public void CheckCodeHome(string str)
    {
        success = false;
        command = str;
        if (str.IndexOf("blight") == 0)
        {
            str = str.Replace("blight", "");
            if (str.IndexOf("+") == 0)
            {
                str = str.Replace("+", "");
                SaveDataGame.instance.AddBLight(int.Parse(str));
                if (HomeManager.instance != null) HomeManager.instance.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
                SaveDataGame.instance.SaveGameData();
                success = true;
            }
            if (str.IndexOf("-") == 0)
            {
                str = str.Replace("-", "");
                SaveDataGame.instance.AddBLight(-int.Parse(str));
                if (HomeManager.instance != null) HomeManager.instance.txtBlight.text = SaveDataGame.instance.GetBlight().ToString();
                SaveDataGame.instance.SaveGameData();
                success = true;
            }
         }
        else if (str.IndexOf("unlockzelos") == 0)
        {
            // Kills any running tween on the flash image, sets it to white at 0.8 alpha and fades
            // it out over 0.5 seconds.
            HomeManager.instance.whiteFlashUI.DOKill();
            HomeManager.instance.whiteFlashUI.color = new Color(1, 1, 1, 0.8f);
            HomeManager.instance.whiteFlashUI.enabled = true;
            HomeManager.instance.whiteFlashUI.DOFade(0, 0.5f);
            SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"), 0);
            // Insert then Remove replaces the character at index 1 with '1'. Example: "100"
            // becomes "1100", then "110".
            SaveDataGame.instance.gameData.unlockHero = SaveDataGame.instance.gameData.unlockHero.Insert(1, "1");
            SaveDataGame.instance.gameData.unlockHero = SaveDataGame.instance.gameData.unlockHero.Remove(2, 1);
            SaveDataGame.instance.SaveGameData();
            HomeManager.instance.GetComponent<CharSelection>().lockChar.SetActive(false);
            HomeManager.instance.GetComponent<CharSelection>().arrCharImage[1].GetComponent<Animator>().Play("Unlock");
            success = true;
        }
        else if (str.IndexOf("unlockalldiffquest") == 0)
        {
            SaveDataGame.instance.gameData.maxDifficulty = GlobalCfg.instance.maxQuestDifficulty;
            SaveDataGame.instance.SaveGameData();
            success = true;
        }
        else if (str.IndexOf("diff") == 0)
        {
            str = str.Replace("diff", "");
            if (str.IndexOf("+") == 0)
            {
                str = str.Replace("+", "");
                // The increase is applied only if the result stays within maxQuestDifficulty;
                // otherwise success stays false.
                if(SaveDataGame.instance.gameData.maxDifficulty + int.Parse(str) <= GlobalCfg.instance.maxQuestDifficulty)
                {
                    SaveDataGame.instance.gameData.maxDifficulty += int.Parse(str);
                    SaveDataGame.instance.SaveGameData();
                    success = true;
                }
             
            }
            if (str.IndexOf("-") == 0)
            {
                str = str.Replace("-", "");
                // The decrease must leave a value above 0. Example: at 3, "diff-3" gives 0 and is
                // rejected.
                if(SaveDataGame.instance.gameData.maxDifficulty - int.Parse(str) > 0)
                {
                    SaveDataGame.instance.gameData.maxDifficulty -= int.Parse(str);
                    SaveDataGame.instance.SaveGameData();
                    success = true;
                }
           
            }

        }
        else if (str.IndexOf("unlockallchal") == 0)
        {
            // Overwrites the challenge unlock string with thirty '1' characters.
            SaveDataGame.instance.gameData.unlockChallenge = "111111111111111111111111111111";
            SaveDataGame.instance.SaveGameData();
            success = true;
        }
        else if (str.IndexOf("unlockalldiffchal") == 0)
        {
            for (int i = 0; i < 10; i++)
            {
                // Only the first ten entries of difficultyChallenge are overwritten, each with the
                // same 20-character string.
                SaveDataGame.instance.gameData.difficultyChallenge[i] = "88888888888888888888";
            }
            SaveDataGame.instance.SaveGameData();
            success = true;
        }
        else if (str.IndexOf("cleardata") == 0)
        {
            // Clears the stored data, replaces the in-memory data with a new GameData(true) and
            // saves it.
            SaveDataGame.instance.ClearData();
            SaveDataGame.instance.gameData = new SaveDataGame.GameData(true);
            SaveDataGame.instance.SaveGameData();
            success = true;
        }
        else if (str.IndexOf("unlockgrim") == 0)
        {
            if (MainMenuManager.instance != null)
            {
                // Runs before the overwrite below, because it reads the old grimmoire string to
                // find entries still marked '0' and set their localization terms.
                for (int i = 0; i <= 14; i++)
                {
                    if (SaveDataGame.instance.gameData.grimmoire[i] == '0')
                        MainMenuManager.instance.grimScene.arrGrim[i].GetComponent<I2.Loc.Localize>().SetTerm("Grim" + i);
                }
            }
            for (int i = 0; i <= 14; i++)
            {
                // Sets grimmoire to forty '1' characters; each pass writes the same value.
                SaveDataGame.instance.gameData.grimmoire = new string('1', 40);
            }
            SaveDataGame.instance.SaveGameData();
            success = true;
        }
        else if (str.IndexOf("maxlevel") == 0)
        {
            // Sets the level experience with 40 and updates the home level label to "40".
            SaveDataGame.instance.SetLevelExp(40);
            SaveDataGame.instance.SaveGameData();
            if (HomeManager.instance.txtLevel != null) HomeManager.instance.txtLevel.text = "40";

            success = true;
        }


        AddLineConsole(command);
    }

    /// <summary>
    /// Records a non-empty command and redraws the whole history. Once 27 entries are stored, the
    /// oldest is dropped before the new one is added.
    /// </summary>
    void AddLineConsole(string str)
    {
        if (str != "")
        {

            if (arrCommand.Count < 27)
            {
                arrCommand.Add(str);

            }
            else
            {
                arrCommand.RemoveAt(0);
                arrCommand.Add(str);
            }


            // The text is rebuilt from scratch on each call instead of being appended to.
            textArea.text = "";
            for (int i = 0; i < arrCommand.Count; i++)
            {
                textArea.text += arrCommand[i];
                // The tag comes from success as it stands after the latest command and is applied
                // to every line in the loop.
                if (success)
                {
                    textArea.text += " [Success]\n";
                }
                else
                {
                    textArea.text += " [Incorrect]\n";
                }
            }
        }
    }
}
