// Base of the tests: a fresh engine, empty PlayerPrefs (in a file of the tests' own) and the example's scenes.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs-" + Environment.ProcessId + ".json"));
	}

	protected GameTest()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		Scenes.RegisterAll();
	}

	/// <summary>Fails the test when a script threw inside the frame loop (Unity would only log it).</summary>
	public virtual void Dispose()
	{
		var errors = EngineHost.Exceptions.ToArray();
		EngineHost.Reset();
		Assert.Empty(errors);
	}

	protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	protected static GameObject Named(string name) => GameObject.Find(name);
}
