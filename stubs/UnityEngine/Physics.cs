// A stand-in for the Unity engine: plain physics. Colliders are spheres and axis-aligned boxes around the
// object's position plus center; a TerrainCollider is the ground at the terrain's height. Raycast,
// OverlapSphere, trigger enter/exit once a frame, and Rigidbody velocity with no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Gives the collider's own transform, while Unity gives the attached Rigidbody's transform
		/// when there is one.
		/// </summary>
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain" };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string name) => Array.IndexOf(names, name);
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
		public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => NameToLayer(n) >= 0 ? m | 1 << NameToLayer(n) : m);
	}

	public abstract class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal Vector3 WorldCenter => transform.position + transform.rotation * center;
		internal abstract bool Raycast(Ray ray, out float distance);
		public abstract Vector3 ClosestPoint(Vector3 p);
		internal abstract float Bottom { get; }
		internal abstract Vector3 Extents { get; }

		internal static bool Touch(Collider a, Collider b)
		{
			if (a is TerrainCollider) return b.Bottom <= a.transform.position.y;
			if (b is TerrainCollider) return a.Bottom <= b.transform.position.y;
			if (a is SphereCollider s) return (b.ClosestPoint(s.WorldCenter) - s.WorldCenter).magnitude <= s.radius;
			if (b is SphereCollider t) return (a.ClosestPoint(t.WorldCenter) - t.WorldCenter).magnitude <= t.radius;
			Vector3 d = a.WorldCenter - b.WorldCenter, e = a.Extents + b.Extents;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents => size / 2;
		internal override float Bottom => WorldCenter.y - size.y / 2;

		public override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = WorldCenter, e = Extents;
			return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
		}

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 min = WorldCenter - Extents, max = WorldCenter + Extents;
			float tmin = 0, tmax = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
				float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			// A ray that starts inside the box hits it at distance 0 in this stub, while Unity
			// does not report colliders that contain the ray's origin.
			distance = tmin;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extents => Vector3.one * radius;
		internal override float Bottom => WorldCenter.y - radius;

		public override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 d = p - WorldCenter;
			return d.magnitude <= radius ? p : WorldCenter + d.normalized * radius;
		}

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			distance = 0;
			if (disc < 0) return false;
			float sq = (float)Math.Sqrt(disc);
			// When the origin lies inside the sphere, the far side counts as the hit in this stub,
			// while Unity does not report colliders that contain the ray's origin.
			distance = -b - sq >= 0 ? -b - sq : -b + sq;
			return distance >= 0;
		}
	}

	/// <summary>The ground: the plane at the terrain's height over its area.</summary>
	public class TerrainCollider : Collider
	{
		Vector3 Size => GetComponent<Terrain>()?.terrainData.size ?? new Vector3(1000, 0, 1000);
		internal override Vector3 Extents => new Vector3(Size.x / 2, 0, Size.z / 2);
		internal override float Bottom => transform.position.y;

		bool Inside(Vector3 p) => p.x >= transform.position.x && p.x <= transform.position.x + Size.x && p.z >= transform.position.z && p.z <= transform.position.z + Size.z;

		public override Vector3 ClosestPoint(Vector3 p) => new Vector3(p.x, transform.position.y, p.z);

		internal override bool Raycast(Ray ray, out float distance)
		{
			distance = 0;
			if (Math.Abs(ray.direction.y) < 1e-8f) return false;
			distance = (transform.position.y - ray.origin.y) / ray.direction.y;
			return distance >= 0 && Inside(ray.GetPoint(distance));
		}
	}

	public class Rigidbody : Component, Engine.ISimulated
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1;
		public void AddForce(Vector3 force) => velocity += force * Engine.FixedStep / mass;
		void Engine.ISimulated.Step(float dt) { if (!isKinematic) transform.position += velocity * dt; }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() => touching.Clear();

		static IEnumerable<Collider> Colliders() =>
			Engine.AllSceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, ~(1 << 2));
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, ~(1 << 2));

		/// <summary>The nearest solid collider of an active object in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default;
			float best = float.PositiveInfinity;
			foreach (var c in Colliders())
			{
				// Trigger colliders are always skipped in this stub, while Unity by default also
				// hits them unless queriesHitTriggers is turned off.
				if (c.isTrigger || (layerMask & 1 << c.gameObject.layer) == 0) continue;
				if (c.Raycast(ray, out float d) && d <= maxDistance && d < best)
				{
					best = d;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return !(hit.collider is null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance);

		public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, ~0);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
			Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();

		/// <summary>Sends OnTriggerEnter/OnTriggerExit for pairs that began or stopped touching since the last frame.</summary>
		internal static void UpdateTriggers()
		{
			// An object made during the frame joins once its scripts have started: in Unity its Start
			// comes before the next physics step (Tower.Start makes the list OnTriggerEnter fills).
			var all = Colliders().Where(c => !(c is TerrainCollider) && !c.gameObject.components.OfType<MonoBehaviour>().Any(m => m.enabled && !m.started)).ToList();
			var now = new HashSet<(Collider, Collider)>();
			var sorted = all.Select(c => (c, min: c.WorldCenter.x - c.Extents.x, max: c.WorldCenter.x + c.Extents.x)).OrderBy(t => t.min).ToList();
			for (int i = 0; i < sorted.Count; i++)
				for (int j = i + 1; j < sorted.Count && sorted[j].min <= sorted[i].max; j++)
				{
					Collider a = sorted[i].c, b = sorted[j].c;
					// Pairs are checked without asking for a Rigidbody, while Unity sends trigger
					// messages only when at least one of the two objects has one.
					if (!a.isTrigger && !b.isTrigger || a.transform.root == b.transform.root) continue;
					if (!Collider.Touch(a, b)) continue;
					now.Add(a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a));
				}
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Notify(p, "OnTriggerEnter");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
				if (p.Item1 && p.Item2 && p.Item1.enabled && p.Item2.enabled && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy)
					Notify(p, "OnTriggerExit");
			touching = now;
		}

		static void Notify((Collider a, Collider b) p, string message)
		{
			if (p.a && p.b) p.a.gameObject.SendMessage(message, p.b);
			if (p.a && p.b) p.b.gameObject.SendMessage(message, p.a);
		}
	}
}
