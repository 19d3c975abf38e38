/*
 * Controls the main camera's zoom, position tweens, screen filters and shake as a singleton. Awake
 * stores the starting orthographic size as defaultZoom, and each zoom call tweens orthographicSize
 * with DOTween to defaultZoom times a scale. targetZoom keeps the last requested scale so repeated
 * requests are skipped. SetScrenEffects and SetDynamicZoom apply saved options to the filter
 * components and to the FeelCfg zoom levels. FixedUpdate returns to idle zoom once LevelManager's
 * "BackToIdleZoom" timer has ended and the character is on the floor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainCamera : MonoBehaviour
{
    public static MainCamera instance = null;
    public Camera myCam;

    private float defaultZoom;
    /// <summary>
    /// Starting at -1 makes the first ZoomTransition differ from targetZoom, so it runs.
    /// </summary>
    public float targetZoom = -1f;

    public DurationObj durationAlarm;

    public bool camFollowChar;
    public bool camZoomChar;

    void Awake()
    {
        if (instance == null) { instance = this; }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        myCam = GetComponent<Camera>();
        // All zooms are multiples of this value. For example, a default of 5 with scale 0.9 tweens
        // to 4.5.
        defaultZoom = myCam.orthographicSize;
        durationAlarm = GetComponent<DurationObj>();

        SetScrenEffects();
        SetDynamicZoom();
    }

    void FixedUpdate()
    {
        if(LevelManager.instance != null && LevelManager.instance.duration.OnEnded("BackToIdleZoom") && CharManager.instance.platform.isOnFloor)
        {
            // Boss stages of worlds 3 and 4 keep their current zoom here, except in
            // "Scene_PreInGame4".
            if ((GameManager.instance.isBossStage && GameManager.instance.world == 3 && SceneManager.GetActiveScene().name != "Scene_PreInGame4") ||
                (GameManager.instance.isBossStage && GameManager.instance.world == 4 && SceneManager.GetActiveScene().name != "Scene_PreInGame4"))
            {
            }
            else
            {
                ZoomTransition(FeelCfg.instance.zoomLvlIdle, FeelCfg.instance.speedZoomIdle);
            }
        }
    }

    public void SetScrenEffects()
    {
        // Filters apply only when the camera has ScanlinesEffect. All five are disabled first, so
        // only the chosen set stays on: 1 gives scanlines and vignetting, 2 arcade, 3 old movie
        // and 4 toon. Any other value leaves all of them off.
        if(instance.GetComponent<ScanlinesEffect>() != null && SaveDataGame.instance != null)
        {
            instance.GetComponent<ScanlinesEffect>().enabled = false;
            instance.GetComponent<CameraFilterPack_TV_Vignetting>().enabled = false;
            instance.GetComponent<CameraFilterPack_TV_ARCADE>().enabled = false;
            instance.GetComponent<CameraFilterPack_TV_Old_Movie_2>().enabled = false;
            instance.GetComponent<CameraFilterPack_Drawing_Toon>().enabled = false;

            if (SaveDataGame.instance.optionData.screnEffects == 1)
            {
                instance.GetComponent<ScanlinesEffect>().enabled = true;
                instance.GetComponent<CameraFilterPack_TV_Vignetting>().enabled = true;
            }
            else if (SaveDataGame.instance.optionData.screnEffects == 2)
            {
                instance.GetComponent<CameraFilterPack_TV_ARCADE>().enabled = true;
            }
            else if (SaveDataGame.instance.optionData.screnEffects == 3)
            {
                instance.GetComponent<CameraFilterPack_TV_Old_Movie_2>().enabled = true;
            }
            else if (SaveDataGame.instance.optionData.screnEffects == 4)
            {
                instance.GetComponent<CameraFilterPack_Drawing_Toon>().enabled = true;
            }
        }
    }

    public void SetDynamicZoom()
    {
        // 0 restores the initial levels. -1 and -2 derive levels mostly from initZoomLvlIdle, with
        // -2 making all five equal. For example, with initZoomLvlIdle 1.0, -1 gives idle 1.05,
        // jump 1.1 and attack hit 1.0. Any other value leaves FeelCfg unchanged.
        if (SaveDataGame.instance.optionData.dynamicZoom == 0)
        {
            FeelCfg.instance.zoomLvlIdle = FeelCfg.instance.initZoomLvlIdle;
            FeelCfg.instance.zoomLvlJump = FeelCfg.instance.initZoomLvlJump;
            FeelCfg.instance.zoomLvlAttackHit = FeelCfg.instance.initZoomLvlAttackHit;
            FeelCfg.instance.zoomLvlHellbreak1 = FeelCfg.instance.initZoomLvlHellbreak1;
            FeelCfg.instance.zoomLvlHellbreak2 = FeelCfg.instance.initZoomLvlHellbreak2;
        }
        else if (SaveDataGame.instance.optionData.dynamicZoom == -1)
        {
            FeelCfg.instance.zoomLvlIdle = FeelCfg.instance.initZoomLvlIdle + 0.05f;
            FeelCfg.instance.zoomLvlJump = FeelCfg.instance.initZoomLvlIdle + 0.1f;
            FeelCfg.instance.zoomLvlAttackHit = FeelCfg.instance.initZoomLvlIdle;
            FeelCfg.instance.zoomLvlHellbreak1 = FeelCfg.instance.initZoomLvlHellbreak1 + 0.15f;
            FeelCfg.instance.zoomLvlHellbreak2 = FeelCfg.instance.initZoomLvlHellbreak2 + 0.1f;
        }
        else if (SaveDataGame.instance.optionData.dynamicZoom == -2)
        {
            FeelCfg.instance.zoomLvlIdle = FeelCfg.instance.initZoomLvlIdle + 0.05f;
            FeelCfg.instance.zoomLvlJump = FeelCfg.instance.initZoomLvlIdle + 0.05f;
            FeelCfg.instance.zoomLvlAttackHit = FeelCfg.instance.initZoomLvlIdle + 0.05f;
            FeelCfg.instance.zoomLvlHellbreak1 = FeelCfg.instance.initZoomLvlIdle + 0.05f;
            FeelCfg.instance.zoomLvlHellbreak2 = FeelCfg.instance.initZoomLvlIdle + 0.05f;
        }
    }

    public void KillZoomTransition()
    {
        myCam.DOKill();
    }
    public void KillPosTransition()
    {
        CamObject.instance.transform.DOKill();
    }

    public void PosTransition(Vector2 posTransition, float durasi)
    {
        // Killing the running move first keeps two position tweens from driving CamObject at once.
        CamObject.instance.transform.DOKill();
        CamObject.instance.transform.DOMove(posTransition, durasi).SetEase(Ease.Linear);
    }

    public void ZoomTransition(float zoomScale, float durasi)
    {
        // "Scene_PreInGame4" applies the zoom even on a boss stage. Outside that scene, every boss
        // stage ignores ZoomTransition. Both applying branches also require camZoomChar and a
        // scale different from targetZoom.
        if(SceneManager.GetActiveScene().name == "Scene_PreInGame4")
        {
            if (camZoomChar && targetZoom != zoomScale)
            {
                targetZoom = zoomScale;
                myCam.DOKill();
                myCam.DOOrthoSize(defaultZoom * zoomScale, durasi).SetEase(Ease.Linear);
            }
        }
        else if ((GameManager.instance.isBossStage && GameManager.instance.world == 3) ||
        (GameManager.instance.isBossStage && GameManager.instance.world == 4))
        {
        }
        else
        {
            if (camZoomChar && targetZoom != zoomScale && GameManager.instance.isBossStage == false)
            {
                targetZoom = zoomScale;
                myCam.DOKill();
                myCam.DOOrthoSize(defaultZoom * zoomScale, durasi).SetEase(Ease.Linear);
            }
        }
    }

    public void ZoomTransitionScene(float zoomScale, float durasi)
    {
        // Unlike ZoomTransition, this ignores the scene, boss stage, camZoomChar and targetZoom,
        // and always restarts the tween.
        targetZoom = zoomScale;
        myCam.DOKill();
        myCam.DOOrthoSize(defaultZoom * zoomScale, durasi).SetEase(Ease.Linear);
    }

    public void CamShakePreset(bool mainShake, string presetName)
    {
        // Shake is skipped while "MainCamShake" is running or when the shake option is below -1. A
        // value of -1 plays the preset name with "L" appended.
        if (!durationAlarm.IsRunning("MainCamShake") && SaveDataGame.instance != null && SaveDataGame.instance.optionData.shake >= -1)
        {
            if(SaveDataGame.instance.optionData.shake == -1)
            {
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(presetName + "L");
            } else
            {
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake.Instance.Shake(presetName);
            }
        }
    }

}
