using UnityEngine;

public class testRandom : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Logs 100 values from the float overload, which can return both 0 and 100.
        for(int i = 0;i < 100;i++)
        {
            Debug.Log(Random.Range(0, 100f));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
