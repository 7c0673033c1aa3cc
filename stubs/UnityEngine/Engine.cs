// The stand-in for Unity: the host's side (not Unity's own API). The player program and the tests
// run frames through it, set the input device and the level list, and reset it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static string pendingLevel;
		internal static bool quitRequested;
		internal static double time;
		static double fixedTime;

		// The build's level list, as Unity's build settings give it.
		public static readonly List<string> levels = new List<string>();

		// Told the name of each level the engine loads, to put that level's objects in.
		public static Action<string> levelLoaded;

		// Receives what Debug.Log and Debug.LogError print.
		public static Action<string> log;

		// The file that keeps PlayerPrefs.
		public static string playerPrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		public static bool hasQuit { get; private set; }

		public static IEnumerable<GameObject> Objects { get { return objects.FindAll(o => !o.destroyed); } }

		public static IList<GUIDrawing> drawn { get { return GUI.drawn.AsReadOnly(); } }

		internal static void Print(string message) { if (log != null) log(message); }

		public static void Reset()
		{
			foreach (GameObject o in objects)
			{
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			levels.Clear();
			levelLoaded = null;
			pendingLevel = null;
			quitRequested = hasQuit = false;
			time = fixedTime = 0;
			Application.loadedLevel = 0;
			Time.timeSinceLevelLoad = 0;
			Time.frameDelta = 0;
			Time.timeScale = 1;
			Screen.width = 1024;
			Screen.height = 768;
			Input.Reset();
			Physics.Reset();
			Shader.Reset();
			RenderSettings.Reset();
			AudioListener.pause = false;
			GUI.drawn.Clear();
			Resources.Forget();
			PlayerPrefs.Forget();
			// The generator is reseeded with 0 on each reset, so runs repeat; Unity seeds it
			// differently on each start.
			Random.generator = new System.Random(0);
		}

		static Engine() { Reset(); }

		// A virtual input (both an axis and a button): a value other than 0 holds it.
		public static void SetInput(string name, float value) { Input.axes[name] = value; }

		public static void SetMouse(Vector3 position, bool leftButton, bool rightButton = false)
		{
			Input.mousePosition = position;
			Input.mouseButtons[0] = leftButton;
			Input.mouseButtons[1] = rightButton;
		}

		public static void SetTouches(params Vector2[] deltaPositions)
		{
			Input.touches = Array.ConvertAll(deltaPositions, d => new Touch { deltaPosition = d });
		}

		// Puts a component on an object as a level does: the inspector's values first, then Awake.
		public static T Put<T>(GameObject obj, Action<T> inspector) where T : Component { return obj.AddComponent(inspector); }

		// Loads a level at once, as the engine does at start.
		public static void Begin(string level) { LoadNow(level); }

		public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }

		// Quits as the engine does: OnApplicationQuit reaches every object.
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			hasQuit = true;
		}

		public static void Run(float seconds, float framesPerSecond = 60)
		{
			int frames = (int)Math.Round(seconds * framesPerSecond);
			for (int i = 0; i < frames && !hasQuit; i++) Frame(1 / framesPerSecond);
		}

		// One frame: fixed steps as the time needs, Update, due Invokes, LateUpdate, OnGUI, then the
		// end of the frame (destroys, a level load, a quit).
		public static void Frame(float deltaTime)
		{
			Input.NextFrame();
			float d = deltaTime * Time.timeScale;
			Time.frameDelta = d;
			time += d;
			Time.timeSinceLevelLoad += d;
			fixedTime += d;
			// Runs every fixed step that the elapsed time owes, with no cap on catching up, where
			// Unity limits a frame's time by Time.maximumDeltaTime.
			while (fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					StartPending();
					Call("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixedStep = false; }
			}
			StartPending();
			Call("Update");
			foreach (Invocation i in invokes.FindAll(i => i.due <= time))
			{
				invokes.Remove(i);
				if (!i.target.destroyed) i.target.Send(i.method, null, false);
			}
			Call("LateUpdate");
			GUI.drawn.Clear();
			// OnGUI is called once a frame here; Unity calls it at least twice a frame, for layout
			// and for repaint, and again for each input event.
			Call("OnGUI");
			EndOfFrame();
		}

		static void StartPending()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started || !b.Runs) continue;
				b.started = true;
				b.Send("Start", null, false);
			}
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.Runs) b.Send(message, null, false);
		}

		static void Broadcast(string message, object value)
		{
			foreach (GameObject o in objects.ToArray())
				if (!o.destroyed) o.Deliver(message, value, true);
		}

		static void EndOfFrame()
		{
			DestroyQueued();
			if (pendingLevel != null) LoadNow(pendingLevel);
			if (quitRequested)
			{
				quitRequested = false;
				Quit();
			}
		}

		static void DestroyQueued()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject) DestroyTree((GameObject)o);
				else if (o is Component) DestroyComponent((Component)o);
				else o.destroyed = true;
			}
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void DestroyTree(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			root.transform.Collect(tree);
			foreach (GameObject o in tree)
				foreach (Component c in o.components.ToArray()) Disable(c);
			foreach (GameObject o in tree)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c is MonoBehaviour) ((MonoBehaviour)c).Send("OnDestroy", null, false);
					c.destroyed = true;
				}
				o.destroyed = true;
			}
			Transform parent = root.transform.parent;
			if (parent != null) parent.children.Remove(root.transform);
		}

		static void DestroyComponent(Component c)
		{
			Disable(c);
			if (c is MonoBehaviour) ((MonoBehaviour)c).Send("OnDestroy", null, false);
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void Disable(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.Runs) b.Send("OnDisable", null, false);
		}

		static void LoadNow(string level)
		{
			pendingLevel = null;
			foreach (GameObject o in objects.ToArray())
				if (!o.destroyed && o.transform.parent == null && !o.keepOnLoad) destroyQueue.Add(o);
			DestroyQueued();
			Application.loadedLevel = levels.IndexOf(level);
			Time.timeSinceLevelLoad = 0;
			GameObject[] survivors = objects.ToArray();
			if (levelLoaded != null) levelLoaded(level);
			foreach (GameObject o in survivors)
				if (!o.destroyed && o.activeInHierarchy) o.Deliver("OnLevelWasLoaded", Application.loadedLevel, true);
			// The load is the frame's end: what the level's objects destroy as they wake goes with it.
			DestroyQueued();
		}
	}

	// A .prefab file, in its plainest form: one line per object, root first,
	// "Path: Component Component ... Type.member=value", children as "Root/Child".
	internal static class Prefab
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>
		/// Reads its own line format, not the YAML that Unity's editor writes for prefabs, and sets
		/// members by reflection, looking each one up by name.
		/// </summary>
		internal static GameObject Build(string name, string text, List<Component> made)
		{
			Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
			GameObject root = null;
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				int colon = line.IndexOf(':');
				if (line.Length == 0 || colon < 0) continue;
				string path = line.Substring(0, colon).Trim();
				int slash = path.LastIndexOf('/');
				GameObject o = new GameObject(root == null ? name + "(Clone)" : path.Substring(slash + 1));
				if (root == null) root = o;
				else o.transform.parent = byPath[path.Substring(0, slash)].transform;
				byPath[path] = o;
				foreach (string token in line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = token.IndexOf('=');
					if (eq < 0)
					{
						Component c = (Component)Activator.CreateInstance(Find(token), true);
						o.Attach(c);
						made.Add(c);
						continue;
					}
					string member = token.Substring(0, eq);
					int dot = member.LastIndexOf('.');
					Component target = o.components.Find(c => c.GetType().Name == member.Substring(0, dot));
					Set(target, member.Substring(dot + 1), token.Substring(eq + 1));
				}
			}
			return root;
		}

		static Type Find(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type c in a.GetTypes())
					if (c.Name == name && typeof(Component).IsAssignableFrom(c)) t = c;
			if (t == null) throw new InvalidOperationException("No component named " + name);
			return types[name] = t;
		}

		static void Set(Component target, string member, string value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = target.GetType().GetField(member, flags);
			PropertyInfo p = f == null ? target.GetType().GetProperty(member, flags) : null;
			Type type = f != null ? f.FieldType : p.PropertyType;
			object v;
			if (typeof(Object).IsAssignableFrom(type)) v = Resources.Load(value);
			else v = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (f != null) f.SetValue(target, v);
			else p.SetValue(target, v);
		}
	}
}
