// A stand-in for the Unity engine: UnityEngine.Object with Unity's fake null, Destroy and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object other ? this == other : o is null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		/// <summary>
		/// Gives only the name, while Unity's ToString adds the object's type in parentheses after
		/// it.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, position, rotation);

		static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// An original that is neither a GameObject nor a Component fails this cast in this
			// stub, while Unity also clones other objects such as materials.
			GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
			GameObject clone = Cloner.CloneHierarchy(source, parent, position, rotation, out var map);
			return (T)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (var go in Engine.AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (typeof(GameObject) == typeof(T)) found.Add((T)(Object)go);
				else foreach (var c in go.components) if (c is T t && !(c is Behaviour b && !b.enabled)) found.Add(t);
			}
			return found.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
