/*
 * Plays music through a single FMOD event instance held by a scene-persistent singleton. The
 * object follows the main camera so the 3D attributes of the event stay at the listener's
 * position. PlayMusic replaces any current event, and StopMusic ends it. ChangeParameter tweens a
 * named event parameter linearly with DOTween, pushing the value to FMOD on every tween update and
 * the exact target on completion.
 */
using DG.Tweening;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FMODMusicScript : MonoBehaviour
{
    public static FMODMusicScript instance;
    public float valueTween;
    public float targetTween;
    public string parameterName;
    public FMOD.Studio.EventInstance audioevent;
    public bool alreadyInit;
    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself at once, so only
        // one music emitter exists.
        if (instance == null)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                DestroyImmediate(gameObject);
            }
        }
    }

    void Start()
    {
        
    }
    void FixedUpdate()
    {
        if (MainCamera.instance != null)
        {
            // Converting the Vector2 to a position drops the camera's z, so the emitter sits at z
            // 0 under the camera.
            this.transform.position = new Vector2(MainCamera.instance.transform.position.x, MainCamera.instance.transform.position.y);
            audioevent.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject.transform));
        }
    }

    public void PlayMusic(string varEvent = "")
    {
        // A valid previous event is stopped and released before the new one is created, so old
        // music never overlaps the new track.
        if (audioevent.isValid())
        {
            audioevent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            audioevent.release();
        }
        audioevent = FMODUnity.RuntimeManager.CreateInstance(varEvent);
        audioevent.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject.transform));
        audioevent.start();
        // Volume is the saved music option times 0.05; for example, an option value of 20 gives
        // full volume 1.0.
        audioevent.setVolume(1 * SaveDataGame.instance.optionData.volMusic * 0.05f);
        audioevent.setParameterByName("vol", 1);
    }

    public void StopMusic()
    {
        audioevent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        audioevent.release();
    }

    void UpdateTween()
    {
        audioevent.setParameterByName(parameterName, valueTween);
    }
    void FinishTween()
    {
        audioevent.setParameterByName(parameterName, targetTween);
    }

    public void ChangeParameter(string nameParameter, float target, float durTween, float start = 0)
    {
        parameterName = nameParameter;
        targetTween = target;
        valueTween = start;
        // valueTween runs from start to target over durTween seconds; UpdateTween forwards each
        // step, and FinishTween sets the exact target at the end.
        DOTween.To(() => valueTween, x => valueTween = x, target, durTween).SetEase(Ease.Linear).OnComplete(() =>
        {
            FinishTween();
        }).OnUpdate(() =>
        {
            UpdateTween();
        });
    }
}
