// Stand-in for UnityEngine's Object (identity, destroyed == null, Instantiate, Destroy) and the one static world behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;

		public Object() { World.objects.Add(this); }

		public virtual string name { get; set; }

		public int GetInstanceID() { return id; }

		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
		public override int GetHashCode() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original) { return World.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)World.Instantiate(original); }

		// Without a delay the object goes at the end of the current frame (Host.Frame); with one, after that many scaled seconds.
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null) return;
			if (t <= 0f) World.pending.Add(obj);
			else World.timed.Add((obj, World.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			// A child's root is kept here, whereas Unity applies DontDestroyOnLoad only to root
			// GameObjects and only warns when it is given a child.
			go.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in World.objects)
				if (!o.destroyed && type.IsInstanceOfType(o) && World.InScene(o)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	// Everything alive, the scene, the clock and the lifecycle calls shared by the stand-in.
	internal static class World
	{
		internal static readonly List<Object> objects = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pending = new List<Object>();
		internal static readonly List<(Object obj, double due)> timed = new List<(Object, double)>();
		internal static List<string> asked = new List<string>(), clicks = new List<string>();
		internal static double time;
		internal static int frame;
		internal static bool loadingAsset;
		internal static string scene = "";
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

		internal static bool InScene(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			return (object)g == null || !g.asset && g.activeInHierarchy;
		}

		internal static IEnumerable<GameObject> Roots(bool withKept)
		{
			return objects.OfType<GameObject>().Where(g => !g.destroyed && !g.asset && g.transform.parent == null && (withKept || !g.keep)).ToArray();
		}

		internal static MonoBehaviour[] Behaviours() { return objects.OfType<MonoBehaviour>().Where(b => !b.destroyed && !b.gameObject.asset).ToArray(); }

		internal static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		internal static bool Clicked(string label) { return clicks.Remove(label); }

		// Public or private method of that name on the MonoBehaviour subclasses; with an argument a 1-parameter one is preferred.
		static MethodInfo Method(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(All).Where(m => m.Name == name))
				{
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					else if (n == 1 && one == null) one = m;
				}
			return methods[(type, name, withArg)] = withArg ? one ?? none : none ?? one;
		}

		// Calls the method by name, private ones too.
		internal static void Send(MonoBehaviour b, string name, object arg, bool lifecycle = false)
		{
			MethodInfo m = Method(b.GetType(), name, arg != null);
			if (m == null || lifecycle && m.GetParameters().Length > 0) return;
			m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
		internal static void Call(MonoBehaviour b, string name) { Send(b, name, null, true); }

		// Awake the first time the object is active in the hierarchy, then OnEnable when enabled.
		internal static void Activate(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		// activeInHierarchy of g (and of its active children) just became `on`.
		internal static void Notify(GameObject g, bool on)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (g.activeInHierarchy != on) return;
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				if (on) Activate(b);
				else { StopCoroutines(b); if (b.awoken && b.enabled) Call(b, "OnDisable"); }
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) Notify(t.gameObject, on);
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, b)) c.done = true;
		}

		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Unity can also instantiate other objects such as ScriptableObjects, but this stub
			// throws for anything that is not a GameObject or a component.
			if ((object)src == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject copy = Copy(src, null, map, pairs);
			copy.name = src.name + "(Clone)";
			foreach ((Component s, Component d) in pairs)
				foreach (FieldInfo f in Fields(s.GetType())) f.SetValue(d, Remap(f.GetValue(s), map));
			if (copy.activeInHierarchy) Notify(copy, true);
			return (Object)map[original];
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var d = new GameObject(s.name) { self = s.self };
			d.transform.parentLink = parent;
			parent?.children.Add(d.transform);
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localScale = s.transform.localScale;
			map[s] = d;
			map[s.transform] = d.transform;
			foreach (Component c in s.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d;
				d.comps.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform t in s.transform.children) Copy(t.gameObject, d.transform, map, pairs);
			return d;
		}

		// Every instance field of the component's own classes (engine bookkeeping excluded).
		static List<FieldInfo> Fields(Type type)
		{
			if (!fields.TryGetValue(type, out List<FieldInfo> list))
			{
				list = new List<FieldInfo>();
				for (Type t = type; t != typeof(Component); t = t.BaseType)
					if (t != typeof(MonoBehaviour) && t != typeof(Transform)) list.AddRange(t.GetFields(All));
				fields[type] = list;
			}
			return list;
		}

		// References into the copied tree point at the copies; arrays and List<T> become new collections.
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Array a && a.Rank == 1)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(Remap(e, map));
				return r;
			}
			return v;
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject g)
			{
				if (!g.asset && g.activeInHierarchy) Notify(g, false);
				if (g.destroyed) return;
				g.transform.parent?.children.Remove(g.transform);
				Kill(g);
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour b)
				{
					if (b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
					StopCoroutines(b);
					if (b.awoken) Call(b, "OnDestroy");
				}
				c.gameObject.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour b) { StopCoroutines(b); if (b.awoken) Call(b, "OnDestroy"); }
			foreach (Component c in g.comps) c.destroyed = true;
			g.destroyed = true;
		}

		// Pending end-of-frame destroys, then timed ones that are due.
		internal static void EndFrame()
		{
			while (pending.Count > 0)
			{
				Object[] now = pending.ToArray();
				pending.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
			var due = timed.Where(d => d.due <= time + 1e-6).ToArray();
			timed.RemoveAll(d => d.due <= time + 1e-6);
			foreach (var d in due) DestroyNow(d.obj);
			objects.RemoveAll(o => o.destroyed);
		}

		internal static void Reset()
		{
			foreach (Object o in objects) o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			pending.Clear();
			timed.Clear();
			asked.Clear();
			clicks.Clear();
			Resources.cache.Clear();
			PlayerPrefs.Forget();
			time = 0;
			scene = "";
		}
	}
}
