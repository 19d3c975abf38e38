using UnityEngine;

// a language's flag button
public class Flag : MonoBehaviour
{
    public string langCode;
}
