// Stand-in for FMOD's Unity integration (FMODUnity.RuntimeManager, RuntimeUtils): records the one-shots played and the
// instances created (public static lists) instead of making sound.
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
	public struct OneShotRecord
	{
		public string path;
		public float volume;
		public Vector3 position;
		public int frame;
	}

	public static class RuntimeManager
	{
		public static readonly List<OneShotRecord> playedOneShots = new List<OneShotRecord>();
		public static readonly List<EventInstance> instances = new List<EventInstance>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register()
		{
			EngineHooks.reset += () => { playedOneShots.Clear(); instances.Clear(); };
		}

		public static void PlayOneShot(string path, Vector3 position = default(Vector3)) => PlayOneShot(path, 1f, position);

		public static void PlayOneShot(string path, float volume, Vector3 position = default(Vector3))
		{
			playedOneShots.Add(new OneShotRecord { path = path, volume = volume, position = position, frame = Time.frameCount });
		}

		public static EventInstance CreateInstance(string path)
		{
			var instance = new EventInstance(new EventInstanceState { path = path });
			instances.Add(instance);
			return instance;
		}
	}

	public static class RuntimeUtils
	{
		public static FMOD.VECTOR ToFMODVector(this Vector3 vec) => new FMOD.VECTOR { x = vec.x, y = vec.y, z = vec.z };

		public static FMOD.ATTRIBUTES_3D To3DAttributes(this Vector3 pos)
		{
			return new FMOD.ATTRIBUTES_3D
			{
				position = pos.ToFMODVector(),
				forward = new FMOD.VECTOR { z = 1f },
				up = new FMOD.VECTOR { y = 1f }
			};
		}

		public static FMOD.ATTRIBUTES_3D To3DAttributes(this Transform transform) => To3DAttributes(transform.position);

		public static FMOD.ATTRIBUTES_3D To3DAttributes(this GameObject go) => To3DAttributes(go.transform);
	}
}
