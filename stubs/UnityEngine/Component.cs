// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour with coroutines, and the small asset and component types the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null)
		{
			go.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) World.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	// Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy are found by name, private ones too (see World and Host).
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs at once to the first yield; coroutines end when the object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			World.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines() { World.StopCoroutines(this); }
	}

	// Yields: null (next frame), WaitForSeconds (scaled time), an IEnumerator (nested) or a Coroutine (until it ends).
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int frame;
		double until;
		Coroutine wait;

		internal bool Ready { get { return frame <= World.frame && World.time + 1e-6 >= until && (wait == null || wait.done); } }

		internal void Step()
		{
			while (stack.Count > 0 && !done)
			{
				IEnumerator e = stack.Peek();
				if (!e.MoveNext()) { stack.Pop(); continue; }
				object y = e.Current;
				frame = World.frame + 1;
				until = y is WaitForSeconds w ? World.time + w.seconds : 0;
				wait = y as Coroutine;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				return;
			}
			done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}


	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class Font : Object { }

	// Play records the clip name; the clip counts as playing until another is played.
	public class Animation : Behaviour
	{
		public string clip;

		public bool Play(string animation)
		{
			clip = animation;
			return true;
		}
		public bool IsPlaying(string name) { return clip == name; }
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
	}

	public class BoxCollider : Behaviour { }
}
