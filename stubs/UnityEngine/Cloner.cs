// A stand-in for the Unity engine: Instantiate by Unity's serialization rules. Each component of a clone is
// a new instance (constructor and field initializers run); then its serialized fields are copied:
// public fields of primitive, string, enum, vector, quaternion, colour, rect, UnityEngine.Object or
// List/array of those. References into the cloned hierarchy point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static GameObject CloneHierarchy(GameObject source, Transform parent, Vector3? position, Quaternion? rotation, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>();
			var pairs = new List<(Component, Component)>();
			GameObject clone = Build(source, map, pairs, true);
			var m = map;
			Func<Object, Object> remap = o => !(o is null) && m.TryGetValue(o, out var c) ? c : o;
			foreach (var (from, to) in pairs) to.CopyFrom(from, remap);
			foreach (var (_, to) in pairs) FillSerializedLists(to);
			Engine.AddRoot(clone);
			if (position.HasValue)
			{
				clone.transform.localPosition = position.Value;
				clone.transform.localRotation = rotation.Value;
				if (!(parent is null)) clone.transform.SetParent(parent, true);
			}
			else if (!(parent is null)) clone.transform.SetParent(parent, false);
			else
			{
				clone.transform.localPosition = source.transform.position;
				clone.transform.localRotation = source.transform.rotation;
			}
			Engine.WakeHierarchy(clone);
			return clone;
		}

		static GameObject Build(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs, bool isRoot)
		{
			var go = new GameObject(isRoot ? source.name + "(Clone)" : source.name, true, source.transform.GetType());
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			pairs.Add((source.transform, go.transform));
			foreach (var c in source.components.Skip(1))
			{
				if (c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (var child in source.transform.children)
			{
				var cc = Build(child.gameObject, map, pairs, false);
				cc.transform.parentTransform = go.transform;
				go.transform.children.Add(cc.transform);
			}
			go.isTemplate = false;
			return go;
		}

		/// <summary>
		/// Unity also serializes public fields of the game's own [Serializable] classes and
		/// structs, and of Unity types such as Vector4 or Bounds; here such fields are not copied
		/// and keep the values their constructor gave the clone.
		/// </summary>
		static bool IsSimple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3)
			|| t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Color32) || t == typeof(Rect) || typeof(Object).IsAssignableFrom(t);

		static Type ElementType(Type t) => t.IsArray ? t.GetElementType()
			: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

		static bool IsSerializable(Type t) => IsSimple(t) || ElementType(t) is Type e && IsSimple(e);

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType))
						yield return f;
		}

		static object CopyValue(object value, Type type, Func<Object, Object> remap)
		{
			if (value == null) return null;
			if (value is Object o) return remap(o);
			var elem = ElementType(type);
			if (elem == null) return value;
			var items = ((IEnumerable)value).Cast<object>().Select(v => v is Object uo ? remap(uo) : v).ToList();
			if (type.IsArray)
			{
				var arr = Array.CreateInstance(elem, items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
				return arr;
			}
			var list = (IList)Activator.CreateInstance(type);
			foreach (var v in items) list.Add(v);
			return list;
		}

		/// <summary>The game's own components: serialized fields only; the stand-in's: the behaviour's enabled flag.</summary>
		internal static void CopyGameFields(Component from, Component to, Func<Object, Object> remap)
		{
			foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, remap));
		}

		/// <summary>The stand-in's own components: every field that is not bookkeeping.</summary>
		internal static void CopyEngineFields(Component from, Component to, Func<Object, Object> remap)
		{
			if (from is Behaviour fb) ((Behaviour)to).SetEnabledSilently(fb.enabled);
			for (Type t = from.GetType(); t != null && t.Assembly == typeof(Object).Assembly && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					var v = f.GetValue(from);
					if (f.FieldType.IsValueType || f.FieldType == typeof(string)) f.SetValue(to, v);
					else if (v is Object o) f.SetValue(to, remap(o));
				}
			if (from.GetType().Assembly != typeof(Object).Assembly) CopyGameFields(from, to, remap);
		}

		/// <summary>Serialized List fields are never null on a component that exists.</summary>
		internal static void FillSerializedLists(Component c)
		{
			foreach (var f in SerializedFields(c.GetType()))
				if (f.GetValue(c) == null && ElementType(f.FieldType) is Type e)
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(f.FieldType));
		}
	}
}
