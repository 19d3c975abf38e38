// Stand-in for Steamworks.NET's CallResult<T> and Callback<T>: results are queued by the API calls and delivered
// when SteamAPI.RunCallbacks() is called (SteamManager's Update does it each frame).
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed class CallResult<T> : IDisposable, ICallResultDispatch where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate m_Func;
		SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public SteamAPICall_t Handle => m_hAPICall;

		public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
			SteamClientState.callResults.Add(this);
		}

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) m_Func = func;
			m_hAPICall = hAPICall;
		}

		public bool IsActive() => m_hAPICall != SteamAPICall_t.Invalid;

		public void Cancel() => m_hAPICall = SteamAPICall_t.Invalid;

		public void Dispose()
		{
			Cancel();
			SteamClientState.callResults.Remove(this);
		}

		bool ICallResultDispatch.TryDeliver(SteamAPICall_t call, object result)
		{
			if (m_hAPICall == SteamAPICall_t.Invalid || m_hAPICall != call || !(result is T value)) return false;
			m_hAPICall = SteamAPICall_t.Invalid;
			m_Func?.Invoke(value, false);
			return true;
		}
	}

	public sealed class Callback<T> : IDisposable, ICallbackDispatch where T : struct
	{
		public delegate void DispatchDelegate(T param);

		DispatchDelegate m_Func;

		public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);
		public static Callback<T> CreateGameServer(DispatchDelegate func) => new Callback<T>(func);

		public Callback(DispatchDelegate func, bool bGameServer = false)
		{
			Register(func);
		}

		public void Register(DispatchDelegate func)
		{
			m_Func = func;
			if (!SteamClientState.callbacks.Contains(this)) SteamClientState.callbacks.Add(this);
		}

		public void Unregister() => SteamClientState.callbacks.Remove(this);

		public void Dispose() => Unregister();

		void ICallbackDispatch.Deliver(object result)
		{
			if (result is T value) m_Func?.Invoke(value);
		}
	}

	internal interface ICallResultDispatch { bool TryDeliver(SteamAPICall_t call, object result); }
	internal interface ICallbackDispatch { void Deliver(object result); }

	// In-memory state of the local Steam client (one user, the session's stats, achievements and leaderboards).
	internal static class SteamClientState
	{
		internal static readonly List<ICallResultDispatch> callResults = new List<ICallResultDispatch>();
		internal static readonly List<ICallbackDispatch> callbacks = new List<ICallbackDispatch>();
		internal static readonly List<KeyValuePair<SteamAPICall_t, object>> pendingResults = new List<KeyValuePair<SteamAPICall_t, object>>();
		internal static readonly List<object> pendingCallbacks = new List<object>();
		static ulong nextCall = 1;

		internal static bool initialized;

		internal static SteamAPICall_t Post(object result)
		{
			var call = new SteamAPICall_t(nextCall++);
			pendingResults.Add(new KeyValuePair<SteamAPICall_t, object>(call, result));
			return call;
		}

		internal static void Broadcast(object result) => pendingCallbacks.Add(result);

		internal static void Run()
		{
			var cbs = pendingCallbacks.ToArray();
			pendingCallbacks.Clear();
			foreach (var r in cbs)
				foreach (var cb in callbacks.ToArray())
					cb.Deliver(r);

			var results = pendingResults.ToArray();
			foreach (var kv in results)
			{
				foreach (var cr in callResults.ToArray())
				{
					if (cr.TryDeliver(kv.Key, kv.Value))
					{
						pendingResults.Remove(kv);
						break;
					}
				}
			}
		}

		internal static void Reset()
		{
			callResults.Clear();
			callbacks.Clear();
			pendingResults.Clear();
			pendingCallbacks.Clear();
			initialized = false;
			SteamLocalClient.ResetData();
		}
	}
}
