// The stand-in for Unity: GameObject, Component, Behaviour and MonoBehaviour, with the lifecycle
// (Awake, OnEnable, OnDisable, Start) and messages sent by name to private methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		internal string prefabText;
		bool activeSelf = true;

		public int layer { get; set; }
		public string tag { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		// A prefab: a template read from a .prefab file, outside the scene until instantiated.
		internal GameObject(string name, string prefabText)
		{
			this.name = name;
			this.prefabText = prefabText;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value, false); }
		}

		public void SetActiveRecursively(bool state) { SetActive(state, true); }

		void SetActive(bool state, bool recursive)
		{
			List<GameObject> tree = new List<GameObject>();
			transform.Collect(tree);
			List<bool> before = tree.ConvertAll(o => o.activeInHierarchy);
			activeSelf = state;
			if (recursive) foreach (GameObject o in tree) o.activeSelf = state;
			for (int i = 0; i < tree.Count; i++)
			{
				if (before[i] == tree[i].activeInHierarchy) continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled) b.Send(before[i] ? "OnDisable" : "OnEnable", null, false);
				}
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)c).ToArray();
		}

		public T AddComponent<T>() where T : Component { return AddComponent<T>(null); }

		// With the values an inspector gives it set before Awake, as a scene loads them.
		internal T AddComponent<T>(Action<T> inspector) where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			if (inspector != null) inspector(c);
			c.Awaken();
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> tree = new List<GameObject>();
			transform.Collect(tree);
			bool received = false;
			foreach (GameObject o in tree)
				if (o.activeInHierarchy) received |= o.Deliver(methodName, parameter, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver(string methodName, object value, bool withValue)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) received |= b.Send(methodName, value, withValue);
			}
			return received;
		}

		// Instantiate: a live copy of a prefab or of a GameObject (with its children), then Awake on it.
		internal GameObject Copy()
		{
			List<Component> made = new List<Component>();
			GameObject copy = prefabText != null ? Prefab.Build(name, prefabText, made) : CopyTree(null, made);
			foreach (Component c in made) c.Awaken();
			return copy;
		}

		GameObject CopyTree(Transform parent, List<Component> made)
		{
			GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""));
			copy.layer = layer;
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.CopyLocal(transform);
			if (parent == null) { copy.transform.position = transform.position; copy.transform.rotation = transform.rotation; }
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				c.CopyFieldsTo(d);
				copy.Attach(d);
				made.Add(d);
			}
			foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform, made);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			gameObject.BroadcastMessage(methodName, null, options);
		}

		internal virtual void Awaken() { }

		// The values an inspector would copy: public fields and serialised state of the engine's own parts.
		internal virtual void CopyFieldsTo(Component target)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || t.Assembly == typeof(Component).Assembly) f.SetValue(target, f.GetValue(this));
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		internal bool awake;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (awake && !destroyed && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable", null, false);
			}
		}

		internal override void Awaken()
		{
			awake = true;
			// Awake is sent at once even when the object is inactive; Unity holds Awake back until
			// the object is first active.
			Send("Awake", null, false);
			if (mEnabled && !destroyed && gameObject.activeInHierarchy) Send("OnEnable", null, false);
		}

		internal bool Runs { get { return mEnabled && !destroyed && gameObject.activeInHierarchy; } }

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// The method of that name with none or one parameter, private ones and the base classes' included.
		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> known;
			if (!methods.TryGetValue(type, out known)) methods[type] = known = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (known.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
			return known[name] = m;
		}

		// Calls the method of that name, with none or one argument; false where there is none.
		internal bool Send(string name, object value, bool withValue)
		{
			MethodInfo m = Find(GetType(), name);
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			object[] args = p.Length == 0 ? null : new object[] { withValue ? Convert(value, p[0].ParameterType) : null };
			try
			{
				m.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				// An exception from a script goes up to the caller, so during a frame it ends that
				// frame's remaining calls, unlike Unity, which logs it and goes on with the other
				// scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time });
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(i => i.target == this);
		}
	}
}
