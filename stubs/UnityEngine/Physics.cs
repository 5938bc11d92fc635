// Stand-in for the game engine's physics and navigation (the engine is not available here): axis-aligned colliders, ray and sphere casts, triggers, straight-line agents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Player", "MainBot", "Couvert", "Obstacle", "ObstacleJoueur", "Shoot", "Bille", "Niveau1", "Menu", "GUI" };
		public int value;
		public static int NameToLayer(string n) { return Array.IndexOf(names, n); }
		public static string LayerToName(int l) { return l >= 0 && l < names.Length ? names[l] : ""; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center, size = Vector3.one;
		public PhysicMaterial material;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		/// <summary>The world box around the collider's local box, turned and scaled by its transform.</summary>
		public virtual Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}
	public class PhysicMaterial : Object { }
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }
	public class SphereCollider : Collider { public float radius = 0.5f; public SphereCollider() { } public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2 * transform.lossyScale.x); } } }
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(radius * 2, height, radius * 2), transform.lossyScale)); } }
	}
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public class CharacterController : CapsuleCollider
	{
		public float slopeLimit = 45f, stepOffset = 0.3f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		/// <summary>
		/// Unity's CharacterController.Move stops at colliders and reports the sides touched; this
		/// stub moves the full motion through anything, always sets isGrounded and always returns
		/// None.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			isGrounded = true;
			Physics.Touch(this);
			return CollisionFlags.None;
		}
		/// <summary>Moves, then falls (at most gravity's speed) onto the first solid collider under the body's centre.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			// Unity's SimpleMove ignores the y part of speed, but this stub applies it too, before
			// the fall.
			Move(speed * Time.deltaTime);
			var b = bounds;
			float sol = Physics.RaycastAll(new Ray(b.center, Vector3.down)).Where(h => h.distance > 0 && !h.collider.isTrigger && h.transform.root != transform.root).Select(h => h.point.y).DefaultIfEmpty(float.MinValue).Max();
			float chute = Mathf.Min(b.min.y - sol, -Physics.gravity.y * Time.deltaTime);
			if (chute > 0) transform.position += Vector3.down * chute;
			return chute <= 0;
		}
	}
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, freezeRotation;
		public float mass = 1f, drag;
		/// <summary>
		/// Here Acceleration goes through the Force branch and is divided by mass, while Unity
		/// ignores mass for it: with mass 2, f = 10 and a 0.02 s frame, this stub adds 0.1 where
		/// Unity adds 0.2.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode m = ForceMode.Force) { velocity += m == ForceMode.Impulse || m == ForceMode.VelocityChange ? f / (m == ForceMode.Impulse ? mass : 1f) : f * Time.deltaTime / mass; }
		public void AddRelativeForce(Vector3 f, ForceMode m = ForceMode.Force) { AddForce(transform.rotation * f, m); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}
	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static void Reset() { ignored.Clear(); touching.Clear(); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		static IEnumerable<Collider> All(int mask)
		{
			return Engine.Live().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
		}
		static IEnumerable<RaycastHit> Cast(Ray ray, float radius, float distance, int mask)
		{
			foreach (var c in All(mask))
			{
				var b = c.bounds;
				b.Expand(radius * 2);
				float d;
				// An origin inside a box counts as a hit at distance 0, whereas Unity's raycasts
				// miss colliders they start inside.
				if (b.Contains(ray.origin)) d = 0;
				else if (!b.IntersectRay(ray, out d) || d > distance) continue;
				var p = ray.GetPoint(d);
				yield return new RaycastHit { collider = c, distance = d, point = p, normal = Normal(b, p, ray.direction) };
			}
		}
		static Vector3 Normal(Bounds b, Vector3 p, Vector3 dir)
		{
			var l = p - b.center;
			var e = b.extents;
			float x = Mathf.Abs(l.x) / Mathf.Max(e.x, 1e-4f), y = Mathf.Abs(l.y) / Mathf.Max(e.y, 1e-4f), z = Mathf.Abs(l.z) / Mathf.Max(e.z, 1e-4f);
			if (x >= y && x >= z) return new Vector3(Mathf.Sign(l.x), 0, 0);
			if (y >= z) return new Vector3(0, Mathf.Sign(l.y), 0);
			return new Vector3(0, 0, Mathf.Sign(l.z));
		}
		static bool First(IEnumerable<RaycastHit> hits, out RaycastHit hit)
		{
			var list = hits.OrderBy(h => h.distance).ToList();
			hit = list.FirstOrDefault();
			return list.Count > 0;
		}
		public static bool Raycast(Ray r, out RaycastHit hit, float distance = Mathf.Infinity, int mask = -5) { return First(Cast(r, 0, distance, mask), out hit); }
		public static bool Raycast(Ray r, float distance = Mathf.Infinity, int mask = -5) { RaycastHit h; return Raycast(r, out h, distance, mask); }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float distance = Mathf.Infinity, int mask = -5) { return Raycast(new Ray(o, d), out hit, distance, mask); }
		public static bool Raycast(Vector3 o, Vector3 d, float distance = Mathf.Infinity, int mask = -5) { RaycastHit h; return Raycast(new Ray(o, d), out h, distance, mask); }
		public static RaycastHit[] RaycastAll(Ray r, float distance = Mathf.Infinity, int mask = -5) { return Cast(r, 0, distance, mask).ToArray(); }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int mask = -5) { return Raycast(new Ray(a, b - a), out hit, Vector3.Distance(a, b), mask); }
		public static bool Linecast(Vector3 a, Vector3 b, int mask = -5) { RaycastHit h; return Linecast(a, b, out h, mask); }
		public static bool SphereCast(Ray r, float radius, out RaycastHit hit, float distance = Mathf.Infinity, int mask = -5) { return First(Cast(r, radius, distance, mask), out hit); }
		public static RaycastHit[] SphereCastAll(Ray r, float radius, float distance = Mathf.Infinity, int mask = -5) { return Cast(r, radius, distance, mask).ToArray(); }

		/// <summary>After a move: raises OnTriggerEnter or OnCollisionEnter/Stay on both sides for each collider it now overlaps.</summary>
		internal static void Touch(Collider moved)
		{
			if (moved.destroyed || !moved.gameObject.activeInHierarchy) return;
			var b = moved.bounds;
			foreach (var other in All(-1).Where(o => o != moved && o.transform.root != moved.transform.root).ToList())
			{
				bool overlap = b.Intersects(other.bounds) && !ignored.Contains((moved.gameObject.layer, other.gameObject.layer));
				var key = (moved, other);
				// Only the enter messages and OnCollisionStay are raised here, with no
				// OnTriggerStay, OnTriggerExit or OnCollisionExit, and neither side needs a
				// Rigidbody, unlike in Unity.
				if (!overlap) { touching.Remove(key); touching.Remove((other, moved)); continue; }
				bool stay = !touching.Add(key);
				if (moved.isTrigger || other.isTrigger)
				{
					if (stay) continue;
					Engine.Raise(other.gameObject, "OnTriggerEnter", moved);
					Engine.Raise(moved.gameObject, "OnTriggerEnter", other);
				}
				else
				{
					var p = other.bounds.ClosestPoint(b.center);
					string msg = stay ? "OnCollisionStay" : "OnCollisionEnter";
					Engine.Raise(moved.gameObject, msg, new Collision { collider = other, contacts = new[] { new ContactPoint { point = p, normal = (b.center - p).normalized, thisCollider = moved, otherCollider = other } } });
					Engine.Raise(other.gameObject, msg, new Collision { collider = moved, contacts = new[] { new ContactPoint { point = p, normal = (p - b.center).normalized, thisCollider = other, otherCollider = moved } } });
				}
			}
		}
		/// <summary>Moves rigidbodies by their velocity (with gravity unless kinematic) and raises their contacts.</summary>
		internal static void Step()
		{
			foreach (var rb in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * Time.deltaTime;
				if (rb.velocity == Vector3.zero) continue;
				// The body moves straight through colliders and drag is never applied; in Unity,
				// colliders stop the body and drag slows it.
				rb.transform.position += rb.velocity * Time.deltaTime;
				foreach (var c in rb.GetComponentsInChildren<Collider>()) Touch(c);
			}
			foreach (var a in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<NavMeshAgent>()).ToList()) a.Step();
		}
	}

	/// <summary>Goes in a straight line toward its destination at its speed, on the ground plane (no path finding).</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f, baseOffset;
		public bool updateRotation = true, updatePosition = true, autoBraking = true;
		public int walkableMask = -1;
		[NonSerialized] bool moving;
		[NonSerialized] Vector3 dest;
		public Vector3 velocity { get; private set; }
		public bool hasPath { get { return moving; } }
		public bool pathPending { get { return false; } }
		public Vector3 destination { get { return dest; } set { SetDestination(value); } }
		public float remainingDistance { get { return moving ? Flat(dest - transform.position).magnitude : 0f; } }
		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
		public bool SetDestination(Vector3 p) { dest = p; moving = true; return true; }
		public void ResetPath() { moving = false; velocity = Vector3.zero; }
		/// <summary>
		/// Unity's Stop keeps the path so that Resume can continue along it; this stub drops the
		/// path, and its Resume does nothing.
		/// </summary>
		public void Stop() { ResetPath(); }
		public void Resume() { }
		public void Move(Vector3 offset) { transform.position += Flat(offset); TouchAll(); }
		public bool Warp(Vector3 p) { transform.position = p; return true; }
		void TouchAll() { foreach (var c in GetComponentsInChildren<Collider>()) Physics.Touch(c); }

		/// <summary>One frame: a step toward the destination; arrived, it stays there with its path kept and nothing left to go.</summary>
		internal void Step()
		{
			if (!moving || !enabled) return;
			var d = Flat(dest - transform.position);
			float step = speed * Time.deltaTime;
			if (d.magnitude <= step) { transform.position += d; velocity = Vector3.zero; }
			else
			{
				velocity = d.normalized * speed;
				transform.position += d.normalized * step;
				if (updateRotation) transform.rotation = Quaternion.LookRotation(d);
			}
			TouchAll();
		}
	}
}
