// The stand-in for Unity: Transform, a hierarchy of local positions, rotations and scales.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a parent-child tree of local position, rotation and scale, derives world values by
	/// composing them up through the parents, and reparenting keeps the world position and
	/// rotation.
	/// </summary>
	public sealed class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPosition = Vector3.zero;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale { get; set; }

		internal Transform() { localScale = Vector3.one; }

		public Transform parent
		{
			get { return IsNull(mParent) ? null : mParent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		internal Transform root { get { return parent == null ? this : parent.root; } }

		/// <summary>
		/// lossyScale is private in this stub, while Unity exposes it as a public read-only
		/// property.
		/// </summary>
		Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 s = parent.lossyScale;
				Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position);
				localPosition = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Transform FindChild(string name)
		{
			foreach (Transform c in children)
				if (!IsNull(c) && c.gameObject.name == name) return c;
			return null;
		}

		internal void Collect(List<GameObject> into)
		{
			into.Add(gameObject);
			foreach (Transform c in children.ToArray()) c.Collect(into);
		}

		internal void CopyLocal(Transform from)
		{
			localPosition = from.localPosition;
			localRotation = from.localRotation;
			localScale = from.localScale;
		}
	}
}
