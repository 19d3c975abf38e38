using UnityEngine;

public class StartChangeAnimation : MonoBehaviour
{
    public string animationName;
    // Start is called before the first frame update
    void Start()
    {
        // Plays the named state once, when the object starts.
        GetComponent<Animator>().Play(animationName);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
