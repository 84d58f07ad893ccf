// Stand-in for Unity (UnityEngine.dll): plain box physics. Boxes are axis-aligned (rotation is
// ignored), bodies move by their velocity with drag and nothing pushes them apart; each fixed step
// sends the trigger and collision messages. Queries (Raycast, SweepTest) pass through triggers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A collider finds its body by searching its own transform and then each ancestor. Queries and
	/// the fixed step both read live positions and scales from the transforms. Between calls, Step
	/// keeps a table of touching pairs, keyed by the two collider ids, so it can tell which
	/// contacts are new and which have ended.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal void Bounds(Vector3 grow, out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(s, center);
			Vector3 half = Vector3.Scale(s, size) * 0.5f;
			half = new Vector3(System.Math.Abs(half.x), System.Math.Abs(half.y), System.Math.Abs(half.z)) + grow;
			min = c - half;
			max = c + half;
		}
	}

	public class WheelCollider : Collider { }

	public struct WheelFrictionCurve { }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float drag;
		public bool isKinematic;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>Sweeps the body's boxes along direction; boxes touched at the start don't count.</summary>
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			bool found = false;
			foreach (BoxCollider own in Physics.Boxes().Where(b => b.attachedRigidbody == this)) {
				own.Bounds(Vector3.zero, out Vector3 min, out Vector3 max);
				if (Physics.Cast((min + max) * 0.5f, direction, hitInfo.distance, b => b.attachedRigidbody != this, (max - min) * 0.5f, out RaycastHit hit)) {
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;

		/// <summary>The body's object when the collider has one, as in Unity.</summary>
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	public static class Physics
	{
		internal static readonly Dictionary<long, bool> contacts = new Dictionary<long, bool>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			// Unity's default mask leaves out the Ignore Raycast layer, while ~0 here tests every
			// layer.
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, ~0);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, maxDistance, b => (layerMask & (1 << b.gameObject.layer)) != 0, Vector3.zero, out hitInfo);
		}

		internal static IEnumerable<BoxCollider> Boxes()
		{
			return Host.Components<BoxCollider>().Where(b => b.enabled && b.gameObject.activeInHierarchy);
		}

		/// <summary>The nearest solid box (grown by grow) that the ray enters; a box holding the
		/// origin is not hit.</summary>
		internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, System.Func<BoxCollider, bool> filter, Vector3 grow, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (BoxCollider box in Boxes().Where(b => !b.isTrigger && filter(b))) {
				box.Bounds(grow, out Vector3 min, out Vector3 max);
				float near = float.NegativeInfinity, far = best;
				Vector3 normal = Vector3.zero;
				bool inside = true, miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++) {
					float o = Get(origin, axis), dir = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
					inside &= o > lo && o < hi;
					if (System.Math.Abs(dir) < 1e-8f) {
						miss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
					if (t1 > t2) {
						float swap = t1;
						t1 = t2;
						t2 = swap;
					}
					if (t1 > near) {
						near = t1;
						normal = Axis(axis, dir > 0f ? -1f : 1f);
					}
					far = System.Math.Min(far, t2);
					miss = near > far || far < 0f;
				}
				near = System.Math.Max(near, 0f);
				if (!miss && !inside && near <= best) {
					best = near;
					found = true;
					hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = box };
				}
			}
			return found;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
		static Vector3 Axis(int axis, float sign) { return new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f); }

		/// <summary>Moves the bodies, then sends OnTriggerEnter/Exit and OnCollisionEnter for the
		/// pairs that began or ended touching.</summary>
		internal static void Step(float dt)
		{
			// Unlike Unity, where a body falls by default, bodies here get no gravity.
			foreach (Rigidbody rb in Host.Components<Rigidbody>().Where(r => !r.isKinematic && r.gameObject.activeInHierarchy)) {
				rb.velocity = rb.velocity * Mathf.Clamp01(1f - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
			}
			BoxCollider[] boxes = Boxes().ToArray();
			Rigidbody[] bodies = boxes.Select(b => b.attachedRigidbody).ToArray();
			var now = new Dictionary<long, bool>();
			var messages = new List<System.Action>();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b))
						continue;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic))
						continue;
					long key = (long)a.id << 32 | (uint)b.id;
					now[key] = trigger;
					// Pairs that stay in contact send nothing, so OnTriggerStay, OnCollisionStay
					// and OnCollisionExit, which Unity sends, are never sent here.
					if (contacts.ContainsKey(key))
						continue;
					if (trigger) {
						messages.Add(() => { Send(a, ra, "OnTriggerEnter", b); Send(b, rb, "OnTriggerEnter", a); });
					}
					else {
						Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rb == null ? Vector3.zero : rb.velocity;
						messages.Add(() => {
							Send(a, ra, "OnCollisionEnter", new Collision { collider = b, rigidbody = rb, relativeVelocity = va - vb });
							Send(b, rb, "OnCollisionEnter", new Collision { collider = a, rigidbody = ra, relativeVelocity = vb - va });
						});
					}
				}
			}
			foreach (var old in contacts.Where(c => c.Value && !now.ContainsKey(c.Key))) {
				BoxCollider a = Find((int)(old.Key >> 32)), b = Find((int)(uint)old.Key);
				if (a != null && b != null)
					messages.Add(() => { Send(a, a.attachedRigidbody, "OnTriggerExit", b); Send(b, b.attachedRigidbody, "OnTriggerExit", a); });
			}
			contacts.Clear();
			foreach (var c in now)
				contacts[c.Key] = c.Value;
			foreach (System.Action m in messages)
				m();
		}

		static BoxCollider Find(int id) { return Host.Components<BoxCollider>().FirstOrDefault(b => b.id == id); }

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			a.Bounds(Vector3.zero, out Vector3 amin, out Vector3 amax);
			b.Bounds(Vector3.zero, out Vector3 bmin, out Vector3 bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		/// <summary>To the collider's object, and to its body's object when that is another.</summary>
		static void Send(Collider to, Rigidbody body, string message, object value)
		{
			if (!to.gameObject.activeInHierarchy)
				return;
			Host.Send(to.gameObject, message, value);
			if (body != null && body.gameObject != to.gameObject)
				Host.Send(body.gameObject, message, value);
		}
	}
}
