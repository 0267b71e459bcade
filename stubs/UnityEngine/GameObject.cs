// Stand-in for UnityEngine's GameObject and Transform: the object tree, active flags, components, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, keep;
		internal readonly bool asset = World.loadingAsset;

		// A new object joins the active scene as a root (a prefab asset being loaded stays out of it).
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
		}
		public GameObject() : this("New Game Object") { }

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (!asset && was != activeInHierarchy) World.Notify(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Awake at once when the object is active in the hierarchy (else when it first becomes so), then OnEnable.
		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			comps.Add(c);
			if (!asset && activeInHierarchy && c is MonoBehaviour b) World.Activate(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }

		// Depth first over this object and its children, active objects only.
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(list);
			return list.ToArray();
		}
		void Collect<T>(List<T> list)
		{
			if (!activeInHierarchy) return;
			list.AddRange(comps.OfType<T>());
			foreach (Transform t in transform.children) t.gameObject.Collect(list);
		}

		// Calls methodName on every MonoBehaviour here, private ones too; no receiver is fine.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) World.Send(b, methodName, value);
		}

		// Active objects of the scene (DontDestroyOnLoad ones too): by name anywhere, or by "root/child" path.
		public static GameObject Find(string name)
		{
			GameObject[] roots = World.Roots(true).Where(g => g.self).ToArray();
			if (name.Contains('/'))
			{
				string[] p = name.TrimStart('/').Split('/', 2);
				foreach (GameObject r in roots)
				{
					if (r.name != p[0]) continue;
					Transform t = p.Length > 1 ? r.transform.Find(p[1]) : r.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject r in roots)
			{
				GameObject g = Search(r, name);
				if (g != null) return g;
			}
			return null;
		}
		static GameObject Search(GameObject g, string name)
		{
			if (g.name == name) return g;
			foreach (Transform t in g.transform.children)
			{
				if (!t.gameObject.self) continue;
				GameObject r = Search(t.gameObject, name);
				if (r != null) return r;
			}
			return null;
		}
	}

	// No rotation: position is the parent's position plus the local position scaled by the parent's scale.
	public class Transform : Component, IEnumerable
	{
		internal Transform parentLink;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentLink; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		Vector3 lossyScale { get { return parentLink == null ? localScale : Mul(parentLink.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentLink == null ? localPosition : parentLink.position + Mul(parentLink.lossyScale, localPosition); }
			set { localPosition = parentLink == null ? value : Div(value - parentLink.position, parentLink.lossyScale); }
		}

		// Keeps the world position and scale, as Unity's; OnEnable/OnDisable follow if activeInHierarchy changes.
		public void SetParent(Transform p)
		{
			if (ReferenceEquals(p, parentLink)) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			parentLink?.children.Remove(this);
			parentLink = p;
			p?.children.Add(this);
			localScale = p == null ? scale : Div(scale, p.lossyScale);
			position = pos;
			if (!gameObject.asset && was != gameObject.activeInHierarchy) World.Notify(gameObject, !was);
		}

		// Relative path of child names; inactive children are found too.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
	}
}
