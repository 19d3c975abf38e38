// Stand-in for SaveGameFree (BayatGames.SaveGameFree.SaveGame): serialises an object's public fields (and
// [SerializeField] ones; nested objects, arrays, lists, dictionaries) to JSON, one file per identifier under
// UnityEngine.Application.persistentDataPath, encoded (xor with EncodePassword, then base64) when Encode is set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using OPS.AntiCheat.Field;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
	public static class SaveGame
	{
		public static bool Encode { get; set; }
		public static string EncodePassword { get; set; } = "h@e#ll$o%^";

		[ModuleInitializer]
		internal static void Register()
		{
			EngineHooks.reset += () => { Encode = false; EncodePassword = "h@e#ll$o%^"; };
		}

		static string SaveDir => Application.persistentDataPath;

		static string PathOf(string identifier)
		{
			if (string.IsNullOrEmpty(identifier)) throw new ArgumentNullException(nameof(identifier));
			return Path.Combine(SaveDir, identifier);
		}

		public static void Save<T>(string identifier, T obj) => Save(identifier, obj, Encode);

		public static void Save<T>(string identifier, T obj, bool encode)
		{
			string path = PathOf(identifier);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			var node = SaveSerializer.ToNode(obj, typeof(T), 0);
			string json = node == null ? "null" : node.ToJsonString();
			File.WriteAllText(path, encode ? EncodeText(json) : json);
		}

		public static T Load<T>(string identifier) => Load(identifier, default(T), Encode);

		public static T Load<T>(string identifier, T defaultValue) => Load(identifier, defaultValue, Encode);

		public static T Load<T>(string identifier, T defaultValue, bool encode)
		{
			string path = PathOf(identifier);
			if (!File.Exists(path)) return defaultValue;
			string text = File.ReadAllText(path);
			string json = encode ? DecodeText(text) : text;
			var node = JsonNode.Parse(json);
			return (T)SaveSerializer.FromNode(node, typeof(T), 0);
		}

		public static bool Exists(string identifier)
		{
			string path = PathOf(identifier);
			return File.Exists(path) || Directory.Exists(path);
		}

		public static void Delete(string identifier)
		{
			string path = PathOf(identifier);
			if (File.Exists(path)) File.Delete(path);
			else if (Directory.Exists(path)) Directory.Delete(path, true);
		}

		public static void Clear()
		{
			var dir = new DirectoryInfo(SaveDir);
			if (!dir.Exists) return;
			foreach (var f in dir.GetFiles()) f.Delete();
			foreach (var d in dir.GetDirectories()) d.Delete(true);
		}

		public static void DeleteAll() => Clear();

		static string EncodeText(string text)
		{
			var bytes = Encoding.UTF8.GetBytes(text);
			var key = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(EncodePassword) ? "\0" : EncodePassword);
			for (int i = 0; i < bytes.Length; i++) bytes[i] ^= key[i % key.Length];
			return Convert.ToBase64String(bytes);
		}

		static string DecodeText(string text)
		{
			byte[] bytes;
			try { bytes = Convert.FromBase64String(text.Trim()); }
			catch (FormatException) { return text; }
			var key = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(EncodePassword) ? "\0" : EncodePassword);
			for (int i = 0; i < bytes.Length; i++) bytes[i] ^= key[i % key.Length];
			return Encoding.UTF8.GetString(bytes);
		}
	}

	// Reflection-based JSON mapping of Unity-style serialisable data.
	internal static class SaveSerializer
	{
		const int MaxDepth = 64;

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (var type = t; type != null && type != typeof(object) && type != typeof(ValueType); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (!f.IsPublic && !f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField")) continue;
					yield return f;
				}
			}
		}

		internal static JsonNode ToNode(object value, Type declared, int depth)
		{
			if (depth > MaxDepth) throw new InvalidOperationException("SaveGame: object graph too deep (cycle?)");
			if (value == null) return null;
			var t = value.GetType();
			if (value is ProtectedInt32 p) return JsonValue.Create((int)p);
			if (value is string s) return JsonValue.Create(s);
			if (value is bool b) return JsonValue.Create(b);
			if (value is char c) return JsonValue.Create(c.ToString());
			if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
			if (value is float || value is double) return JsonValue.Create(Convert.ToDouble(value));
			if (t.IsPrimitive || value is decimal) return JsonValue.Create(Convert.ToDecimal(value));
			if (value is DateTime dt) return JsonValue.Create(dt.ToString("o"));
			if (value is IDictionary dict)
			{
				var o = new JsonObject();
				foreach (DictionaryEntry e in dict) o[Convert.ToString(e.Key, System.Globalization.CultureInfo.InvariantCulture)] = ToNode(e.Value, null, depth + 1);
				return o;
			}
			if (value is IEnumerable list)
			{
				var a = new JsonArray();
				foreach (var item in list) a.Add(ToNode(item, null, depth + 1));
				return a;
			}
			var obj = new JsonObject();
			foreach (var f in Fields(t)) obj[f.Name] = ToNode(f.GetValue(value), f.FieldType, depth + 1);
			return obj;
		}

		internal static object FromNode(JsonNode node, Type t, int depth)
		{
			if (depth > MaxDepth) throw new InvalidOperationException("SaveGame: data too deep");
			var nullable = Nullable.GetUnderlyingType(t);
			if (node == null) return t.IsValueType && nullable == null ? Activator.CreateInstance(t) : null;
			if (nullable != null) t = nullable;
			if (t == typeof(ProtectedInt32)) return (ProtectedInt32)node.GetValue<int>();
			if (t == typeof(string)) return node.GetValue<string>();
			if (t == typeof(bool)) return node.GetValue<bool>();
			if (t == typeof(char)) { var cs = node.GetValue<string>(); return cs.Length > 0 ? cs[0] : '\0'; }
			if (t.IsEnum) return Enum.ToObject(t, node.GetValue<long>());
			if (t == typeof(float)) return (float)node.GetValue<double>();
			if (t == typeof(double)) return node.GetValue<double>();
			if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(node.GetValue<decimal>(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (t == typeof(DateTime)) return DateTime.Parse(node.GetValue<string>(), null, System.Globalization.DateTimeStyles.RoundtripKind);
			if (t == typeof(object)) return node.ToJsonString();
			if (t.IsArray)
			{
				var arr = node.AsArray();
				var et = t.GetElementType();
				var result = Array.CreateInstance(et, arr.Count);
				for (int i = 0; i < arr.Count; i++) result.SetValue(FromNode(arr[i], et, depth + 1), i);
				return result;
			}
			if (typeof(IDictionary).IsAssignableFrom(t) && t.IsGenericType)
			{
				var args = t.GetGenericArguments();
				var d = (IDictionary)Activator.CreateInstance(t);
				foreach (var kv in node.AsObject())
				{
					object key = args[0].IsEnum ? Enum.Parse(args[0], kv.Key) : Convert.ChangeType(kv.Key, args[0], System.Globalization.CultureInfo.InvariantCulture);
					d[key] = FromNode(kv.Value, args[1], depth + 1);
				}
				return d;
			}
			if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
			{
				var et = t.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(t);
				foreach (var item in node.AsArray()) l.Add(FromNode(item, et, depth + 1));
				return l;
			}
			object obj = Create(t);
			var o = node.AsObject();
			foreach (var f in Fields(t))
			{
				if (o.TryGetPropertyValue(f.Name, out var fieldNode))
					f.SetValue(obj, FromNode(fieldNode, f.FieldType, depth + 1));
			}
			return obj;
		}

		// Like Unity's serialiser: field initialisers run, values absent from the file keep them.
		static object Create(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) return ctor.Invoke(null);
			foreach (var c in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var ps = c.GetParameters();
				if (ps.All(p => p.HasDefaultValue))
					return c.Invoke(ps.Select(p => p.DefaultValue).ToArray());
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
