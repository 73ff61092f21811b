// A stand-in for the Unity engine: GameObject, with components, tags, layers and activation messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isTemplate;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, typeof(Transform)) { }

		public GameObject(string name, params Type[] types) : this(name, false, types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform))
		{
			foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, bool template, Type transformType)
		{
			this.name = name;
			isTemplate = template;
			var tr = (Transform)Activator.CreateInstance(transformType, true);
			tr.gameObject = this;
			components.Add(tr);
			if (!template) Engine.AddRoot(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !isTemplate && !destroyed;

		public void SetActive(bool value)
		{
			if (active == value) return;
			var objects = new List<GameObject>();
			Engine.Collect(this, objects);
			var before = objects.Select(o => o.activeInHierarchy).ToList();
			active = value;
			if (!InScene) return;
			for (int i = 0; i < objects.Count; i++)
			{
				bool now = objects[i].activeInHierarchy;
				if (now == before[i]) continue;
				if (now) Engine.Activate(objects[i]);
				else Engine.Deactivate(objects[i]);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
			{
				Engine.MakeRectTransform(this);
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Cloner.FillSerializedLists(c);
			if (InScene && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (!c.destroyed && c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var list = GetComponentsInChildren<T>(includeInactive);
			return list.Length > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var result = new List<T>();
			Gather(this, includeInactive, result);
			return result.ToArray();
		}

		/// <summary>Self always, then the active children, depth-first in child order.</summary>
		static void Gather<T>(GameObject go, bool includeInactive, List<T> result)
		{
			// The object's own components are added even when the object is inactive. Unity's
			// GetComponentsInChildren(false) returns components only from active objects.
			result.AddRange(go.GetComponents<T>());
			foreach (var child in go.transform.children.ToList())
				if (includeInactive || child.gameObject.activeSelf) Gather(child.gameObject, includeInactive, result);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !(t is null); t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);

		public void SendMessage(string methodName, object value)
		{
			// A name that no behaviour defines is silently ignored. Unity's SendMessage, with its
			// default options, logs an error when there is no receiver.
			foreach (var c in components.OfType<MonoBehaviour>().ToList()) Engine.Send(c, methodName, value);
		}
	}
}
