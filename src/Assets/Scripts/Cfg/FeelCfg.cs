/*
 * Loads camera zoom levels and zoom speeds from Config/Feel into a singleton that survives scene
 * loads. It then derives two more zoom levels from the loaded ones and keeps a copy of each level
 * as it was first set.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

public class FeelCfg : MonoBehaviour
{
	public static FeelCfg instance;
	public iniParser cfg;
	public float zoomLvlIdle;
	public float speedZoomIdle;
	public float zoomLvlJump;
	public float speedZoomJump;
	public float zoomLvlHellbreak1;
	public float zoomLvlHellbreak2;
	public float speedZoomAttackHit;

	public float initZoomLvlIdle;
	public float initZoomLvlJump;
	public float initZoomLvlAttackHit;
	public float initZoomLvlHellbreak1;
	public float initZoomLvlHellbreak2;
	public float zoomLvlAttackHit;

	void Awake()
	{
		if (instance == null) {
			instance = this;
			cfg = new iniParser ();
			cfg.load ("Config/Feel");
			zoomLvlIdle = float.Parse (cfg.Get ("zoomLvlIdle"), CultureInfo.InvariantCulture);
			speedZoomIdle = float.Parse (cfg.Get ("speedZoomIdle"), CultureInfo.InvariantCulture);
			zoomLvlJump = float.Parse (cfg.Get ("zoomLvlJump"), CultureInfo.InvariantCulture);
			speedZoomJump = float.Parse (cfg.Get ("speedZoomJump"), CultureInfo.InvariantCulture);
			zoomLvlAttackHit = float.Parse (cfg.Get ("zoomLvlAttackHit"), CultureInfo.InvariantCulture);
			speedZoomAttackHit = float.Parse (cfg.Get ("speedZoomAttackHit"), CultureInfo.InvariantCulture);

			// These two are computed, not read: a zoomLvlIdle of 5 gives 4.8, and a zoomLvlJump of
			// 5.5 gives 5.35.
			zoomLvlHellbreak1 = zoomLvlIdle - 0.2f;
			zoomLvlHellbreak2 = zoomLvlJump - 0.15f;

			// The copies must come after the derivation above so the two init hellbreak values
			// hold the derived numbers. Nothing in this class writes them again.
			initZoomLvlIdle = zoomLvlIdle;
			initZoomLvlJump = zoomLvlJump;
			initZoomLvlAttackHit = zoomLvlAttackHit;
			initZoomLvlHellbreak1 = zoomLvlHellbreak1;
			initZoomLvlHellbreak2 = zoomLvlHellbreak2;

			cfg.ClearAll ();
			cfg = null;
		} else if (instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}
}
