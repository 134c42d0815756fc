// Test helpers: each test starts from an empty scene, a fresh clock and its own persistent folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
	protected readonly string Persistent;

	protected EngineTest()
	{
		Debug.ToConsole = false;
		Persistent = Path.Combine(Path.GetTempPath(), "unity-test-" + Guid.NewGuid().ToString("N"));
		Settings.PersistentDataPath = Persistent;
		Engine.Reset();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(Persistent, true); } catch (IOException) { }
	}

	protected static bool Logged(string part) { lock (Debug.History) return Debug.History.Exists(l => l.Contains(part)); }
}
