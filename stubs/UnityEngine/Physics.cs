// The stand-in for Unity: rigidbodies, colliders and a plain physics step (gravity unless useGravity is
// false, forces, drag, constraints, contacts by overlapping bounds, floors that hold bodies up with Unity's
// default dynamic friction against what presses them in). No bounce, rotation or friction between two bodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezePosition = FreezePositionX | FreezePositionY | FreezePositionZ
	}

	public sealed class Rigidbody : Component
	{
		Vector3 acceleration;

		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float mass { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Rigidbody() { mass = 1; useGravity = true; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void MovePosition(Vector3 position) { transform.position = position; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
			case ForceMode.Force: acceleration += force / mass; break;
			case ForceMode.Acceleration: acceleration += force; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			default: velocity += force; break;
			}
		}

		internal void Step(float dt)
		{
			Vector3 v = velocity;
			if (!isKinematic) v = (v + ((useGravity ? Physics.gravity : Vector3.zero) + acceleration) * dt) * Mathf.Max(0, 1 - drag * dt);
			acceleration = Vector3.zero;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			velocity = v;
			if (!isKinematic) transform.position += v * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }

		public Collider() { enabled = true; }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The body that carries this collider: its own, or the nearest parent's.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal static Vector3 Size(Transform t)
		{
			Vector3 s = Vector3.one;
			for (; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; }

		public SphereCollider() { radius = 0.5f; }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Size(transform);
				float r = radius * Mathf.Max(s.x, s.y, s.z);
				return new Bounds(transform.position + transform.rotation * Vector3.Scale(s, center), Vector3.one * (2 * r));
			}
		}
	}

	// Unity's box collider: the host lays floors with it.
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public BoxCollider() { size = Vector3.one; }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Size(transform);
				return new Bounds(transform.position + Vector3.Scale(s, center), Vector3.Scale(s, size));
			}
		}
	}

	public sealed class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; }

		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			contacts.Clear();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit();
			Vector3 d = Vector3.Normalize(direction);
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || Inside(c.bounds, origin)) continue;
				float t;
				if (Enter(c.bounds, origin, d, out t) && t <= distance && (!found || t < hitInfo.distance))
				{
					hitInfo = new RaycastHit { collider = c, distance = t };
					found = true;
				}
			}
			return found;
		}

		// As in Unity, a ray does not see the colliders it starts inside.
		static bool Inside(Bounds b, Vector3 p)
		{
			return p.x > b.min.x && p.x < b.max.x && p.y > b.min.y && p.y < b.max.y && p.z > b.min.z && p.z < b.max.z;
		}

		// Where the ray enters the box (slab test); t is 0 from inside.
		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float t)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far;
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject o in Engine.objects)
			{
				if (!o.activeInHierarchy) continue;
				foreach (Component c in o.components)
					if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			}
			return list;
		}

		// One fixed step: move the bodies, hold them out of the static colliders, then send the contact messages.
		internal static void Step(float dt)
		{
			List<Collider> colliders = Colliders();
			foreach (GameObject o in Engine.objects.ToArray())
			{
				Rigidbody r = o.activeInHierarchy ? o.GetComponent<Rigidbody>() : null;
				if (r != null) r.Step(dt);
			}

			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					if (!a.isTrigger && !b.isTrigger)
					{
						if (rb == null) PushOut(ra, a, b);
						else if (ra == null) PushOut(rb, b, a);
					}
					long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					now[key] = new[] { a, b };
					Notify(a, b, contacts.ContainsKey(key) ? "Stay" : "Enter");
				}
			}
			foreach (KeyValuePair<long, Collider[]> pair in contacts)
				if (!now.ContainsKey(pair.Key) && !IsGone(pair.Value[0]) && !IsGone(pair.Value[1]))
					Notify(pair.Value[0], pair.Value[1], "Exit");
			contacts = now;
		}

		static bool IsGone(Collider c) { return c.destroyed || c.gameObject.destroyed; }

		// A body in a collider without a Rigidbody is put back out along the shallowest axis and loses the speed into it;
		// on top, its speed along the surface drops by at most the default dynamic friction (0.6) times the speed into
		// the surface that the push-out took away, never past zero, and not at all when it was not moving into it.
		static void PushOut(Rigidbody body, Collider mine, Collider wall)
		{
			if (body.isKinematic) return;
			Bounds m = mine.bounds, w = wall.bounds;
			float[] push = { w.max.x - m.min.x, m.max.x - w.min.x, w.max.y - m.min.y, m.max.y - w.min.y, w.max.z - m.min.z, m.max.z - w.min.z };
			int best = 0;
			for (int i = 1; i < 6; i++) if (push[i] < push[best]) best = i;
			Vector3 axis = best < 2 ? Vector3.right : best < 4 ? Vector3.up : Vector3.forward;
			if (best % 2 == 1) axis = -axis;
			body.transform.position += axis * push[best];
			float into = Vector3.Dot(body.velocity, axis);
			if (into < 0) body.velocity -= axis * into;
			if (best != 2 || into >= 0) return;
			Vector3 along = new Vector3(body.velocity.x, 0, body.velocity.z);
			float speed = along.magnitude;
			if (speed > 0) body.velocity -= along * (Mathf.Min(speed, -0.6f * into) / speed);
		}

		// Trigger messages where either side is a trigger, else collision messages; to each collider's
		// object and to the object of the body that carries it.
		static void Notify(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			Send(a, b, phase, trigger);
			Send(b, a, phase, trigger);
		}

		static void Send(Collider self, Collider other, string phase, bool trigger)
		{
			object arg = trigger ? (object)other : new Collision { gameObject = other.gameObject };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.gameObject.Deliver(message, arg, true);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.Deliver(message, arg, true);
		}
	}
}
