// Stand-in for the Unity engine's physics, plain: a non-kinematic Rigidbody moves by its velocity, gravity
// and ConstantForce each fixed step; sphere and box colliders that meet send OnTriggerEnter/Stay/Exit or
// OnCollisionEnter/Stay/Exit, and a collision bounces the body by its PhysicMaterial and slows it by its
// friction (0.6 where a collider has no material, as in Unity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum PhysicMaterialCombine { Average, Multiply, Minimum, Maximum }

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Forget(Component c)
		{
			Collider col = c as Collider;
			if (col != null) s_touching.RemoveWhere(p => p.Key == col || p.Value == col);
		}

		internal static void Step(float dt)
		{
			// The colliders of GUI controls are for touches only: they meet nothing.
			Collider[] colliders = PlayerLoop.Objects.Where(g => g.activeInHierarchy && g.GetComponent(typeof(IUIObject)) == null)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
			Rigidbody[] bodies = PlayerLoop.Objects.Where(g => g.activeInHierarchy)
				.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToArray();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();

			foreach (Rigidbody rb in bodies)
			{
				if (rb.useGravity) rb.velocity += gravity * dt;
				ConstantForce cf = rb.GetComponent<ConstantForce>();
				if (cf != null && cf.enabled) rb.velocity += cf.force / Math.Max(rb.mass, 1e-4f) * dt;
				rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
				Vector3 move = rb.velocity * dt;
				Collider own = rb.GetComponent<Collider>();
				float radius = own is SphereCollider ? ((SphereCollider)own).WorldRadius : 0.25f;
				int steps = Math.Max(1, (int)Math.Ceiling(move.magnitude / Math.Max(radius * 0.5f, 0.01f)));
				for (int s = 0; s < steps; s++)
				{
					rb.transform.position += move / steps;
					if (own == null || !own.enabled) continue;
					if (Collide(rb, own, colliders, now)) move = rb.velocity * dt * (steps - s - 1) / steps;
					// a fast body meets the triggers it passes through between two steps
					foreach (Collider other in colliders)
					{
						Vector3 n;
						if (other != own && (other.isTrigger || own.isTrigger) && Overlap(own, other, out n))
							now.Add(own.m_id < other.m_id ? new KeyValuePair<Collider, Collider>(own, other) : new KeyValuePair<Collider, Collider>(other, own));
					}
				}
				if (rb.angularVelocity.sqrMagnitude > 0f)
					rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * Mathf.Rad2Deg * dt, rb.angularVelocity) * rb.transform.rotation;
			}
			// Triggers and colliders touched without a moving body on either side still meet a body's collider.
			foreach (Collider a in colliders)
				foreach (Collider b in colliders)
				{
					if (a.m_id >= b.m_id || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (!(a.isTrigger || b.isTrigger)) continue;
					Vector3 n;
					if (Overlap(a, b, out n)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> p in now)
			{
				bool trigger = p.Key.isTrigger || p.Value.isTrigger;
				string msg = s_touching.Contains(p) ? "Stay" : "Enter";
				Send(p.Key, p.Value, trigger, msg);
			}
			foreach (KeyValuePair<Collider, Collider> p in s_touching)
				if (!now.Contains(p)) Send(p.Key, p.Value, p.Key.isTrigger || p.Value.isTrigger, "Exit");
			s_touching = now;
		}

		// Pushes the body out of the solid colliders it entered and reflects its velocity; returns whether it hit.
		static bool Collide(Rigidbody rb, Collider own, Collider[] colliders, HashSet<KeyValuePair<Collider, Collider>> now)
		{
			bool hit = false;
			foreach (Collider other in colliders)
			{
				if (other == own || other.gameObject == own.gameObject || other.isTrigger || own.isTrigger) continue;
				Vector3 normal;
				if (!Overlap(own, other, out normal)) continue;
				KeyValuePair<Collider, Collider> key = own.m_id < other.m_id ? new KeyValuePair<Collider, Collider>(own, other) : new KeyValuePair<Collider, Collider>(other, own);
				bool first = !now.Contains(key);
				now.Add(key);
				float vn = Vector3.Dot(rb.velocity, normal);
				if (vn < 0f)
				{
					float bounce = Combine(own.material, other.material);
					// friction slows what slides along the surface
					Vector3 along = rb.velocity - vn * normal;
					float friction = ((own.material != null ? own.material.dynamicFriction : 0.6f) + (other.material != null ? other.material.dynamicFriction : 0.6f)) * 0.5f;
					rb.velocity = along * Math.Max(0f, 1f - friction * 0.2f) - bounce * vn * normal;
					hit = true;
				}
				if (first && own is SphereCollider)
				{
					Vector3 closest = other.ClosestPoint(own.WorldCenter);
					rb.transform.position += normal * Math.Max(0f, ((SphereCollider)own).WorldRadius - Vector3.Distance(closest, own.WorldCenter));
				}
			}
			return hit;
		}

		static float Combine(PhysicMaterial a, PhysicMaterial b)
		{
			float ba = a != null ? a.bounciness : 0f, bb = b != null ? b.bounciness : 0f;
			// The mode comes from the first material that is set, unlike Unity, which, when the
			// two modes differ, uses the one ranked highest in the order Average, Minimum,
			// Multiply, Maximum.
			PhysicMaterialCombine mode = a != null ? a.bounceCombine : b != null ? b.bounceCombine : PhysicMaterialCombine.Average;
			switch (mode)
			{
				case PhysicMaterialCombine.Multiply: return ba * bb;
				case PhysicMaterialCombine.Minimum: return Math.Min(ba, bb);
				case PhysicMaterialCombine.Maximum: return Math.Max(ba, bb);
				default: return (ba + bb) * 0.5f;
			}
		}

		static void Send(Collider a, Collider b, bool trigger, string phase)
		{
			if (a.m_destroyed || b.m_destroyed) return;
			if (trigger)
			{
				Deliver(a.gameObject, "OnTrigger" + phase, b);
				Deliver(b.gameObject, "OnTrigger" + phase, a);
			}
			else
			{
				Deliver(a.gameObject, "OnCollision" + phase, new Collision(b, a));
				Deliver(b.gameObject, "OnCollision" + phase, new Collision(a, b));
			}
		}

		static void Deliver(GameObject go, string message, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.GetComponents<MonoBehaviour>()) PlayerLoop.Call(c, message, arg);
		}

		// Sphere against sphere or box, box against box by their world boxes; normal points from b to a.
		internal static bool Overlap(Collider a, Collider b, out Vector3 normal)
		{
			normal = Vector3.up;
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa == null && sb != null) { bool r = Overlap(b, a, out normal); normal = -normal; return r; }
			if (sa != null)
			{
				Vector3 c = sa.WorldCenter, p = b.ClosestPoint(c);
				float rb = sb != null ? sb.WorldRadius : 0f;
				if (sb != null) p = sb.WorldCenter;
				Vector3 d = c - p;
				float dist = d.magnitude;
				if (dist > sa.WorldRadius + rb) return false;
				normal = dist > 1e-5f ? d / dist : (c - b.WorldCenter).normalized;
				if (normal.sqrMagnitude < 0.5f) normal = Vector3.up;
				return true;
			}
			// Two boxes meet here by their world-axis bounding boxes, so a turned box fills the
			// larger box around it, unlike Unity, which tests the turned boxes themselves.
			Bounds ba = a.bounds, bb = b.bounds;
			if (Math.Abs(ba.center.x - bb.center.x) > ba.extents.x + bb.extents.x) return false;
			if (Math.Abs(ba.center.y - bb.center.y) > ba.extents.y + bb.extents.y) return false;
			if (Math.Abs(ba.center.z - bb.center.z) > ba.extents.z + bb.extents.z) return false;
			normal = (ba.center - bb.center).normalized;
			return true;
		}
	}

	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
		public float dynamicFriction { get; set; } = 0.6f;
		public PhysicMaterialCombine bounceCombine { get; set; }
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
				case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
				default: velocity += f / mass * Time.fixedDeltaTime; break;
			}
		}
		/// <summary>
		/// Moves the transform at once, unlike Unity, which carries out the move during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		/// <summary>
		/// Empty in this stub, where bodies never sleep; Unity wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		/// <summary>
		/// Stored only: the fixed step applies force but never torque, unlike Unity, which also
		/// turns the body by it.
		/// </summary>
		public Vector3 torque { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		/// <summary>
		/// Both names reach one shared object here, unlike Unity, whose material getter gives the
		/// collider its own copy of the shared one.
		/// </summary>
		public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal virtual Vector3 WorldCenter { get { return transform.position; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public virtual Vector3 ClosestPoint(Vector3 p) { return WorldCenter; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); } }
		public override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 d = p - WorldCenter;
			return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
					min = Vector3.Min(min, corner); max = Vector3.Max(max, corner);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
		// In the box's own space, so that a turned box is met where it is.
		public override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 s = transform.lossyScale;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - WorldCenter);
			Vector3 half = Vector3.Scale(size * 0.5f, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
			return WorldCenter + transform.rotation * local;
		}
	}

	/// <summary>
	/// Collides as a box of the inherited size and center, unlike Unity, which uses the mesh
	/// itself.
	/// </summary>
	public class MeshCollider : BoxCollider { }

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		/// <summary>
		/// Holds one contact point only, unlike Unity, which can report several points for a
		/// collision.
		/// </summary>
		public Collision(Collider other, Collider self)
		{
			collider = other;
			Vector3 p = other.ClosestPoint(self.bounds.center);
			Vector3 normal;
			Physics.Overlap(self, other, out normal);
			contacts = new[] { new ContactPoint { point = p, normal = normal, thisCollider = self, otherCollider = other } };
			Rigidbody a = self.attachedRigidbody, b = other.attachedRigidbody;
			relativeVelocity = (a != null ? a.velocity : Vector3.zero) - (b != null ? b.velocity : Vector3.zero);
		}
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public ContactPoint[] contacts { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
	}
}
