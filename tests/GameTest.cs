using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine is one static whole: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a new process would: a fresh engine, the scripts' statics at their first
// values, its own save file, and a level's main camera. The layouts come from the player's Scenes,
// as the levels put them in.
public abstract class GameTest : IDisposable
{
	// The scripts' statics as a new process has them, read before any test runs the game.
	static readonly List<KeyValuePair<FieldInfo, object>> firstValues = FirstValues();

	/// <summary>
	/// Records every static field that is neither const nor readonly, with the value its
	/// initialiser gives it.
	/// </summary>
	static List<KeyValuePair<FieldInfo, object>> FirstValues()
	{
		var values = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type type in typeof(IOSingleton).Assembly.GetTypes())
		{
			// An open generic type cannot have its static constructor run, so it is passed over.
			if (type.ContainsGenericParameters) continue;
			// Running the static constructor here means a type no test has touched yet is still
			// recorded at its first value.
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly) values.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
		}
		return values;
	}

	protected readonly string prefsFile = Path.GetTempFileName();

	protected GameTest()
	{
		Engine.playerPrefsPath = prefsFile;
		Engine.Reset();
		// Only the field is put back: an object that a first value refers to keeps whatever
		// earlier tests did to it.
		foreach (KeyValuePair<FieldInfo, object> first in firstValues) first.Key.SetValue(null, first.Value);
		Scenes.MainCamera();
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
	}

	// The host's level list; returns the names it is asked to load, in order.
	protected static List<string> Levels(params string[] names)
	{
		var loaded = new List<string>();
		// Names keep their order, so a name's index is its place in this list.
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

	// A body with a sprite view and its logic, as a level puts an enemy in.
	protected static GameObject Enemy<TView, TLogic>(string name, Vector3 at) where TView : Component where TLogic : Component
	{
		GameObject root = Scenes.Character(name, at);
		Scenes.View<TView>(root);
		root.AddComponent<TLogic>();
		return root;
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.0001f)
	{
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);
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
