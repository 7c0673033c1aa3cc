using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static whole: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a new process would: a fresh engine, the scripts' statics at their first
// values, its own save file, and a level's main camera. The layouts come from the player's Scenes,
// as the levels put them in.
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.GetTempFileName();

	protected GameTest()
	{
		Engine.playerPrefsPath = prefsFile;
		Engine.Reset();
		foreach (Type type in typeof(IOSingleton).Assembly.GetTypes())
			if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
		Scenes.MainCamera();
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
	}

	// The host's level list; returns the names it is asked to load, in order.
	protected static System.Collections.Generic.List<string> Levels(params string[] names)
	{
		var loaded = new System.Collections.Generic.List<string>();
		Engine.levels.AddRange(names);
		Engine.levelLoaded = name => { loaded.Add(name); Scenes.MainCamera(); };
		return loaded;
	}

	// An object that publishes itself as the ally, as Io's actions do.
	protected static GameObject Ally(Vector3 position)
	{
		GameObject io = new GameObject("Io");
		io.transform.position = position;
		io.AddComponent<AllyEmitter>();
		return io;
	}

	protected static int Count(string name)
	{
		return Engine.Objects.Count(o => o.name == name);
	}

	protected static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(o => o.name == name);
	}
}
