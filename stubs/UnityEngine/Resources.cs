// Stand-in for UnityEngine's Resources: assets read from <output folder>/Resources, one instance per asset.
//
// Resources.Load("A/B") reads the first file A/B.<ext>:
//   .prefab  a GameObject asset (text format below); not in the scene, no Awake; Instantiate makes the scene copy.
//   .json    a ScriptableObject of the type asked for (System.Text.Json, fields included, names case-insensitive).
//   other    a TextAsset holding the file's text.
// Prefab format: one object per line, parents before children; blank lines and lines starting with # are skipped.
//   <path>[ | <slot>]...
//   <path>  names joined by '/', the first one the root's (all lines share one root); names may hold spaces and ().
//   <slot>  `inactive` (the object starts inactive) or `<ComponentType>[ <member>=<value>[; <member>=<value>]...]`.
//   ComponentType is a simple class name found in any loaded assembly; members are fields or properties, public or
//   not, of the class or its bases. A value is the text up to ';' or '|', trimmed. `@<path>` refers to the prefab
//   object at that full path: the object itself for a GameObject member, its transform for a Transform member, else
//   its component of the member's type. Other values convert to the member's type (string, int, float, bool, enum).
// Example:
//   OutOfMoves | OutOfMoveTime movetime=@OutOfMoves/Label (Move); label1=@OutOfMoves/Label1
//   OutOfMoves/Label (Move) | UILabel text=+10
//   OutOfMoves/Sprite (Time) | UISprite spriteName=Time | inactive
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f, StringComparer.Ordinal))
			{
				string ext = Path.GetExtension(f);
				bool isJson = ext == ".json";
				if (isJson && (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))) continue;
				if (!isJson && type != null && !type.IsAssignableFrom(ext == ".prefab" ? typeof(GameObject) : typeof(TextAsset))) continue;
				string key = f + (isJson ? "|" + type.FullName : "");
				if (cache.TryGetValue(key, out Object o) && o != null) return o;
				if (ext == ".prefab") o = LoadPrefab(f);
				else if (isJson) o = (Object)JsonSerializer.Deserialize(File.ReadAllText(f), type, json);
				else o = new TextAsset(File.ReadAllText(f));
				o.name = file;
				return cache[key] = o;
			}
			return null;
		}

		// Every live instance of the type, inactive objects and assets included, as an array of that type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			Object[] found = World.objects.Where(o => !o.destroyed && type.IsInstanceOfType(o)).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		static GameObject LoadPrefab(string file)
		{
			var objs = new Dictionary<string, GameObject>();
			var sets = new List<(Component c, string member, string value)>();
			GameObject root = null;
			World.loadingAsset = true;
			try
			{
				foreach (string raw in File.ReadAllLines(file))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line[0] == '#') continue;
					string[] slots = line.Split('|');
					string path = slots[0].Trim();
					root = root ?? Node(path.Split('/')[0], objs);
					GameObject go = Node(path, objs);
					foreach (string s in slots.Skip(1).Select(s => s.Trim()))
					{
						if (s == "inactive") { go.self = false; continue; }
						int sp = s.IndexOf(' ');
						Type t = FindType(sp < 0 ? s : s.Substring(0, sp));
						Component c = t == typeof(Transform) ? go.transform : go.AddComponent(t);
						if (sp < 0) continue;
						foreach (string m in s.Substring(sp + 1).Split(';'))
						{
							int eq = m.IndexOf('=');
							if (eq > 0) sets.Add((c, m.Substring(0, eq).Trim(), m.Substring(eq + 1).Trim()));
						}
					}
				}
			}
			finally { World.loadingAsset = false; }
			foreach (var (c, member, value) in sets) Set(c, member, value, objs, file);
			return root;
		}

		static GameObject Node(string path, Dictionary<string, GameObject> objs)
		{
			if (objs.TryGetValue(path, out GameObject go)) return go;
			int s = path.LastIndexOf('/');
			go = new GameObject(path.Substring(s + 1));
			if (s > 0) go.transform.SetParent(Node(path.Substring(0, s), objs).transform);
			return objs[path] = go;
		}

		static void Set(Component c, string member, string value, Dictionary<string, GameObject> objs, string file)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, all);
				if (f != null) { f.SetValue(c, Value(f.FieldType, value, objs, file)); return; }
				PropertyInfo p = t.GetProperty(member, all);
				if (p != null && p.CanWrite) { p.SetValue(c, Value(p.PropertyType, value, objs, file)); return; }
			}
			throw new InvalidDataException(file + ": " + c.GetType().Name + " has no member " + member);
		}

		static object Value(Type t, string v, Dictionary<string, GameObject> objs, string file)
		{
			if (v.StartsWith("@"))
			{
				if (!objs.TryGetValue(v.Substring(1), out GameObject go)) throw new InvalidDataException(file + ": no object " + v);
				if (t == typeof(GameObject)) return go;
				return t == typeof(Transform) ? go.transform : go.GetComponent(t);
			}
			if (t == typeof(string)) return v;
			if (t.IsEnum) return Enum.Parse(t, v, true);
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		// Component classes by simple name, from the assemblies built on this one (all DLLs beside it are loaded on a miss).
		static Type FindType(string name)
		{
			for (int attempt = 0; attempt < 2 && !types.ContainsKey(name); attempt++)
			{
				if (attempt == 1)
					foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
						try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
				Assembly me = typeof(Object).Assembly;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a != me && !a.GetReferencedAssemblies().Any(r => r.Name == me.GetName().Name)) continue;
					Type[] ts;
					try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
					foreach (Type t in ts) if (typeof(Component).IsAssignableFrom(t)) types[t.Name] = t;
				}
			}
			if (!types.TryGetValue(name, out Type found)) throw new InvalidDataException("Unknown component type " + name);
			return found;
		}
	}
}
