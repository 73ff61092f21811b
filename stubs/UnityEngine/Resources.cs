// A stand-in for the Unity engine: Resources.Load reads the game's prefabs, written as plain text under
// Resources/ beside the program (src/Resources/ in the source tree). A prefab is a template: it is not in
// the scene and gets no messages, but its components can be called.
//
// Format of a .prefab file: one line an object or a component; 2 spaces of indent a level; '#' starts a
// comment line. An object line is `Name key=value...` (tag, layer, active, position, rotation); a
// component line is `+Type field=value...` and belongs to the object one level up. Values: numbers,
// true/false, enum names, x,y,z vectors, r,g,b,a colours, "quoted strings", @Path for another resource.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void ClearCache()
		{
			prefabs.Clear();
			textures.Clear();
		}

		public static Object Load(string path) => Load<Object>(path);

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(Texture2D)) return LoadTexture(path) as T;
			GameObject prefab = LoadPrefab(path);
			if (prefab is null) return typeof(T) == typeof(Object) ? LoadTexture(path) as T : null;
			if (typeof(T).IsAssignableFrom(typeof(GameObject))) return prefab as T;
			return prefab.GetComponent<T>();
		}

		static Texture2D LoadTexture(string path)
		{
			if (textures.TryGetValue(path, out var t)) return t;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, file + ".*").Any(f => !f.EndsWith(".prefab"))) return null;
			// Any file with this name that is not a prefab gives a new 1 by 1 texture without
			// reading the file, while Unity loads the image itself.
			return textures[path] = new Texture2D(1, 1) { name = file };
		}

		static GameObject LoadPrefab(string path)
		{
			if (prefabs.TryGetValue(path, out var cached)) return cached;
			string file = Path.Combine(Root, path + ".prefab");
			if (!File.Exists(file)) return null;
			var prefab = Parse(File.ReadAllLines(file), path);
			prefabs[path] = prefab;
			return prefab;
		}

		static GameObject Parse(string[] lines, string path)
		{
			var stack = new List<GameObject>();
			GameObject root = null;
			foreach (var raw in lines)
			{
				string trimmed = raw.Trim();
				if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
				int level = (raw.Length - raw.TrimStart(' ').Length) / 2;
				var words = Split(trimmed);
				if (words[0].StartsWith("+"))
				{
					var go = stack[level - 1];
					var type = FindType(words[0].Substring(1)) ?? throw new Exception(path + ": no type " + words[0]);
					var c = go.AddComponent(type);
					foreach (var kv in words.Skip(1)) Set(c, kv, path);
					continue;
				}
				var obj = new GameObject(words[0], true, typeof(Transform));
				if (level == 0) root = obj;
				else obj.transform.SetParent(stack[level - 1].transform, false);
				if (stack.Count > level) stack.RemoveRange(level, stack.Count - level);
				stack.Add(obj);
				foreach (var kv in words.Skip(1))
				{
					int eq = kv.IndexOf('=');
					string key = kv.Substring(0, eq), value = kv.Substring(eq + 1);
					switch (key)
					{
						case "tag": obj.tag = value; break;
						case "layer": obj.layer = LayerMask.NameToLayer(value); break;
						case "active": obj.SetActive(bool.Parse(value)); break;
						case "position": obj.transform.localPosition = (Vector3)Parse(value, typeof(Vector3)); break;
						case "rotation": obj.transform.localRotation = Quaternion.Euler((Vector3)Parse(value, typeof(Vector3))); break;
						default: throw new Exception(path + ": unknown key " + key);
					}
				}
			}
			root.name = Path.GetFileName(path);
			return root;
		}

		static List<string> Split(string line)
		{
			var words = new List<string>();
			var cur = new System.Text.StringBuilder();
			bool quoted = false;
			foreach (char ch in line)
			{
				if (ch == '"') quoted = !quoted;
				else if (ch == ' ' && !quoted)
				{
					if (cur.Length > 0) words.Add(cur.ToString());
					cur.Clear();
				}
				else cur.Append(ch);
			}
			if (cur.Length > 0) words.Add(cur.ToString());
			return words;
		}

		static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name) ?? asm.GetType("UnityEngine.UI." + name) ?? asm.GetType("UnityEngine.AI." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		static void Set(Component c, string kv, string path)
		{
			int eq = kv.IndexOf('=');
			string key = kv.Substring(0, eq), value = kv.Substring(eq + 1);
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			var field = c.GetType().GetField(key, flags);
			if (field != null) { field.SetValue(c, Parse(value, field.FieldType)); return; }
			var prop = c.GetType().GetProperty(key, flags) ?? throw new Exception(path + ": " + c.GetType().Name + " has no " + key);
			prop.SetValue(c, Parse(value, prop.PropertyType));
		}

		static object Parse(string value, Type type)
		{
			if (value.StartsWith("@"))
			{
				var go = LoadPrefab(value.Substring(1));
				return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
			}
			float[] f() => value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			if (type == typeof(string)) return value;
			if (type == typeof(bool)) return bool.Parse(value);
			if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
			if (type.IsEnum) return Enum.Parse(type, value);
			if (type == typeof(Vector3)) { var v = f(); return new Vector3(v[0], v[1], v[2]); }
			if (type == typeof(Vector2)) { var v = f(); return new Vector2(v[0], v[1]); }
			if (type == typeof(Color)) { var v = f(); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1); }
			throw new Exception("cannot read " + value + " as " + type.Name);
		}
	}
}
