using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// OnGUI and Update are empty, so this component adds no behaviour.
/// </summary>
public class DialogScript : MonoBehaviour
{
    private void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
