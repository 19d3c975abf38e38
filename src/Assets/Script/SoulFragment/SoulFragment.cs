/*
 * Moves a pooled soul pickup to the player and applies its reward on contact. After the
 * DurationObj "delay" timer ends, boss souls start homing at once and others once the player is
 * inside the magnet radius. The flags decide the reward in the order health, blight, time
 * extension, then an ordinary soul, with tipe choosing the amount. The object then goes back to
 * SoulFragmentPool.
 */
using UnityEngine;
using InControl;
using DG.Tweening;

public class SoulFragment : MonoBehaviour
{
    /// <summary>
    /// Picks the amount within a reward kind: 1 or 2 for health, 1 to 3 for time extension, and
    /// passed to IncreaseSoulByType for ordinary souls.
    /// </summary>
    public int tipe = 0;
    public bool isHealth;   //apakah spirit of health
    public bool isMultiply;
    public bool isBossSoul;
    public bool isBlight;
    public bool isTimeExtend;
    public float speed;
    public float angleMove;
    public bool isChasing;

    public DurationObj duration;
    private void Awake() {
        // Timer component read in FixedUpdate for the "delay" countdown.
        duration = GetComponent<DurationObj>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        // No homing while the delay timer runs; once isChasing is set it is not cleared here.
        if (!isChasing && !duration.IsRunning("delay"))
        {
            if (isBossSoul){
                //mulai gerak
                isChasing = true;
            }else{
                if (Vector2.Distance(new Vector2(CharManager.instance.transform.position.x,CharManager.instance.transform.position.y + 0.7f), this.transform.position) <= CharStatsManager.instance.magnetRadiusChar)
                {
                    //mulai gerak
                    isChasing = true;
                }
            }
        }

        if (isChasing)
        {
            // Steps speed units per physics step toward a point 0.7 above the character, and is
            // collected within 0.3 units.
            angleMove = Mathf.Atan2(CharManager.instance.transform.position.y + 0.7f - this.transform.position.y, CharManager.instance.transform.position.x - this.transform.position.x);
            this.transform.position = new Vector2(this.transform.position.x + speed * Mathf.Cos(angleMove), this.transform.position.y + speed * Mathf.Sin(angleMove));

            if (Vector2.Distance(new Vector2(CharManager.instance.transform.position.x, CharManager.instance.transform.position.y + 0.7f), this.transform.position) <= 0.3f)
            {
                if (isHealth)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("greensoul-consume"));
                    // tipe 1 restores 13 hp and tipe 2 restores 25; any other tipe only plays the
                    // sound.
                    if(tipe == 1){
                        HPManager.instance.RestoreHp(13, false);
                        LevelManager.instance.GreenFlashing(1,1);
                    }else if(tipe == 2){
                        HPManager.instance.RestoreHp(25, false);
                        LevelManager.instance.GreenFlashing(1,1);
                    }
                }
                else if (isBlight)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("blight_acquired"));
                    AchievementCfg.instance.SubmitStats("STA_BlightsCollect", CharStatsManager.instance.blightrainValue);
                    SaveDataGame.instance.AddBLight(CharStatsManager.instance.blightrainValue);

                    // A value of 5 pays out once, shows the five-blight animation and drops back
                    // to 1 for later pickups.
                    if(CharStatsManager.instance.blightrainValue == 5){
                        UIManager.instance.getBlight.GetComponent<Animator>().Play("GetBlight5");                        
                        CharStatsManager.instance.blightrainValue = 1;
                    }else{
                        UIManager.instance.getBlight.GetComponent<Animator>().Play("GetBlight1");
                    }

                    // Saves right away, on every blight pickup.
                    SaveDataGame.instance.SaveGameData();

                    // Restarts the popup: it snaps to scale 0 and full alpha, grows to 1 in 0.1 s,
                    // then fades out over 0.5 s after a 3 s delay.
                    UIManager.instance.getBlight.transform.DOKill();
                    UIManager.instance.getBlight.transform.DOScale(0f, 0);
                    UIManager.instance.getBlight.transform.DOScale(1f, 0.1f);
                    UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOKill();
                    UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOFade(1, 0);
                    UIManager.instance.getBlight.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetDelay(3);
                }
                else if (isTimeExtend)
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("powerMultiply"));

                    if(tipe == 1){
                        ChallengeCfg.instance.time += ChallengeCfg.instance.extendTime;
                        UIManager.instance.txtTimerBonus.text = ChallengeCfg.instance.extendTime + "s";
                    }else if(tipe == 2){
                        // Bonus seconds are looked up by the selected difficulty index.
                        ChallengeCfg.instance.time += DeathRushCfg.instance.miniBossBonusTime[ChallengeCfg.instance.difficultySelected];
                        UIManager.instance.txtTimerBonus.text = DeathRushCfg.instance.miniBossBonusTime[ChallengeCfg.instance.difficultySelected] + "s";
                    }else if(tipe == 3){
                        ChallengeCfg.instance.time += DeathRushCfg.instance.bossPhaseBonusTime[ChallengeCfg.instance.difficultySelected];
                        UIManager.instance.txtTimerBonus.text = DeathRushCfg.instance.bossPhaseBonusTime[ChallengeCfg.instance.difficultySelected] + "s";
                    }

                    UIManager.instance.txtTimerBonus.DOKill();
                    // The popup shrinks from scale 3 to 1 in 0.1 s and fades out over 0.5 s after
                    // a 1.5 s delay.
                    UIManager.instance.txtTimerBonus.transform.DOScale(3f, 0);
                    UIManager.instance.txtTimerBonus.DOFade(1, 0);
                    UIManager.instance.txtTimerBonus.transform.DOScale(1f, 0.1f);
                    UIManager.instance.txtTimerBonus.DOFade(0, 0.5f).SetDelay(1.5f);

                    if(UIManager.instance.txtTimer != null){
                        // Shown as mm:ss, with minutes floored and seconds rounded up; for 125.4 s
                        // that is 02:06.
                        UIManager.instance.txtTimer.text = Mathf.FloorToInt(ChallengeCfg.instance.time / 60f).ToString("00") + ":" + Mathf.CeilToInt(ChallengeCfg.instance.time % 60f).ToString("00");
                    }
                }
                else
                {
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("soul-consume"));
                    // Flashes the soul bag glow to full and fades it out over one second.
                    UIManager.instance.soulBagGlow.DOFade(1, 0);
                    UIManager.instance.soulBagGlow.DOFade(0, 1);
                    
                    if (isMultiply)
                    {
                        SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("soul-multiplier"));
                        // The second argument marks a multiplied soul for SoulManager.
                        SoulManager.instance.IncreaseSoulByType(tipe, true, 1);
                    }
                    else
                    {
                        SoulManager.instance.IncreaseSoulByType(tipe, false, 1);
                    }
                }

                // Returned to the pool rather than destroyed.
                SoulFragmentPool.Despawn(this.gameObject);
            }
        }
    }

}
