/*
 * Shows the on-screen prompt for one bound input each time the object is enabled, picking keyboard
 * or gamepad widgets from InputGameManager.instance.deviceType. For a gamepad it reads entry 3 of
 * the saved button layout chosen by controlTypeGamepad and plays the matching button animation.
 * For a keyboard it writes the bound key's name into a short or wide text box. Nothing changes
 * when InputGameManager.instance is null.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class HellbreakKey : MonoBehaviour {
    public GameObject hellbreakKey1, hellbreakKey2;
    public GameObject hellbreakGamepad1, hellbreakGamepad2;
    public Text hellbreakText1, hellbreakText2;

    public Animator hellbreakGamepaBtn, hellbreaGamepad2Btn;

    public GameObject glow1, glow2, glow3, glow4;

    /// <summary>
    /// Runs on every enable, so the prompt picks up binding or device changes made while the object
    /// was inactive.
    /// </summary>
    void OnEnable () {
        if (InputGameManager.instance != null) {
            //GAMEPAD
            if (InputGameManager.instance.deviceType == "Gamepad") {
                hellbreakKey1.SetActive (false);
                hellbreakKey2.SetActive (false);

                // Stays -1 when controlTypeGamepad is not 0, 1 or 2, which then takes the lower
                // branch below.
                int controlIndex = -1;
                if (SaveDataGame.instance.optionData.controlTypeGamepad == 0) {
                    controlIndex = SaveDataGame.instance.optionData.controlGamepad0[3];
                } else if (SaveDataGame.instance.optionData.controlTypeGamepad == 1) {
                    controlIndex = SaveDataGame.instance.optionData.controlGamepad1[3];
                } else if (SaveDataGame.instance.optionData.controlTypeGamepad == 2) {
                    controlIndex = SaveDataGame.instance.optionData.controlGamepad2[3];
                }

                // Indices above 18 use the first gamepad widget. Indices of 18 and below use the
                // second, where 15 to 18 each light one glow: for example, 16 turns on only glow2.
                if (controlIndex > 18) {
                    hellbreakGamepad1.SetActive (true);
                    hellbreakGamepad2.SetActive (false);

                    hellbreakGamepaBtn.Play (GlobalCfg.instance.gamepadInitial + "Btn" + controlIndex);
                } else {
                    hellbreakGamepad1.SetActive (false);
                    hellbreakGamepad2.SetActive (true);

                    hellbreaGamepad2Btn.Play (GlobalCfg.instance.gamepadInitial + "Btn" + controlIndex);

                    // All four glows are cleared first so that a glow lit on an earlier enable
                    // does not stay on.
                    glow1.SetActive(false);
                    glow2.SetActive(false);
                    glow3.SetActive(false);
                    glow4.SetActive(false);

                    if (controlIndex == 15) {
                        glow1.SetActive(true);
                    }
                    if (controlIndex == 16) {
                        glow2.SetActive(true);
                    }
                    if (controlIndex == 17) {
                        glow3.SetActive(true);
                    }
                    if (controlIndex == 18) {
                        glow4.SetActive(true);
                    }
                }
            }

            //KEYBOARD
            if (InputGameManager.instance.deviceType == "Keyboard") {
                hellbreakGamepad1.SetActive (false);
                hellbreakGamepad2.SetActive (false);

                string keyName = "";

                // When there are several key bindings, the last one in Bindings wins. With none,
                // keyName stays empty and the short box is used.
                foreach (BindingSource binding in InputGameManager.instance.action.Action.Bindings) {
                    if (binding as KeyBindingSource != null) {
                        keyName = binding.Name;
                    }
                }

                // A name of up to three characters, such as "Z", goes in the small box, and a
                // longer one, such as "Space", goes in the wide one.
                if (keyName.Length <= 3) {
                    hellbreakKey1.SetActive (true);
                    hellbreakKey2.SetActive (false);

                    hellbreakText1.text = keyName;
                } else {
                    hellbreakKey1.SetActive (false);
                    hellbreakKey2.SetActive (true);

                    hellbreakText2.text = keyName;
                }
            }
        }
        
    }
}
