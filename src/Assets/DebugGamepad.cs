/*
 * Gives gamepad players a debug shortcut panel: a shoulder-tab chord opens it, and while it is
 * open, single button presses send fixed cheat code strings to ConsoleInGame and close it again.
 * The hint text it shows depends on the build target and on the scene type. An in-game scene is
 * one where CharManager exists; otherwise a home or menu scene is assumed. Update reads and sets
 * the active state of panelDebug and the scene's console panel every frame. The panel's visibility
 * is the only state that decides whether the chord or the shortcut buttons are read.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugGamepad : MonoBehaviour
{
    /// <summary>
    /// Root of the debug overlay; its activeSelf decides whether Update listens for the opening
    /// chord or for shortcut buttons.
    /// </summary>
    public GameObject panelDebug;
    /// <summary>
    /// Hint text for Xbox-style prompts in an in-game scene, shown only on non-PS4 builds while
    /// CharManager exists.
    /// </summary>
    public Text txtIngameXbox;
    /// <summary>
    /// Hint text for PS4 prompts in an in-game scene, shown only on PS4 builds while CharManager
    /// exists.
    /// </summary>
    public Text txtIngamePs4;
    /// <summary>
    /// Hint text for Xbox-style prompts in a home or menu scene, shown on non-PS4 builds when
    /// CharManager is absent.
    /// </summary>
    public Text txtMenuXbox;
    /// <summary>
    /// Hint text for PS4 prompts in a home or menu scene, shown on PS4 builds when CharManager is
    /// absent.
    /// </summary>
    public Text txtMenuPs4;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing runs unless the current device is reported as "Gamepad" and the debug console is
        // enabled in the global config, so keyboard players never reach any of this.
        if (InputGameManager.instance.deviceType == "Gamepad" && GlobalCfg.instance.debugConsoleEnable)
        {
            // While the panel is hidden, only the opening chord is checked; once visible, the
            // later branches turn button presses into codes instead.
            if (!panelDebug.activeSelf)
            {
                // The chord is ignored when neither a character scene nor a home scene manager
                // exists, because the console panel to show belongs to one of them.
                if (CharManager.instance != null || HomeManager.instance != null)
                {
                    // Opening chord: LeftTab held while RightTab goes down this frame; the
                    // mirrored branch below accepts the opposite order, so either tab can be
                    // pressed first.
                    if (InputGameManager.instance.action.LeftTab.IsPressed
                        && InputGameManager.instance.action.RightTab.WasPressed)
                    {
                        // Exactly one of the four hint texts ends up active: the two of the other
                        // platform are hidden first, then menu versus in-game is picked.
                        if (GlobalCfg.instance.build == GlobalCfg.publishEnum.PS4)
                        {
                            txtIngameXbox.gameObject.SetActive(false);
                            txtMenuXbox.gameObject.SetActive(false);
                            // A missing CharManager means the home scene opened the panel, so the
                            // menu hint is used.
                            if (CharManager.instance == null)
                            {
                                txtIngamePs4.gameObject.SetActive(false);
                                txtMenuPs4.gameObject.SetActive(true);
                            }
                            else
                            {
                                txtMenuPs4.gameObject.SetActive(false);
                                txtIngamePs4.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            // Every build that is not PS4 falls into this branch and uses the
                            // Xbox-style hints.
                            txtIngamePs4.gameObject.SetActive(false);
                            txtMenuPs4.gameObject.SetActive(false);
                            if (CharManager.instance == null)
                            {
                                txtIngameXbox.gameObject.SetActive(false);
                                txtMenuXbox.gameObject.SetActive(true);
                            }
                            else
                            {
                                txtMenuXbox.gameObject.SetActive(false);
                                txtIngameXbox.gameObject.SetActive(true);
                            }
                        }
                        // After the hints are set, the overlay and the scene's console panel are
                        // both shown.
                        panelDebug.SetActive(true);
                        // The home scene's console wins when HomeManager exists, even if
                        // CharManager also exists.
                        if (HomeManager.instance != null)
                        {
                            HomeManager.instance.panelConsole.SetActive(true);
                        }
                        else
                        {
                            // Reached only when CharManager exists, since the guard above required
                            // one of the two managers; UIManager is then expected to hold the
                            // in-game console.
                            UIManager.instance.panelConsole.SetActive(true);
                        }
                    }
                    else if (InputGameManager.instance.action.RightTab.IsPressed
                                    && InputGameManager.instance.action.LeftTab.WasPressed)
                    {
                        // Same hint selection as the first chord branch, repeated for the
                        // RightTab-first order.
                        if (GlobalCfg.instance.build == GlobalCfg.publishEnum.PS4)
                        {
                            txtIngameXbox.gameObject.SetActive(false);
                            txtMenuXbox.gameObject.SetActive(false);
                            if (CharManager.instance == null)
                            {
                                txtIngamePs4.gameObject.SetActive(false);
                                txtMenuPs4.gameObject.SetActive(true);
                            }
                            else
                            {
                                txtMenuPs4.gameObject.SetActive(false);
                                txtIngamePs4.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            txtIngamePs4.gameObject.SetActive(false);
                            txtMenuPs4.gameObject.SetActive(false);
                            if (CharManager.instance == null)
                            {
                                txtIngameXbox.gameObject.SetActive(false);
                                txtMenuXbox.gameObject.SetActive(true);
                            }
                            else
                            {
                                txtMenuXbox.gameObject.SetActive(false);
                                txtIngameXbox.gameObject.SetActive(true);
                            }
                        }
                        // Shows the overlay and the matching console panel exactly as the first
                        // chord branch does.
                        panelDebug.SetActive(true);
                        if (HomeManager.instance != null)
                        {
                            HomeManager.instance.panelConsole.SetActive(true);
                        }
                        else
                        {
                            UIManager.instance.panelConsole.SetActive(true);
                        }
                    }
                }
            }
            else if (HomeManager.instance != null)
            {
                // Home-scene shortcuts read raw D-pad and Back controls from the active device.
                // The checks are separate ifs, so two buttons pressed in the same frame each send
                // their code.
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadUp).WasPressed)
                {
                    // Every shortcut follows the same pattern: send the code, hide both panels so
                    // the next frame listens for the chord again, then play the confirm sound.
                    ConsoleInGame.instance.CheckCodeHome("unlockalldiffquest");
                    HomeManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadRight).WasPressed)
                {
                    // Two codes are sent in order from one press; both run before the panel
                    // closes.
                    ConsoleInGame.instance.CheckCodeHome("unlockallchal");
                    ConsoleInGame.instance.CheckCodeHome("unlockalldiffchal");
                    HomeManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadDown).WasPressed)
                {
                    // D-pad down in the home scene sends the same code that LeftBumper sends in
                    // game.
                    ConsoleInGame.instance.CheckCodeHome("blight+30");
                    HomeManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadLeft).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeHome("maxlevel");
                    HomeManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                // Back only closes both panels, without sending a code or playing a sound.
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Back).WasPressed)
                {
                    HomeManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                }
            }
            else if (CharManager.instance != null)
            {
                // In-game shortcuts, used only when no HomeManager exists; they close UIManager's
                // console rather than the home console.
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadUp).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("miniboss1");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadRight).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("skip");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadDown).WasPressed)
                {
                    // Advances to the next world only below world 2. For example, world 0 sends
                    // "world1" and world 1 sends "world2". At world 2 or above, no code is sent,
                    // but the panel still closes and the sound still plays.
                    if (GameManager.instance.world < 2)
                    {
                        ConsoleInGame.instance.CheckCodeInGame("world" + Mathf.FloorToInt(GameManager.instance.world + 1));
                    }
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadLeft).WasPressed)
                {
                    // Builds the boss code from the current world number, for example "boss1"
                    // while world is 1.
                    ConsoleInGame.instance.CheckCodeInGame("boss" + GameManager.instance.world);
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                // Face buttons Action1 to Action4 each map to one fixed stat code.
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Action1).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("hp+99999");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Action2).WasPressed)
                {
                    // Raises the maximum first, then sends the large heal, so the heal applies
                    // against the raised maximum.
                    ConsoleInGame.instance.CheckCodeInGame("maxhp+100");
                    ConsoleInGame.instance.CheckCodeInGame("hp+99999");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Action3).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("dmg9x");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Action4).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("soul+300");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                // Bumpers and triggers cover the remaining codes in the same send, close and sound
                // pattern.
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.LeftBumper).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("blight+30");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.RightBumper).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("goup");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.LeftTrigger).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("disableUI ");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.RightTrigger).WasPressed)
                {
                    ConsoleInGame.instance.CheckCodeInGame("enableUI");
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                    SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("buttonStart"));
                }
                // Back closes the in-game panels without sending a code or playing a sound.
                if (InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Back).WasPressed)
                {
                    UIManager.instance.panelConsole.SetActive(false);
                    panelDebug.SetActive(false);
                }
            }
        }
    }
}
