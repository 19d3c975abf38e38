/*
 * Shows the name of a keyboard binding of InputGameManager's action.Action on this object's Text.
 * It runs in Awake, OnEnable and Start. The whole step is skipped while SaveDataGame.instance is
 * null.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class TextInteract : MonoBehaviour
{
    private void OnEnable()
    {
        if(SaveDataGame.instance!=null)
        foreach (var binding in InputGameManager.instance.action.Action.Bindings)
        {
            // Non-keyboard bindings cast to null and are skipped; with several keyboard bindings,
            // the last one's name is kept.
            var keyBinding = binding as KeyBindingSource;
            if (keyBinding != null)
            {
                this.GetComponent<Text>().text = binding.Name;
            }
        }
    }
    private void Awake()
    {
        if(SaveDataGame.instance!=null)
        foreach (var binding in InputGameManager.instance.action.Action.Bindings)
        {
            var keyBinding = binding as KeyBindingSource;
            if (keyBinding != null)
            {
                this.GetComponent<Text>().text = binding.Name;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (SaveDataGame.instance != null)
            foreach (var binding in InputGameManager.instance.action.Action.Bindings)
            {
                var keyBinding = binding as KeyBindingSource;
                if (keyBinding != null)
                {
                    this.GetComponent<Text>().text = binding.Name;
                }
            }
    }
}
