// Stand-in for Steamworks.NET's SteamManager sample script (global namespace): a persistent MonoBehaviour that starts
// the (local) Steam client in Awake and runs its callbacks every Update; touching SteamManager.Initialized creates it.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	protected static SteamManager s_instance;
	protected bool m_bInitialized;

	protected static SteamManager Instance
	{
		get
		{
			if (s_instance == null) return new GameObject("SteamManager").AddComponent<SteamManager>();
			return s_instance;
		}
	}

	public static bool Initialized => Instance.m_bInitialized;

	protected virtual void Awake()
	{
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		m_bInitialized = SteamAPI.Init();
		if (!m_bInitialized) Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed.");
	}

	protected virtual void OnEnable()
	{
		if (s_instance == null) s_instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (s_instance != this) return;
		s_instance = null;
		if (!m_bInitialized) return;
		SteamAPI.Shutdown();
	}

	protected virtual void Update()
	{
		if (!m_bInitialized) return;
		SteamAPI.RunCallbacks();
	}
}
