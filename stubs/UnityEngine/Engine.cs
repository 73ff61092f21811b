// A stand-in for the Unity engine: the player loop (Start, Update, Invoke, coroutines, physics, OnGUI,
// deferred Destroy), messages by name, and the host's entry (RunFrame, what was drawn, the log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		/// <summary>Every logged line (exceptions included), also handed to OnLog as it happens.</summary>
		public static readonly List<string> Log = new List<string>();
		public static Action<string> OnLog;
		public static bool QuitRequested { get; internal set; }

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time, rate;
		}

		/// <summary>Clears the scene and all state, for a fresh start.</summary>
		public static void Reset()
		{
			roots.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); Log.Clear();
			Physics.Reset();
			frame = 0;
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = FixedStep;
			QuitRequested = false;
			Input.Clear();
			Cursor.visible = true;
			Random.InitState(12345);
			Resources.ClearCache();
		}

		/// <summary>Runs one frame with the input already set through Input.Set*.</summary>
		public static void RunFrame()
		{
			frame++;
			// Each frame advances by a fixed 0.02 s scaled by timeScale. Unity's deltaTime is the
			// measured real frame time.
			Time.deltaTime = FixedStep * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours().ToList())
				if (!b.started && Alive(b) && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start", null);
				}
			// Only Start, Update and OnGUI are sent each frame. Unity also sends FixedUpdate and
			// LateUpdate, which this loop never calls.
			foreach (var b in Behaviours().ToList())
				if (b.started && Alive(b) && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update", null);
			RunInvokes();
			RunCoroutines();
			foreach (var go in AllSceneObjects().ToList())
				if (go.activeInHierarchy)
					foreach (var c in go.components.OfType<ISimulated>().ToList())
						if (Alive((Component)c)) c.Step(Time.deltaTime);
			Physics.UpdateTriggers();
			GUI.BeginFrame();
			foreach (var b in Behaviours().ToList())
				if (b.started && Alive(b) && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnGUI", null);
			Input.EndFrame();
			RunDestroys();
		}

		internal interface ISimulated { void Step(float dt); }

		static bool Alive(Component c) => !c.destroyed && !c.owner.destroyed;

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (var go in AllSceneObjects())
				foreach (var c in go.components)
					if (c is MonoBehaviour mb) yield return mb;
		}

		internal static void Print(string line)
		{
			Log.Add(line);
			OnLog?.Invoke(line);
		}

		// Scene

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) => roots.Remove(go);
		public static List<GameObject> Roots() => new List<GameObject>(roots);

		public static List<GameObject> AllSceneObjects()
		{
			var list = new List<GameObject>();
			foreach (var r in roots.ToList()) Collect(r, list);
			return list;
		}

		internal static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (var c in go.transform.children.ToList()) Collect(c.gameObject, list);
		}

		internal static void MakeRectTransform(GameObject go)
		{
			var old = go.transform;
			var rt = new RectTransform { gameObject = go, localPosition = old.localPosition, localRotation = old.localRotation };
			rt.parentTransform = old.parentTransform;
			rt.children = old.children;
			foreach (var c in rt.children) c.parentTransform = rt;
			if (!(old.parentTransform is null)) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
			go.components[0] = rt;
		}

		// Lifecycle

		/// <summary>Awake and OnEnable of a component whose object is active in the scene.</summary>
		internal static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour mb)
			{
				Send(mb, "Awake", null);
				if (mb.enabled && Alive(mb) && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (var c in go.components.ToList())
			{
				if (!c.awoken) Wake(c);
				else if (c is MonoBehaviour mb && mb.enabled) Send(mb, "OnEnable", null);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled) Send(mb, "OnDisable", null);
					StopCoroutines(mb, x => true);
				}
		}

		/// <summary>Wakes each active object of a new hierarchy, parents first.</summary>
		internal static void WakeHierarchy(GameObject go)
		{
			if (!go.InScene || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToList()) Wake(c);
			foreach (var child in go.transform.children.ToList()) WakeHierarchy(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj is GameObject g && g.isTemplate || obj is Component c && c.owner.isTemplate) return;
			destroyQueue.Add((obj, t <= 0 ? -1 : Time.time + t));
		}

		static void RunDestroys()
		{
			var due = destroyQueue.Where(d => d.time <= Time.time).ToList();
			destroyQueue.RemoveAll(d => d.time <= Time.time);
			foreach (var d in due) DestroyNow(d.obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Collect(go, all);
				bool wasActive = go.activeInHierarchy;
				foreach (var o in all)
					foreach (var mb in o.components.OfType<MonoBehaviour>().ToList())
						if (mb.awoken && mb.enabled && o.activeInHierarchy) Send(mb, "OnDisable", null);
				foreach (var o in all)
					foreach (var mb in o.components.OfType<MonoBehaviour>().ToList())
						if (mb.awoken) Send(mb, "OnDestroy", null);
				if (go.transform.parentTransform is null) roots.Remove(go);
				else go.transform.parentTransform.children.Remove(go.transform);
				foreach (var o in all)
				{
					o.destroyed = true;
					foreach (var c in o.components) Forget(c);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable", null);
					Send(mb, "OnDestroy", null);
				}
				c.owner.components.Remove(c);
				Forget(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				invokes.RemoveAll(i => i.owner == (object)mb);
				StopCoroutines(mb, x => true);
			}
		}

		// Messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Sends a message; an exception is logged with the class and method, and the frame goes on.</summary>
		internal static void Send(MonoBehaviour mb, string name, object arg) => Call(mb, name, arg, out _);

		internal static object Call(MonoBehaviour mb, string name, object arg, out bool threw)
		{
			threw = false;
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				threw = true;
				LogException(mb.GetType().Name + "." + name, e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Only the first line of the stack trace is logged. Unity logs the whole trace.
		/// </summary>
		internal static void LogException(string where, Exception e) =>
			Print($"Exception in {where}: {e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()}");

		// Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) =>
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, rate = rate });

		internal static void CancelInvokes(MonoBehaviour owner, string method) =>
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

		static void RunInvokes()
		{
			foreach (var inv in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (!invokes.Contains(inv) || !Alive(inv.owner)) continue;
				if (float.IsInfinity(inv.rate) || inv.rate <= 0) invokes.Remove(inv);
				else inv.time += inv.rate;
				Send(inv.owner, inv.method, null);
			}
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(co.owner.GetType().Name + "." + (co.methodName ?? "coroutine"), e);
				more = false;
			}
			if (!more || co.done)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.resumeFrame = frame + 1;
			co.resumeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToList())
				if (!co.done && frame >= co.resumeFrame && Time.time >= co.resumeTime && Alive(co.owner) && co.owner.gameObject.activeInHierarchy)
					Advance(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}
	}

	public static class Application
	{
		/// <summary>
		/// This only sets QuitRequested for the host to read. Unity's Application.Quit shuts the
		/// player down.
		/// </summary>
		public static void Quit() => Engine.QuitRequested = true;
	}
}
