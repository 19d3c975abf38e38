/*
 * Singleton that holds a balance's two pans and two gears, and records each pan's resting height
 * at start.
 */
using UnityEngine;

public class Timbangan : MonoBehaviour
{
    public static Timbangan instance;
    public GameObject timbanganKiri;
    public GameObject timbanganKanan;
    public GameObject gearKiri;
    public GameObject gearKanan;
    
    public float kiriPosInitY;
    public float kananPosInitY;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Resting heights are the base for TimbanganColider's 2.3 unit travel limit and its return
        // tween.
        kiriPosInitY = timbanganKiri.transform.position.y;
        kananPosInitY = timbanganKanan.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
