/*
 * Each physics step, shows the keyboard or gamepad hint that matches InputGameManager's device
 * type and hides the other; any other type leaves both as they are.
 */
using UnityEngine;

public class PathInfo : MonoBehaviour
{
    public GameObject infoKeyboard;
    public GameObject infoGamepad;
    public GameObject infoPress;

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (InputGameManager.instance.deviceType =="Keyboard")
        {
            infoKeyboard.SetActive(true);
            infoGamepad.SetActive(false);

        }
        else if (InputGameManager.instance.deviceType == "Gamepad")
        {
            infoGamepad.SetActive(true);
            infoKeyboard.SetActive(false);
        }
    }
}
