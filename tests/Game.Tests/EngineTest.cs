using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a clean engine stand-in and a save folder of the test's own.
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		EngineHost.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	// A key pressed for one frame and released on the next, as a player taps it.
	protected static void Tap(KeyCode key)
	{
		EngineHost.Press(key);
		EngineHost.Step(1);
		EngineHost.Release(key);
		EngineHost.Step(1);
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}
}

// A script's scene references as the editor wires them: each unset GameObject, Transform or engine component field gets
// an object of its own under the script, carrying what a UI object carries (text with its Localize, image, animator,
// toggle, sprite) and the field's own component; the GameObject lists and arrays named get the count given, hidden.
// hidden: the GameObject fields start hidden too.
static class SceneParts
{
	static readonly Type[] ui = { typeof(Text), typeof(I2.Loc.Localize), typeof(Image), typeof(Animator), typeof(Toggle), typeof(SpriteRenderer) };

	public static GameObject Ui(string name, Component owner = null, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		foreach (Type t in ui) go.AddComponent(t);
		if (owner != null) go.transform.SetParent(owner.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Fill<T>(T c, params (string field, int count)[] lists) where T : Component => Fill(c, false, lists);

	public static T Fill<T>(T c, bool hidden, params (string field, int count)[] lists) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (t == typeof(List<GameObject>) || t == typeof(GameObject[]))
			{
				foreach (var (field, count) in lists)
				{
					if (field != f.Name) continue;
					List<GameObject> list = new List<GameObject>();
					for (int i = 0; i < count; i++) list.Add(Ui(f.Name + i, c, false));
					f.SetValue(c, t.IsArray ? list.ToArray() : list);
				}
				continue;
			}
			if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
			if (t == typeof(GameObject)) f.SetValue(c, Ui(f.Name, c, !hidden));
			else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(c, Ui(f.Name, c).transform);
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "I2.Loc"))
			{
				GameObject go = Ui(f.Name, c);
				f.SetValue(c, go.GetComponent(t) ?? go.AddComponent(t));
			}
		}
		return c;
	}
}
