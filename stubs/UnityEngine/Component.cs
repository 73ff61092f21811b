// A stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, with Invoke and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get => owner; internal set => owner = value; }
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
		public void SendMessage(string methodName) => owner.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);

		/// <summary>Copies what Unity would serialize from the original of a clone; references are remapped.</summary>
		internal virtual void CopyFrom(Component original, Func<Object, Object> remap) => Cloner.CopyEngineFields(original, this, remap);
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && awoken && owner.InScene && owner.activeInHierarchy)
					Engine.Send(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}

		internal void SetEnabledSilently(bool value) => isEnabled = value;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, float.PositiveInfinity);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = (IEnumerator)Engine.Call(this, methodName, value, out _);
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
	}

	/// <summary>
	/// Yielding a Coroutine here does not wait for it to finish, unlike Unity, where yield return
	/// StartCoroutine(...) resumes only after the inner routine ends. Any yielded value other than
	/// WaitForSeconds resumes on the next frame.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
