using InControl;
using UnityEngine;

public class InputGameManager : MonoBehaviour
{
	public static InputGameManager instance;

	public InputPlayerManager.InputPlayerActions action;

	public string deviceType = "Keyboard";

	//current rumble sent to the active device
	public float vibration;
	public bool isVibrating;
	public float vibrateTime;
	public float vibrateDuration;
	public float vibrateIntensity;
	public float vibrateDelay;
	public float vibrateFadeIn;
	public float vibrateFadeOut;

	BindingSourceType lastInputType = BindingSourceType.None;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		action = InputPlayerManager.InputPlayerActions.CreateWithDefaultBindings();
	}

	void Update()
	{
		if (isVibrating)
		{
			vibrateTime += Time.unscaledDeltaTime;
			float t = vibrateTime - vibrateDelay;
			float power = 0f;
			if (t >= vibrateDuration)
			{
				StopVibrate();
				return;
			}
			if (t >= 0f)
			{
				power = vibrateIntensity;
				if (vibrateFadeIn > 0f && t < vibrateFadeIn)
				{
					power *= t / vibrateFadeIn;
				}
				if (vibrateFadeOut > 0f && vibrateDuration - t < vibrateFadeOut)
				{
					power *= (vibrateDuration - t) / vibrateFadeOut;
				}
			}
			SetVibration(power);
		}
	}

	//deviceType follows the last device used (after this frame's input is read)
	void LateUpdate()
	{
		if (action != null && action.LastInputType != lastInputType)
		{
			lastInputType = action.LastInputType;
			if (lastInputType == BindingSourceType.DeviceBindingSource)
			{
				deviceType = "Gamepad";
			}
			else if (lastInputType == BindingSourceType.KeyBindingSource || lastInputType == BindingSourceType.MouseBindingSource)
			{
				deviceType = "Keyboard";
			}
		}
	}

	public void VibrateGamepad(float duration, float intensity = 0.5f, float delay = 0f, float fadeIn = 0f, float fadeOut = 0f)
	{
		if (SaveDataGame.instance.optionData.vibrationDisable)
		{
			StopVibrate();
			return;
		}
		isVibrating = true;
		vibrateTime = 0f;
		vibrateDuration = duration;
		vibrateIntensity = Mathf.Clamp01(intensity);
		vibrateDelay = delay;
		vibrateFadeIn = fadeIn;
		vibrateFadeOut = fadeOut;
		if (delay <= 0f)
		{
			SetVibration(fadeIn > 0f ? 0f : vibrateIntensity);
		}
	}

	public void StopVibrate()
	{
		isVibrating = false;
		vibrateTime = 0f;
		SetVibration(0f);
	}

	void SetVibration(float power)
	{
		if (power == vibration)
		{
			return;
		}
		vibration = power;
		InputManager.ActiveDevice.Vibrate(power);
	}
}
