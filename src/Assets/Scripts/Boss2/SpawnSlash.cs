/*
 * Drives a two-sided slash. Each spawn method shows its slash at a start transform and uses
 * DOTween to move it diagonally downward for one second, then hides it. Each spawn also shakes the
 * camera, plays a scythe sound and vibrates the gamepad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq.Expressions;
using Random = UnityEngine.Random;
using FMODUnity;
using DG.Tweening.Plugins.Core.PathCore;

public class SpawnSlash : MonoBehaviour
{
    public GameObject leftSlash;
    public GameObject rightSlash;
    public Transform initPosLeft;
    public Transform initPosRight;
    void Start()
    {

    }
    public void SpawningLeft()
    {
        leftSlash.SetActive(true);
        // Resetting to the start point makes every run begin from the same place, even after an
        // earlier tween.
        leftSlash.transform.position = initPosLeft.position;
        // The target is 2 left and 2 down, so a start of (5, 3) gives (3, 1). The Vector2 converts
        // with z set to 0.
        Vector3 position = new Vector2(initPosLeft.position.x - 2, initPosLeft.position.y - 2);
        leftSlash.transform.DOMove(position, 1).OnComplete(() =>
        {
            FinishSlashLeft();
        });
		MainCamera.instance.CamShakePreset(false, "HitShake");
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("attackSchyte"));
		InputGameManager.instance.VibrateGamepad(0.3f, 0.6f);
	}
    public void SpawningRight()
    {
        rightSlash.SetActive(true);
        rightSlash.transform.position = initPosRight.position;
        // Mirrors the left slash to the right, so a start of (5, 3) gives (7, 1).
        Vector3 position = new Vector2(initPosRight.position.x + 2, initPosRight.position.y - 2);
        rightSlash.transform.DOMove(position, 1).OnComplete(() =>
        {
            FinishSlashRight();
        });
		MainCamera.instance.CamShakePreset(false, "HitShake");
		SoundManagerScript.instance.PlaySFX(SoundManagerScript.instance.Load("attackSchyte"));
		InputGameManager.instance.VibrateGamepad(0.3f, 0.6f);
	}
    public void FinishSlashLeft()
    {
        leftSlash.SetActive(false);
    }
    public void FinishSlashRight()
    {
        rightSlash.SetActive(false);
    }
    void Update()
    {

    }
}
