// Stand-in of the Unity engine: plain physics. Rigidbodies fall and move by their velocity; colliders are boxes
// and spheres by bounds; overlaps that begin or end send the trigger/collision messages. No contact response. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		internal const float Gravity = -9.81f;

		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore)
				ignoredLayers.Add(key);
			else
				ignoredLayers.Remove(key);
		}

		// The nearest collider whose bounds the ray enters within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			// Only each collider's axis-aligned world bounds are tested, not its real shape as in
			// Unity. No layer mask is applied, so the Ignore Raycast layer is still hit. A
			// collider whose bounds contain the origin is hit at distance 0, whereas Unity does
			// not detect colliders the ray starts inside.
			hitInfo = new RaycastHit();
			bool hit = false;
			float best = float.MaxValue;
			foreach (Collider c in LiveColliders())
			{
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d <= distance && d < best)
				{
					best = d;
					hitInfo = new RaycastHit(c);
					hit = true;
				}
			}
			return hit;
		}

		// Every collider whose bounds, grown by the radius, the ray meets within the distance.
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance)
		{
			// Growing the box by the radius makes its corners reach further than a real sphere
			// sweep would in Unity, so near-misses at corners count as hits here.
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				float d;
				if (c.bounds.Grown(radius).IntersectRay(ray, out d) && d <= distance)
					hits.Add(new RaycastHit(c));
			}
			return hits.ToArray();
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> result = new List<Collider>();
			foreach (GameObject go in Scene.objects)
			{
				if (go.destroyed || !go.activeSelf)
					continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && !col.destroyed && col.enabled)
						result.Add(col);
				}
			}
			return result;
		}

		// One step a frame: move the rigidbodies, then tell the pairs that began or stopped overlapping.
		internal static void Step(float dt)
		{
			if (dt <= 0f)
				return;
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go.destroyed || !go.activeSelf)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					Rigidbody body = c as Rigidbody;
					if (body != null && !body.destroyed)
						body.Integrate(dt);
				}
			}

			List<Collider> colliders = LiveColliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (CanTouch(a, b) && Overlap(a, b))
						now.Add((a, b));
				}
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach (var pair in now)
				if (!before.Contains(pair))
					Tell(pair.Item1, pair.Item2, true);
			foreach (var pair in before)
				if (!now.Contains(pair) && Alive(pair.Item1) && Alive(pair.Item2))
					Tell(pair.Item1, pair.Item2, false);
		}

		static bool Alive(Collider c)
		{
			return !c.destroyed && c.enabled && !c.gameObject.destroyed && c.gameObject.activeSelf;
		}

		// Only pairs with a rigidbody on at least one side, on different bodies, on layers that meet.
		static bool CanTouch(Collider a, Collider b)
		{
			if (a.gameObject == b.gameObject)
				return false;
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			if (ra == null && rb == null || ra == rb)
				return false;
			if (ra != null && !ra.detectCollisions || rb != null && !rb.detectCollisions)
				return false;
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return !ignoredLayers.Contains(la < lb ? (la, lb) : (lb, la));
		}

		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return Vector3.Distance(sa.transform.position, sb.transform.position) <= sa.WorldRadius + sb.WorldRadius;
			return a.bounds.Intersects(b.bounds);
		}

		static void Tell(Collider a, Collider b, bool enter)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			Tell(a, b, trigger, enter);
			Tell(b, a, trigger, enter);
		}

		// To the scripts on the collider's object (disabled ones too) and on its rigidbody's object.
		static void Tell(Collider self, Collider other, bool trigger, bool enter)
		{
			string message = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : (enter ? "OnCollisionEnter" : "OnCollisionExit");
			object argument = trigger ? (object)other : new Collision(other);
			List<GameObject> targets = new List<GameObject> { self.gameObject };
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				targets.Add(body.gameObject);
			foreach (GameObject go in targets)
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && !m.destroyed && go.activeSelf)
						Messages.Call(m, message, argument);
				}
		}

		internal static void Reset()
		{
			ignoredLayers.Clear();
			touching = new HashSet<(Collider, Collider)>();
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;

		public bool IsSleeping()
		{
			// This stub judges sleep only from the current speeds. Unity instead compares the
			// body's mass-normalized kinetic energy with its sleepThreshold.
			return velocity.sqrMagnitude < 1e-4f && angularVelocity.sqrMagnitude < 1e-4f;
		}

		internal void Integrate(float dt)
		{
			if (useGravity)
				velocity = velocity + new Vector3(0f, Physics.Gravity * dt, 0f);
			transform.position = transform.position + velocity * dt;
			float turn = angularVelocity.magnitude;
			if (turn > 0f)
				transform.rotation = Quaternion.Multiply(Quaternion.AngleAxis(turn * dt * Mathf.Rad2Deg, angularVelocity), transform.rotation);
		}

		internal override void CopyFrom(Component source)
		{
			Rigidbody r = (Rigidbody)source;
			velocity = r.velocity;
			angularVelocity = r.angularVelocity;
			useGravity = r.useGravity;
			detectCollisions = r.detectCollisions;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }

		// World-space box around the collider.
		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		// The rigidbody on this object or the nearest parent.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		// A unit box around the transform, scaled and turned with it.
		internal virtual Bounds WorldBounds()
		{
			return BoxAround(transform, Vector3.one);
		}

		internal static Bounds BoxAround(Transform t, Vector3 localSize)
		{
			Vector3 e = Vector3.Scale(t.lossyScale, localSize) * 0.5f;
			Quaternion q = t.rotation;
			Vector3 ax = q * new Vector3(e.x, 0f, 0f), ay = q * new Vector3(0f, e.y, 0f), az = q * new Vector3(0f, 0f, e.z);
			Vector3 extents = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(t.position, extents * 2f);
		}

		internal override void CopyFrom(Component source)
		{
			Collider c = (Collider)source;
			enabled = c.enabled;
			isTrigger = c.isTrigger;
			material = c.material;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override Bounds WorldBounds()
		{
			float r = WorldRadius * 2f;
			return new Bounds(transform.position, new Vector3(r, r, r));
		}

		internal override void CopyFrom(Component source)
		{
			base.CopyFrom(source);
			radius = ((SphereCollider)source).radius;
		}
	}

	public class MeshCollider : Collider
	{
		public bool convex { get; set; }
		public Mesh sharedMesh { get; set; }

		// Around the mesh's vertices when it has some, else a unit box.
		internal override Bounds WorldBounds()
		{
			if (sharedMesh == null || sharedMesh.vertices.Length == 0)
				return base.WorldBounds();
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 hi = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			foreach (Vector3 v in sharedMesh.vertices)
			{
				Vector3 p = transform.TransformPoint(v);
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		internal override void CopyFrom(Component source)
		{
			base.CopyFrom(source);
			MeshCollider m = (MeshCollider)source;
			convex = m.convex;
			sharedMesh = m.sharedMesh;
		}
	}

	// What a script's OnCollisionEnter/Exit gets: the other side.
	public class Collision
	{
		readonly Collider other;

		internal Collision(Collider other)
		{
			this.other = other;
		}

		public Collider collider
		{
			get { return other; }
		}

		public GameObject gameObject
		{
			// This stub always gives the other collider's own object. Unity's Collision.gameObject
			// gives the other side's rigidbody object when there is one, which can be a parent.
			get { return other.gameObject; }
		}
	}
}
