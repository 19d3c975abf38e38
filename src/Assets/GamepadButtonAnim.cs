using UnityEngine;

public class GamepadButtonAnim : MonoBehaviour
{
    public string animaName;
    // Start is called before the first frame update
    void Start()
    {
        // The state name is the gamepad prefix from GlobalCfg joined to animaName.
        GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + animaName);
    }

    /// <summary>
    /// This replays the state every time the object is re-enabled.
    /// </summary>
    void OnEnable()
    {
        GetComponent<Animator>().Play(GlobalCfg.instance.gamepadInitial + animaName);
    }
}
