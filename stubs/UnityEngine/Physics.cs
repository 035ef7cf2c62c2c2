// Stands in for the engine's physics: world-aligned box colliders, raycasts, trigger and collision messages, rigidbodies moved by velocity and gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Collider : Component
	{
		bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		public Bounds bounds { get { Vector3 min, max; return Box(out min, out max) ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(transform.position, Vector3.zero); } }
		internal bool Active { get { return m_enabled && !m_destroyed && gameObject.Running; } }
		// The collider's world-aligned box, when it has one.
		internal virtual bool Box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The box keeps the world axes: the transform's rotation moves its center but never turns
		/// the box, unlike Unity, where a rotated BoxCollider collides as a rotated box.
		/// </summary>
		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
			Vector3 half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
			min = c - half;
			max = c + half;
			return true;
		}
	}

	public struct WheelHit
	{
		public Vector3 point, normal;
		public Collider collider;
	}

	/// <summary>
	/// This wheel only reports ground contact; unlike Unity's WheelCollider, it applies no
	/// suspension or tire forces to its rigidbody.
	/// </summary>
	public class WheelCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;

		public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }
		// Grounded when a short ray down from the wheel hits another collider.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!Active) return false;
			RaycastHit r;
			Rigidbody own = attachedRigidbody;
			if (!Physics.Cast(transform.TransformPoint(center), -transform.up, out r, radius + suspensionDistance, Physics.DefaultRaycastLayers, c => c == this || (own != null && c.attachedRigidbody == own)))
				return false;
			hit.point = r.point;
			hit.normal = r.normal;
			hit.collider = r.collider;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass = Vector3.zero;
		bool m_sleeping;

		static Vector3 Change(Vector3 f, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode, mass); m_sleeping = false; }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }
		/// <summary>
		/// Torque is divided by mass here, where Unity divides it by the body's inertia tensor, so
		/// spin rates differ from the engine's.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode, mass); m_sleeping = false; }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
		public void Sleep() { velocity = angularVelocity = Vector3.zero; m_sleeping = true; }

		internal void Step(float dt)
		{
			if (isKinematic || m_sleeping) return;
			if (useGravity) velocity += Physics.gravity * dt;
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		/// <summary>
		/// Gravity is fixed in this stub, while Unity lets scripts set Physics.gravity.
		/// </summary>
		public static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		class Contact { public Collider a, b; public bool trigger; }
		static readonly Dictionary<long, Contact> s_contacts = new Dictionary<long, Contact>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, out hitInfo, distance, layerMask, null);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, out hitInfo, distance, layerMask, null);
		}

		static List<Collider> Colliders()
		{
			List<Collider> l = new List<Collider>();
			foreach (GameObject go in GameObject.s_all)
			{
				if (!go.Running) continue;
				foreach (Component c in go.m_components)
				{
					Collider col = c as Collider;
					if (col != null && col.Active) l.Add(col);
				}
			}
			return l;
		}

		// Nearest box hit along the ray (a ray starting inside a box does not hit it).
		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask, Predicate<Collider> skip)
		{
			hit = new RaycastHit();
			if (direction == Vector3.zero) return false;
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (skip != null && skip(c)) || !c.Box(out min, out max)) continue;
				float enter = 0f, exit = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = origin[i], di = d[i], lo = min[i], hi = max[i];
					if (Mathf.Abs(di) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / di, t2 = (hi - o) / di;
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
					if (t1 > enter) { enter = t1; axis = i; }
					exit = Mathf.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss || axis < 0 || enter > best) continue;
				best = enter;
				found = true;
				Vector3 n = Vector3.zero;
				n[axis] = d[axis] > 0f ? -1f : 1f;
				hit.point = origin + d * enter;
				hit.normal = n;
				hit.distance = enter;
				hit.collider = c;
			}
			return found;
		}

		internal static void Reset() { s_contacts.Clear(); }

		// One fixed step: bodies move (a falling one lands on what it comes down onto), then overlaps
		// that began, lasted or ended send their messages.
		internal static void Step(float dt)
		{
			List<Collider> all = Colliders();
			Dictionary<Collider, Rigidbody> bodies = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in all) bodies[c] = c.attachedRigidbody;
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (!go.Running) continue;
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (r == null) continue;
				if (r.isKinematic || !r.useGravity) { r.Step(dt); continue; }
				List<Collider> own = all.FindAll(c => c is BoxCollider && !c.isTrigger && bodies[c] == r);
				List<float> bottoms = own.ConvertAll(c => c.bounds.min.y);
				r.Step(dt);
				Land(r, own, bottoms, all, bodies);
			}
			// Apart from the landing above, overlapping solid boxes are not pushed apart here:
			// they pass through each other and only get messages, whereas Unity's solver separates
			// them.
			HashSet<long> now = new HashSet<long>();
			List<Contact> began = new List<Contact>(), stayed = new List<Contact>();
			foreach (Collider a in all)
			{
				Vector3 amin, amax;
				Rigidbody ra = bodies[a];
				if (ra == null || !a.Box(out amin, out amax)) continue;
				foreach (Collider b in all)
				{
					Vector3 bmin, bmax;
					Rigidbody rb = bodies[b];
					if (b == a || rb == ra || (rb != null && a.GetInstanceID() > b.GetInstanceID()) || !b.Box(out bmin, out bmax)) continue;
					if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
					long key = Key(a, b);
					now.Add(key);
					Contact c;
					if (s_contacts.TryGetValue(key, out c)) stayed.Add(c);
					else { c = new Contact { a = a, b = b, trigger = trigger }; s_contacts[key] = c; began.Add(c); }
				}
			}
			List<Contact> ended = new List<Contact>();
			foreach (KeyValuePair<long, Contact> p in new List<KeyValuePair<long, Contact>>(s_contacts))
			{
				if (now.Contains(p.Key)) continue;
				s_contacts.Remove(p.Key);
				if (p.Value.a.Active && p.Value.b.Active) ended.Add(p.Value);
			}
			foreach (Contact c in began) Notify(c, "Enter");
			foreach (Contact c in stayed) Notify(c, "Stay");
			foreach (Contact c in ended) Notify(c, "Exit");
		}

		// A falling body's non-trigger box that was on or above the top of another object's non-trigger
		// box, and is now below it while over it, rests on that top: the body is lifted back and stops falling.
		static void Land(Rigidbody r, List<Collider> own, List<float> bottoms, List<Collider> all, Dictionary<Collider, Rigidbody> bodies)
		{
			float lift = 0f;
			for (int i = 0; i < own.Count; i++)
			{
				Vector3 min, max, omin, omax;
				own[i].Box(out min, out max);
				foreach (Collider o in all)
				{
					if (o.isTrigger || bodies[o] == r || !o.Box(out omin, out omax)) continue;
					if (max.x <= omin.x || omax.x <= min.x || max.z <= omin.z || omax.z <= min.z) continue;
					if (bottoms[i] < omax.y - 1e-3f || min.y >= omax.y) continue;
					lift = Mathf.Max(lift, omax.y - min.y);
				}
			}
			if (lift <= 0f) return;
			r.transform.position += Vector3.up * lift;
			if (r.velocity.y < 0f) r.velocity.y = 0f;
		}

		static long Key(Collider a, Collider b)
		{
			int x = Math.Min(a.GetInstanceID(), b.GetInstanceID()), y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
			return ((long)x << 32) | (uint)y;
		}

		static void Notify(Contact c, string phase)
		{
			if (c.trigger)
			{
				Send(c.a, "OnTrigger" + phase, c.b);
				Send(c.b, "OnTrigger" + phase, c.a);
			}
			else
			{
				Send(c.a, "OnCollision" + phase, MakeCollision(c.a, c.b));
				Send(c.b, "OnCollision" + phase, MakeCollision(c.b, c.a));
			}
		}

		/// <summary>
		/// One contact point at the middle of the two boxes' overlap, with its normal along the
		/// line between their centers; Unity reports the actual contact points and surface normals.
		/// </summary>
		static Collision MakeCollision(Collider self, Collider other)
		{
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 vs = rs != null ? rs.velocity : Vector3.zero, vo = ro != null ? ro.velocity : Vector3.zero;
			Bounds a = self.bounds, b = other.bounds;
			Vector3 point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;
			ContactPoint cp = new ContactPoint { point = point, normal = (a.center - b.center).normalized, thisCollider = self, otherCollider = other };
			return new Collision { collider = other, rigidbody = ro, relativeVelocity = vo - vs, contacts = new ContactPoint[] { cp } };
		}

		// To the collider's object and, when the rigidbody sits higher up, to the rigidbody's object too.
		static void Send(Collider self, string message, object arg)
		{
			if (!self.Active) return;
			GameObject go = self.gameObject;
			Messages.Send(go, message, arg);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != go && r.gameObject.Running) Messages.Send(r.gameObject, message, arg);
		}
	}
}
