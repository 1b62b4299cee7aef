// Stand-in of the Unity engine: Transform (position, rotation and scale, parent and children). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		// Kept relative to the parent; world values are worked out through the parents.
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : Quaternion.Multiply(parentTransform.rotation, localRot); }
			set { localRot = parentTransform == null ? value : Quaternion.Multiply(Quaternion.Inverse(parentTransform.rotation), value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 lossyScale
		{
			// Multiplies the scales axis by axis and leaves the parents' rotations out, while
			// Unity works lossyScale out from the world matrix, so under a rotated parent with
			// uneven scale the two give different values.
			get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		// Keeps the world position, rotation and scale, as Unity's parent setter does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (value == parentTransform)
					return;
				for (Transform t = value; t != null; t = t.parentTransform)
					if (t == this)
					{
						Debug.LogError("Cannot make a transform a child of its own child.");
						return;
					}
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = pos;
				rotation = rot;
				localScl = value == null ? scale : Divide(scale, value.lossyScale);
				if (value != null && value.gameObject.isPrefab && !gameObject.isPrefab)
					Scene.MakePrefab(gameObject);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRot = Quaternion.Multiply(localRot, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRot = Quaternion.Multiply(localRot, Quaternion.AngleAxis(angle, axis));
		}

		// A direct child by name, or a path of names ("Body/Head").
		public Transform FindChild(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
					if (!child.destroyed && child.gameObject.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return Divide(local, lossyScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}
	}
}
