// A stand-in for the Unity engine: cameras, renderers and materials, the Animator with the animation
// events that prefabs declare, particles, audio and the flat terrain. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color;
		public Material(Color color) { this.color = color; name = "Material"; }
		/// <summary>
		/// Only "_Color" counts as present in this stub, while Unity answers from the properties of
		/// the material's shader.
		/// </summary>
		public bool HasProperty(string property) => property == "_Color";
	}

	public class Renderer : Component
	{
		/// <summary>The material colour until the material is first read.</summary>
		internal Color color = Color.white;
		[NonSerialized] Material mat;
		public bool enabled = true;

		public Material material { get => mat ??= new Material(color); set => mat = value; }

		internal override void CopyFrom(Component original, Func<Object, Object> remap)
		{
			base.CopyFrom(original, remap);
			color = ((Renderer)original).material.color;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public new Color color { get => material.color; set => material.color = value; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main => Engine.AllSceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
			.SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

		float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 p)
		{
			float x = (2 * p.x / Screen.width - 1) * TanHalf * Aspect, y = (2 * p.y / Screen.height - 1) * TanHalf;
			// The ray starts at the camera's own position, while Unity starts it on the near clip
			// plane.
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(Screen.width / 2f * (1 + l.x / (z * TanHalf * Aspect)), Screen.height / 2f * (1 + l.y / (z * TanHalf)), l.z);
		}
	}

	/// <summary>Keeps parameters; `events` declares the animation events: "Bool[&amp;Bool]:Method:once|loop:seconds;...".
	/// While the bools are set, Method is sent to this GameObject after the clip's length, once or every cycle.</summary>
	public class Animator : Behaviour, Engine.ISimulated
	{
		public string events = "";
		public float speed = 1;
		[NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] float[] timers;
		[NonSerialized] bool[] fired;

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;

		void Engine.ISimulated.Step(float dt)
		{
			if (!enabled || string.IsNullOrEmpty(events)) return;
			var list = events.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(':')).ToArray();
			timers ??= new float[list.Length];
			fired ??= new bool[list.Length];
			for (int i = 0; i < list.Length; i++)
			{
				var e = list[i];
				if (!e[0].Split('&').All(GetBool))
				{
					timers[i] = 0;
					fired[i] = false;
					continue;
				}
				if (fired[i]) continue;
				timers[i] += dt * speed;
				float length = float.Parse(e[3], System.Globalization.CultureInfo.InvariantCulture);
				if (timers[i] < length) continue;
				timers[i] -= length;
				fired[i] = e[2] == "once";
				gameObject.SendMessage(e[1]);
			}
		}
	}

	public class GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	public class GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys = new GradientColorKey[0];
		public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		[NonSerialized] internal bool colorEnabled;
		[NonSerialized] internal MinMaxGradient colorGradient;

		public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);
		public void Stop() => isPlaying = false;
		public void Play() => isPlaying = true;

		public struct ColorOverLifetimeModule
		{
			readonly ParticleSystem system;
			internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
			public bool enabled { get => system.colorEnabled; set => system.colorEnabled = value; }
			public MinMaxGradient color { get => system.colorGradient; set => system.colorGradient = value; }
		}

		public struct MinMaxGradient
		{
			public Gradient gradient;
			public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
			public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient(g);
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
	}

	public class Canvas : Behaviour { }

	public class TerrainData
	{
		public Vector3 size = new Vector3(500, 50, 500);
	}

	/// <summary>A flat terrain: its height is its own.</summary>
	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData();
		public Vector3 size { get => terrainData.size; set => terrainData.size = value; }
		public static Terrain activeTerrain => Object.FindObjectOfType<Terrain>();
		/// <summary>
		/// Returns the terrain's world height, while Unity returns the height relative to the
		/// terrain's position. Code that adds that position gets it twice in this stub.
		/// </summary>
		public float SampleHeight(Vector3 worldPosition) => transform.position.y;

		internal override void CopyFrom(Component original, Func<Object, Object> remap)
		{
			base.CopyFrom(original, remap);
			terrainData = new TerrainData { size = ((Terrain)original).terrainData.size };
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			rootGameObjects.AddRange(Engine.Roots());
		}

		public GameObject[] GetRootGameObjects() => Engine.Roots().ToArray();
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene();
	}
}

namespace UnityEngine.AI
{
	/// <summary>Moves straight toward its destination at speed, on the terrain's height, facing where it goes.</summary>
	public class NavMeshAgent : Behaviour, Engine.ISimulated
	{
		public float speed = 3.5f;
		public bool isStopped;
		[NonSerialized] Vector3? target;

		public Vector3 destination { get => target ?? transform.position; set => target = value; }
		public Vector3 velocity { get; set; }

		static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

		void Engine.ISimulated.Step(float dt)
		{
			if (!enabled || isStopped || !target.HasValue) { velocity = Vector3.zero; return; }
			Vector3 pos = transform.position, d = Flat(target.Value - pos);
			float step = speed * dt;
			Vector3 next = d.magnitude <= step ? pos + d : pos + d.normalized * step;
			var terrain = Terrain.activeTerrain;
			if (terrain) next.y = terrain.SampleHeight(next);
			velocity = dt > 0 ? (next - pos) / dt : Vector3.zero;
			if (d.magnitude > 1e-3f && step > 0) transform.rotation = Quaternion.LookRotation(d);
			transform.position = next;
		}
	}
}
