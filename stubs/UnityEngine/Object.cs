// The stand-in for Unity: UnityEngine.Object, the base of every engine object.
using System;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;

		public string name { get; set; }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return id; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.destroyQueue.Add(obj);
		}

		/// <summary>
		/// Only a GameObject can be copied here. Unity's Instantiate also copies a component
		/// together with its object, and other engine objects.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null) throw new ArgumentException("Instantiate: only a GameObject can be copied here");
			return go.Copy();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object && this == (Object)other; }

		public override int GetHashCode() { return id; }
	}
}
