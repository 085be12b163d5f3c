// A stand-in for the Unity engine: plain physics with axis-aligned box colliders and trigger callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, every collider acts as an unrotated box around its center, and a sphere acts
	/// as the cube of side twice its radius. Contact is resolved only by pushing a solid collider
	/// of a non-kinematic body, along x or y, out of solid colliders that have no body. Bodies
	/// therefore never push each other, and nothing is blocked along z.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1, drag;
		public bool useGravity = true, detectCollisions = true;
		Vector3 vel;
		bool kinematic;
		[NonSerialized] Vector3 pending;
		[NonSerialized] bool sleeping;
		public Vector3 velocity { get { return vel; } set { vel = value; sleeping = false; } }
		public bool isKinematic { get { return kinematic; } set { kinematic = value; pending = Vector3.zero; } }

		public void Sleep() { vel = Vector3.zero; pending = Vector3.zero; sleeping = true; }

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (kinematic) return;
			sleeping = false;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: pending += f * dt / mass; break;
				case ForceMode.Acceleration: pending += f * dt; break;
				case ForceMode.Impulse: pending += f / mass; break;
				default: pending += f; break;
			}
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		internal void Integrate(float dt)
		{
			if (kinematic) return;
			vel += pending;
			pending = Vector3.zero;
			if (sleeping) return;
			if (useGravity) vel += Physics.gravity * dt;
			ConstantForce cf = GetComponent<ConstantForce>();
			if (cf != null && cf.enabled) vel += cf.force * dt / mass;
			vel *= Math.Max(0, 1 - drag * dt);
			transform.position += vel * dt;
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center;
		internal abstract Vector3 HalfSize { get; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal Vector3 Center { get { return transform.position + transform.rotation * center; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 HalfSize { get { return size / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 HalfSize { get { return new Vector3(radius, radius, radius); } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Clear() { ignored.Clear(); touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		static Tuple<Collider, Collider> Key(Collider a, Collider b)
		{
			return a.GetHashCode() <= b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a);
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}

		// Per-axis overlap depth; all three positive means the boxes overlap.
		static Vector3 Overlap(Collider a, Collider b)
		{
			Vector3 d = a.Center - b.Center, s = a.HalfSize + b.HalfSize;
			return new Vector3(s.x - Math.Abs(d.x), s.y - Math.Abs(d.y), s.z - Math.Abs(d.z));
		}

		internal static void Simulate(IEnumerable<Collider> all, IEnumerable<Rigidbody> bodies)
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody r in bodies) r.Integrate(dt);

			// Each live collider with its body, found once a step.
			var live = new List<Collider>();
			var body = new List<Rigidbody>();
			foreach (Collider c in all)
			{
				Rigidbody r = c.attachedRigidbody;
				if (c.enabled && (r == null || r.detectCollisions)) { live.Add(c); body.Add(r); }
			}

			// A solid collider of a moving body is pushed out of solid colliders that have no body.
			for (int i = 0; i < live.Count; i++)
			{
				Collider c = live[i];
				Rigidbody r = body[i];
				if (c.isTrigger || r == null || r.isKinematic) continue;
				for (int j = 0; j < live.Count; j++)
				{
					Collider s = live[j];
					if (s.isTrigger || body[j] != null || ignored.Contains(Key(c, s))) continue;
					Vector3 o = Overlap(c, s);
					if (o.x <= 0 || o.y <= 0 || o.z <= 0) continue;
					Vector3 d = c.Center - s.Center, v = r.velocity;
					if (o.x < o.y)
					{
						float dir = Mathf.Sign(d.x);
						r.transform.position += new Vector3(o.x * dir, 0, 0);
						if (v.x * dir < 0) v.x = 0;
					}
					else
					{
						float dir = Mathf.Sign(d.y);
						r.transform.position += new Vector3(0, o.y * dir, 0);
						if (v.y * dir < 0) v.y = 0;
					}
					r.velocity = v;
				}
			}

			// Trigger pairs, visited in the order the colliders were made.
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = body[i], rb = body[j];
					if ((ra == null && rb == null) || ra == rb || ignored.Contains(Key(a, b))) continue;
					Vector3 o = Overlap(a, b);
					if (o.x <= 0 || o.y <= 0 || o.z <= 0) continue;
					var k = Key(a, b);
					now.Add(k);
					if (!touching.Contains(k)) Both(a, b, "OnTriggerEnter");
					Both(a, b, "OnTriggerStay");
				}
			foreach (var k in touching)
				if (!now.Contains(k) && k.Item1 && k.Item2) Both(k.Item1, k.Item2, "OnTriggerExit");
			touching = now;
		}

		static void Both(Collider a, Collider b, string message)
		{
			foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) if (a && b) Engine.Call(m, message, b);
			foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) if (a && b) Engine.Call(m, message, a);
		}
	}
}
