/*
 * Runs two repeating timers from a DurationObj on the same object. Every three seconds it checks
 * network reachability, updates GlobalCfg.isOnline and switches the weekly challenge panels. Every
 * second while online, it advances ModifierCfg.currentDate and refreshes the challenge countdown
 * from this locally ticked time rather than a fresh fetch. Once the challenge end date has passed,
 * the countdown switches to a start-in timer aimed two days after the end.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;

public class OneSecondScript : MonoBehaviour
{

    public DurationObj dur;


    void Start()
    {
        // Both timers depend on DurationObj; if it is absent, Start arms nothing and FixedUpdate
        // skips all work.
        dur = GetComponent<DurationObj>();
        if(dur != null)
        {
            dur.AddDuration("perSecond", 1f);
            dur.AddDuration("per3Second", 3f);
        }
    }

    void FixedUpdate()
    {

        if (dur != null)
        {
            // Re-arming right after the timer ends gives a three-second cycle; the check runs only
            // while onlineEnable is set.
            if (GlobalCfg.instance.onlineEnable && dur.OnEnded("per3Second"))
            {
                dur.AddDuration("per3Second", 3f);

                // The branch depends on isOnline from the previous check: while already online it
                // also retries Steam and the date fetch, while offline it refreshes the modifier
                // view when the connection returns.
                if (GlobalCfg.instance.isOnline)
                {

                    //Check internet reachability
                    if (GlobalCfg.instance.steamEnable && !GlobalCfg.instance.expoBuildRelease)
                    {
                        // Steam is initialised only when SteamManager reports it is not, and the
                        // online date is requested on each cycle until modifier data has arrived.
                        if (!SteamManager.Initialized)
                        {
                            Steamworks.SteamAPI.Init();
                        }

                        if (!ModifierCfg.instance.isGetModifier)
                        {
                            ModifierCfg.instance.GetCurrentDateOnline();
                        }

                    }

                    // These three branches cover every NetworkReachability value, so each check
                    // overwrites isOnline.
                    if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)//can be reached online
                    {
                        GlobalCfg.instance.isOnline = true;
                    }
                    else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)//can be reached online
                    {
                        GlobalCfg.instance.isOnline = true;
                    }
                    else if (Application.internetReachability == NetworkReachability.NotReachable)//can't reached online
                    {
                        GlobalCfg.instance.isOnline = false;
                    }


                    if (SceneManager.GetActiveScene().name == "Scene_WeeklyChallenge")
                    {
                        if (GlobalCfg.instance.isOnline)
                        {
                            WeeklyChallengeScene.instance.panelOffline.SetActive(false);
                            WeeklyChallengeScene.instance.panelOnline.SetActive(true);

                        }
                        else
                        {
                            WeeklyChallengeScene.instance.panelOffline.SetActive(true);
                            WeeklyChallengeScene.instance.panelOnline.SetActive(false);
                        }
                    }
                }
                else
                {

                    //Check internet reachability
                    
                    if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)//can be reached online
                    {
                        GlobalCfg.instance.isOnline = true;
                    }
                    else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)//can be reached online
                    {
                        GlobalCfg.instance.isOnline = true;
                    }
                    else if (Application.internetReachability == NetworkReachability.NotReachable)//can't reached online
                    {
                        GlobalCfg.instance.isOnline = false;
                    }

                    if (SceneManager.GetActiveScene().name == "Scene_WeeklyChallenge")
                    {
                        if (GlobalCfg.instance.isOnline)
                        {
                            WeeklyChallengeScene.instance.panelOffline.SetActive(false);
                            WeeklyChallengeScene.instance.panelOnline.SetActive(true);

                            // ShowModifier runs only here, on the check where the state goes from
                            // offline to online.
                            WeeklyChallengeScene.instance.ShowModifier();

                        }
                        else
                        {
                            WeeklyChallengeScene.instance.panelOffline.SetActive(true);
                            WeeklyChallengeScene.instance.panelOnline.SetActive(false);
                        }
                    }
                }
            }

            // perSecond is re-armed only while online, and the clock ticks only when that timer
            // ends.
            if (GlobalCfg.instance.isOnline)
            {
                if (dur.OnEnded("perSecond"))
                {
                    dur.AddDuration("perSecond", 1f);

                    if (ModifierCfg.instance.isGetModifier)
                    {
                        // Adds one second per tick to the date fetched online, which keeps the
                        // clock moving without another request.
                        ModifierCfg.instance.currentDate = ModifierCfg.instance.currentDate.AddSeconds(1);
                        if (SceneManager.GetActiveScene().name == "Scene_MainMenu" || SceneManager.GetActiveScene().name == "Scene_WeeklyChallenge")
                        {
                            // Remaining time until the challenge ends; Days, Hours, Minutes and
                            // Seconds are parts of one span and share its sign.
                            TimeSpan ts = ModifierCfg.instance.dateEnds - ModifierCfg.instance.currentDate;

                            ModifierCfg.instance.endDays = ts.Days;
                            ModifierCfg.instance.endHours = ts.Hours;
                            ModifierCfg.instance.endMinutes = ts.Minutes;
                            ModifierCfg.instance.endSeconds = ts.Seconds;

                            // All four parts are tested because a span under a day has Days 0; for
                            // example, 30 seconds past the end gives Seconds -30, which only the
                            // last test catches.
                            if (ts.Days < 0 || ts.Hours < 0 || ts.Minutes < 0 || ts.Seconds < 0)
                            {
                                ModifierCfg.instance.isChallengeActive = false;

                                // Example: 3 hours past the end gives a new span of 2 days minus 3
                                // hours, so endDays 1 and endHours 21 are shown.
                                DateTime futureLockDate = ModifierCfg.instance.dateEnds.AddDays(2);
                                ts = futureLockDate - ModifierCfg.instance.currentDate;

                                ModifierCfg.instance.endDays = ts.Days;
                                ModifierCfg.instance.endHours = ts.Hours;
                                ModifierCfg.instance.endMinutes = ts.Minutes;
                                ModifierCfg.instance.endSeconds = ts.Seconds;
                                if (SceneManager.GetActiveScene().name == "Scene_MainMenu")
                                {
                                    //StartIn
                                    MainMenuManager.instance.txtTimeEnds.GetComponent<I2.Loc.Localize>().SetTerm("StartIn");
                                    // The replacements work on the text set by SetTerm. Main menu
                                    // placeholders are upper case and weekly scene ones lower
                                    // case. Every part but days is padded to two digits, so 5
                                    // minutes shows as 05.
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[DD]", ModifierCfg.instance.endDays.ToString());
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[HH]", ModifierCfg.instance.endHours.ToString("00"));
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[MM]", ModifierCfg.instance.endMinutes.ToString("00"));
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[SS]", ModifierCfg.instance.endSeconds.ToString("00"));
                                }
                                else
                                {
                                    //StartIn
                                    WeeklyChallengeScene.instance.dateEnds.GetComponent<I2.Loc.Localize>().SetTerm("StartIn");
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[dd]", ModifierCfg.instance.endDays.ToString());
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[hh]", ModifierCfg.instance.endHours.ToString("00"));
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[mm]", ModifierCfg.instance.endMinutes.ToString("00"));
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[ss]", ModifierCfg.instance.endSeconds.ToString("00"));

                                    // The ended panel replaces the modifier panel until the
                                    // countdown is positive again.
                                    WeeklyChallengeScene.instance.panelChallengeEnd.SetActive(true);
                                    WeeklyChallengeScene.instance.panelModifier.SetActive(false);

                                }

                            }
                            else
                            {
                                ModifierCfg.instance.isChallengeActive = true;

                                if (SceneManager.GetActiveScene().name == "Scene_MainMenu")
                                {
                                    //EndsIn
                                    MainMenuManager.instance.txtTimeEnds.GetComponent<I2.Loc.Localize>().SetTerm("EndsIn");
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[DD]", ModifierCfg.instance.endDays.ToString());
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[HH]", ModifierCfg.instance.endHours.ToString("00"));
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[MM]", ModifierCfg.instance.endMinutes.ToString("00"));
                                    MainMenuManager.instance.txtTimeEnds.text = MainMenuManager.instance.txtTimeEnds.text.Replace("[SS]", ModifierCfg.instance.endSeconds.ToString("00"));
                                }
                                else
                                {
                                    //EndsIn
                                    WeeklyChallengeScene.instance.dateEnds.GetComponent<I2.Loc.Localize>().SetTerm("EndsIn");
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[dd]", ModifierCfg.instance.endDays.ToString());
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[hh]", ModifierCfg.instance.endHours.ToString("00"));
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[mm]", ModifierCfg.instance.endMinutes.ToString("00"));
                                    WeeklyChallengeScene.instance.dateEnds.text = WeeklyChallengeScene.instance.dateEnds.text.Replace("[ss]", ModifierCfg.instance.endSeconds.ToString("00"));

                                    WeeklyChallengeScene.instance.panelChallengeEnd.SetActive(false);
                                    WeeklyChallengeScene.instance.panelModifier.SetActive(true);

                                }
                            }
                        }
                    }
                    else
                    {
                        // Without modifier data the main menu shows the fetching message, and the
                        // weekly scene text is left unchanged.
                        if (SceneManager.GetActiveScene().name == "Scene_MainMenu")
                        {
                            MainMenuManager.instance.txtTimeEnds.GetComponent<I2.Loc.Localize>().SetTerm("FetchingData");
                        }
                    }

                }
            }
            else
            {
                // While offline the clock is not advanced, and the main menu shows the fetching
                // message.
                if (SceneManager.GetActiveScene().name == "Scene_MainMenu")
                {
                    MainMenuManager.instance.txtTimeEnds.GetComponent<I2.Loc.Localize>().SetTerm("FetchingData");
                }
            }

        }
    }
}
