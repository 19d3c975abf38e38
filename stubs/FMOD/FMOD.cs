// Stand-in for FMOD Studio's C# API (namespaces FMOD and FMOD.Studio): nothing sounds; an EventInstance is a handle to
// a record of its path, volume, parameters, 3D attributes and playback state, which tests can read.
using System.Collections.Generic;

namespace FMOD
{
	public enum RESULT
	{
		OK,
		ERR_INVALID_HANDLE,
		ERR_INVALID_PARAM,
		ERR_EVENT_NOTFOUND
	}

	public struct VECTOR
	{
		public float x, y, z;
	}

	public struct ATTRIBUTES_3D
	{
		public VECTOR position;
		public VECTOR velocity;
		public VECTOR forward;
		public VECTOR up;
	}
}

namespace FMOD.Studio
{
	public enum STOP_MODE
	{
		ALLOW_FADEOUT,
		IMMEDIATE
	}

	public enum PLAYBACK_STATE
	{
		PLAYING,
		SUSTAINING,
		STOPPED,
		STARTING,
		STOPPING
	}

	// Stand-in record behind an EventInstance handle.
	public class EventInstanceState
	{
		public string path;
		public float volume = 1f;
		public bool paused;
		public bool released;
		public PLAYBACK_STATE playbackState = PLAYBACK_STATE.STOPPED;
		public int startCount;
		public STOP_MODE lastStopMode;
		public FMOD.ATTRIBUTES_3D attributes;
		public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
	}

	public struct EventInstance
	{
		internal EventInstanceState state;

		internal EventInstance(EventInstanceState state) { this.state = state; }

		// Stand-in: the record this handle points to (null for a default handle).
		public EventInstanceState State => state;

		public bool isValid() => state != null && !state.released;

		RESULT Check() => isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;

		public RESULT start()
		{
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			state.playbackState = PLAYBACK_STATE.PLAYING;
			state.startCount++;
			return RESULT.OK;
		}

		public RESULT stop(STOP_MODE mode)
		{
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			state.playbackState = PLAYBACK_STATE.STOPPED;
			state.lastStopMode = mode;
			return RESULT.OK;
		}

		public RESULT release()
		{
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			state.released = true;
			return RESULT.OK;
		}

		public RESULT getPlaybackState(out PLAYBACK_STATE playbackState)
		{
			playbackState = isValid() ? state.playbackState : PLAYBACK_STATE.STOPPED;
			return Check();
		}

		public RESULT setVolume(float volume)
		{
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			state.volume = volume;
			return RESULT.OK;
		}

		public RESULT getVolume(out float volume)
		{
			volume = isValid() ? state.volume : 0f;
			return Check();
		}

		public RESULT setPaused(bool paused)
		{
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			state.paused = paused;
			return RESULT.OK;
		}

		public RESULT getPaused(out bool paused)
		{
			paused = isValid() && state.paused;
			return Check();
		}

		public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
		{
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			state.parameters[name] = value;
			return RESULT.OK;
		}

		public RESULT getParameterByName(string name, out float value)
		{
			value = 0f;
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			return state.parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_EVENT_NOTFOUND;
		}

		public RESULT set3DAttributes(FMOD.ATTRIBUTES_3D attributes)
		{
			if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
			state.attributes = attributes;
			return RESULT.OK;
		}

		public RESULT get3DAttributes(out FMOD.ATTRIBUTES_3D attributes)
		{
			attributes = isValid() ? state.attributes : default;
			return Check();
		}
	}
}
