// The stand-in for Unity: Application, Debug, PlayerPrefs (kept in a file), Resources (read from the
// build output's Resources folder), Time and the Input device that the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get; internal set; }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name)
		{
			if (Engine.levels.IndexOf(name) < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingLevel = name;
		}

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.levels.Count) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingLevel = Engine.levels[index];
		}

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// This is always true here; in Unity it is true only in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(Engine.playerPrefsPath))
					foreach (string line in File.ReadAllLines(Engine.playerPrefsPath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			// Each call rewrites the whole file at once, where Unity keeps the change in memory
			// until PlayerPrefs.Save or quit.
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in values) lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
			File.WriteAllLines(Engine.playerPrefsPath, lines);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static void Forget() { loaded.Clear(); }

		// Resources/<path>.<ext> beside the build output; the extension gives the type. Null where there is none.
		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			// A .png gives a blank texture of a fixed size here, not the image's pixels as Unity
			// loads them.
			if (File.Exists(file + ".png")) asset = Blank(name);
			else if (File.Exists(file + ".mat")) asset = new Material(new Shader { name = "Blank" }) { name = name, mainTexture = Blank(name) };
			else if (File.Exists(file + ".wav")) asset = new AudioClip { name = name };
			else if (File.Exists(file + ".shader")) asset = new Shader { name = name };
			else if (File.Exists(file + ".prefab")) asset = new GameObject(name, File.ReadAllText(file + ".prefab"));
			if (asset != null) loaded[path] = asset;
			return asset;
		}

		static Texture2D Blank(string name) { return new Texture2D(Texture.BlankSize, Texture.BlankSize) { name = name }; }
	}

	public static class Time
	{
		internal static float frameDelta;
		internal static bool inFixedStep;

		internal const float fixedDeltaTime = 0.02f;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; }
	}

	public struct Touch
	{
		public Vector2 deltaPosition { get; set; }
	}

	// The input device: the host sets virtual inputs (each both an axis and a button), the mouse and touches.
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static readonly bool[] mouseButtons = new bool[3];
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3];

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; }
		public static int touchCount { get { return touches.Length; } }

		/// <summary>
		/// Gives the raw value the host set, with no smoothing, and 0 for a name never set, where
		/// Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }

		// At the start of each frame: what changed since the last one.
		internal static void NextFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyValuePair<string, float> a in axes)
			{
				if (a.Value != 0 && held.Add(a.Key)) down.Add(a.Key);
				if (a.Value == 0 && held.Remove(a.Key)) up.Add(a.Key);
			}
			for (int i = 0; i < 3; i++)
			{
				mouseDown[i] = mouseButtons[i] && !mouseHeld[i];
				mouseHeld[i] = mouseButtons[i];
			}
		}

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			down.Clear();
			up.Clear();
			Array.Clear(mouseButtons, 0, 3);
			Array.Clear(mouseHeld, 0, 3);
			Array.Clear(mouseDown, 0, 3);
			mousePosition = Vector3.zero;
			touches = new Touch[0];
			multiTouchEnabled = false;
		}
	}
}
