using UnityEngine;

public class GlobalGameManager : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs.
    /// </summary>
    public static GlobalGameManager instance;
    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Also runs for duplicates; Destroy takes effect only after this frame.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
      
    }
}
