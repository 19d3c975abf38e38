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

	public void Dispose()
	{
		EngineHost.Reset();
	}
}
