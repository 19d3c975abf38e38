using System;
using System.IO;
using UnityEngine;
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
